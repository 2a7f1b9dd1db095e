/*
 * Translates device-management requests into published messages, with one pair of enable and
 * disable calls per device family. Every method builds a payload and hands it to the single
 * injected ICapPublisher, addressed by Target.Create with a namespace and a message name. Device
 * messages use the "IoT" namespace, and the weighing and truck-shipping calls use "Labor". The set
 * methods for environment, power, tower, lifter, screw nut, AI, hard hat, fuel and unload fill in
 * default producer, producer code, model and version on the request object itself before
 * publishing it, so the caller's instance is changed. No state is kept between calls apart from
 * the publisher, so the methods can be called in any order.
 */
using VelraTro.CAP;
using VelraTro.CAP.Models;
using VelraTro.IoT.ClientModel;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Model;
using System;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    /// <summary>
    /// IoT客户端
    /// </summary>
    public class IoTClient : IIoTClient, IDependency
    {

        #region 构造函数

        /// <summary>
        /// The only dependency; every method passes its payload to it and returns the publisher's
        /// task without awaiting it, so completion and exceptions reach the caller through that
        /// task.
        /// </summary>
        private readonly ICapPublisher _capPublisher;
        /// <summary>
        /// Prefix for every device message target; the labor-record methods pass "Labor" instead of
        /// this constant.
        /// </summary>
        private const string NAMESPACE = "IoT";

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="capPublisher"></param>
        public IoTClient(ICapPublisher capPublisher)
        {
            // Stored as given, with no null check, so a missing publisher only shows up when a
            // method first publishes.
            _capPublisher = capPublisher;
        }

        #endregion

        #region Environment

        /// <summary>
        /// 设置扬尘监测仪
        /// </summary>
        public Task SetEnvironmentAsync(SetEnvironmentRequest item)
        {
            // Defaults are applied only when both Producer and ProducerCode are empty; if either
            // is set, the request is published exactly as supplied, even with Model and Version
            // left empty. For example, an empty Producer with a given ProducerCode gets no
            // defaults at all.
            if (item.Producer.IsEmpty() && item.ProducerCode.IsEmpty())
            {
                item.Producer = "深圳市佳佳眼科技有限公司";
                item.ProducerCode = "SZJJYIP";
                item.Model = "ZH01";
                item.Version = "1.0.0";
            }

            // The mutated request object itself is the payload, so the caller sees the filled-in
            // defaults afterwards.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetEnvironment"), item);
        }

        /// <summary>
        /// 启用环境
        /// </summary>
        /// <returns></returns>
        public Task EnabledEnvironmentAsync(string channel)
        {
            // Enable and disable payloads are a key/value pair whose key is the channel and whose
            // value is the requested state.
            KeyValue<string, bool> item = new KeyValue<string, bool>
            {
                Key = channel,
                Value = true
            };

            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledEnvironment"), item);
        }

        /// <summary>
        /// 禁用环境
        /// </summary>
        /// <returns></returns>
        public Task DisabledEnvironmentAsync(string channel)
        {
            KeyValue<string, bool> item = new KeyValue<string, bool>
            {
                Key = channel,
                Value = false
            };

            // Disabling reuses the EnabledEnvironment message name and sends false, so the
            // receiver tells enable from disable by the value, not by the message name.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledEnvironment"), item);
        }

        #endregion

        #region 电表设备

        /// <summary>
        /// 设置电表监测仪
        /// </summary>
        public Task SetPowerAsync(SetPowerRequest item)
        {
            // Same both-empty rule as the environment setter, but the default branch also sets
            // CollectMethod to ModBus; a caller who supplies a producer keeps their own
            // CollectMethod.
            if (item.Producer.IsEmpty() && item.ProducerCode.IsEmpty())
            {
                item.Producer = "安科瑞电气股份有限公司";
                item.ProducerCode = "Acrel";
                item.Model = "ARCM300-Z";
                item.Version = "1.28";
                item.CollectMethod = CollectMethod.ModBus;
            }
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetPower"), item);
        }

        /// <summary>
        /// 启用电表
        /// </summary>
        /// <returns></returns>
        public Task EnabledPowerAsync(string channel)
        {
            KeyValue<string, bool> item = new KeyValue<string, bool>
            {
                Key = channel,
                Value = true
            };

            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledPower"), item);
        }

        /// <summary>
        /// 禁用电表
        /// </summary>
        /// <returns></returns>
        public Task DisabledPowerAsync(string channel)
        {
            KeyValue<string, bool> item = new KeyValue<string, bool>
            {
                Key = channel,
                Value = false
            };

            // Published under EnabledPower with false, mirroring the enable call.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledPower"), item);
        }

        #endregion

        #region 塔机

        /// <summary>
        /// 设置塔机
        /// </summary>
        public Task SetTowerAsync(SetTowerRequest item)
        {
            // Unlike the both-empty rule used elsewhere, each tower field is defaulted on its own,
            // and whitespace-only values count as missing. A request that carries only Model keeps
            // its Model and gets the default Producer and ProducerCode.
            if (string.IsNullOrWhiteSpace(item.Producer))
                item.Producer = "冷丘(上海)物联网科技有限公司";

            if (string.IsNullOrWhiteSpace(item.ProducerCode))
                item.ProducerCode = "Cldm";

            // These three device-level defaults must be settled before the part blocks below,
            // because the sensor, face and wire-rope parts copy their missing values from the
            // already-filled device fields.
            if (string.IsNullOrWhiteSpace(item.Model))
                item.Model = "TS-IOT01A-TC";

            //传感器
            if (item.HasVal() && item.Sensor.HasVal() && string.IsNullOrWhiteSpace(item.Sensor.Producer))
                item.Sensor.Producer = item.Producer;

            // After this line the sensor's ProducerCode is either its own non-blank value or the
            // device's non-blank code, so the Equals call two steps below cannot run on null.
            if (item.HasVal() && item.Sensor.HasVal() && string.IsNullOrWhiteSpace(item.Sensor.ProducerCode))
                item.Sensor.ProducerCode = item.ProducerCode;

            if (item.HasVal() && item.Sensor.HasVal() && string.IsNullOrWhiteSpace(item.Sensor.Model))
                item.Sensor.Model = item.Model;

            // A version default is set only when the sensor's producer code matches the default
            // tower code in any letter case. A sensor from another producer with no version is
            // left without one.
            if (item.HasVal() && item.Sensor.HasVal() && item.Sensor.ProducerCode.Equals("Cldm", System.StringComparison.OrdinalIgnoreCase) && string.IsNullOrWhiteSpace(item.Sensor.Version))
                item.Sensor.Version = "1.3.0";

            //面板
            if (item.HasVal() && item.Face.HasVal() && item.Face.Producer.IsEmpty())
                item.Face.Producer = item.Producer;

            // The face part runs the same inheritance as the sensor but tests emptiness with
            // IsEmpty rather than string.IsNullOrWhiteSpace.
            if (item.HasVal() && item.Face.HasVal() && item.Face.ProducerCode.IsEmpty())
                item.Face.ProducerCode = item.ProducerCode;

            if (item.HasVal() && item.Face.HasVal() && item.Face.Model.IsEmpty())
                item.Face.Model = item.Model;

            // As with the sensor, the version default depends on the face's producer code, which
            // may just have been inherited from the device.
            if (item.HasVal() && item.Face.HasVal() && item.Face.ProducerCode.Equals("Cldm", System.StringComparison.OrdinalIgnoreCase) && item.Face.Version.IsEmpty())
                item.Face.Version = "1.3.0";

            //吊钩
            if (item.HasVal() && item.WireRope.HasVal() && item.WireRope.Producer.IsEmpty())
                item.WireRope.Producer = item.Producer;

            // The wire-rope part follows the same three-step inheritance as the sensor and face
            // parts; each part is checked with HasVal before it is touched, so an absent part is
            // skipped.
            if (item.HasVal() && item.WireRope.HasVal() && item.WireRope.ProducerCode.IsEmpty())
                item.WireRope.ProducerCode = item.ProducerCode;

            if (item.HasVal() && item.WireRope.HasVal() && item.WireRope.Model.IsEmpty())
                item.WireRope.Model = item.Model;

            // Version default for the wire rope, again only for the default tower producer code,
            // compared ignoring case.
            if (item.HasVal() && item.WireRope.HasVal() && item.WireRope.ProducerCode.Equals("Cldm", System.StringComparison.OrdinalIgnoreCase) && item.WireRope.Version.IsEmpty())
                item.WireRope.Version = "1.3.0";

            // The published request includes all parts filled in above.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetTower"), item);
        }

        /// <summary>
        /// 启用塔机
        /// </summary>
        /// <returns></returns>
        public Task EnabledTowerAsync(string channel)
        {
            KeyValue<string, bool> item = new KeyValue<string, bool>
            {
                Key = channel,
                Value = true
            };

            // Enable payload keyed by channel, published under EnabledTower.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledTower"), item);
        }

        /// <summary>
        /// 禁用塔机
        /// </summary>
        /// <returns></returns>
        public Task DisabledTowerAsync(string channel)
        {
            KeyValue<string, bool> item = new KeyValue<string, bool>
            {
                Key = channel,
                Value = false
            };

            // Disable shares the EnabledTower message name; only the false value distinguishes it.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledTower"), item);
        }

        /// <summary>
        /// 设置塔机司机
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task SetTowerDriverAsync(SetDriverRequest request)
        {
            // Driver assignment is passed through unchanged, with no defaults; the tower and
            // lifter variants differ only in message name.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetTowerDriver"), request);
        }

        /// <summary>
        /// 移除塔机司机
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task RemoveTowerDriverAsync(RemoveDriverRequest request)
        {
            // Published as-is under RemoveTowerDriver.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "RemoveTowerDriver"), request);
        }

        #endregion

        #region 升降机

        /// <summary>
        /// 设置升降机
        /// </summary>
        public Task SetLifterAsync(SetLifterRequest item)
        {
            // Lifter device fields are defaulted one by one, as for the tower, with whitespace
            // treated as missing.
            if (string.IsNullOrWhiteSpace(item.Producer))
                item.Producer = "赣州德业电子科技有限公司";

            if (string.IsNullOrWhiteSpace(item.ProducerCode))
                item.ProducerCode = "DeYe";

            if (string.IsNullOrWhiteSpace(item.Model))
                item.Model = "DYZ-A-SJ";

            // Baskets are optional; when there are none, only the device-level defaults are
            // applied.
            if (item.Baskets.HasVal())
            {
                // Each basket's sensor and face inherit from the device-level values already
                // settled above, so every basket ends up with the same producer, code and model
                // unless it names its own. Lifter baskets have no wire-rope part here.
                foreach (LifterBasket basket in item.Baskets)
                {
                    //传感器
                    if (basket.HasVal() && basket.Sensor.HasVal() && string.IsNullOrWhiteSpace(basket.Sensor.Producer))
                        basket.Sensor.Producer = item.Producer;

                    // Because the device ProducerCode is non-blank by now, the basket sensor's
                    // code is non-blank after this step, which keeps the Equals check that follows
                    // from running on null.
                    if (basket.HasVal() && basket.Sensor.HasVal() && string.IsNullOrWhiteSpace(basket.Sensor.ProducerCode))
                        basket.Sensor.ProducerCode = item.ProducerCode;

                    if (basket.HasVal() && basket.Sensor.HasVal() && string.IsNullOrWhiteSpace(basket.Sensor.Model))
                        basket.Sensor.Model = item.Model;

                    // The version default applies only to sensors whose producer code matches the
                    // default lifter code, compared ignoring case.
                    if (basket.HasVal() && basket.Sensor.HasVal() && basket.Sensor.ProducerCode.Equals("DeYe", System.StringComparison.OrdinalIgnoreCase) && string.IsNullOrWhiteSpace(basket.Sensor.Version))
                        basket.Sensor.Version = "1.3.0";

                    //面板
                    if (basket.HasVal() && basket.Face.HasVal() && string.IsNullOrWhiteSpace(basket.Face.Producer))
                        basket.Face.Producer = item.Producer;

                    // Face code inheritance, done before the face version check for the same
                    // reason as the sensor.
                    if (basket.HasVal() && basket.Face.HasVal() && string.IsNullOrWhiteSpace(basket.Face.ProducerCode))
                        basket.Face.ProducerCode = item.ProducerCode;

                    if (basket.HasVal() && basket.Face.HasVal() && string.IsNullOrWhiteSpace(basket.Face.Model))
                        basket.Face.Model = item.Model;

                    // Face version default, again only for the default lifter producer code.
                    if (basket.HasVal() && basket.Face.HasVal() && basket.Face.ProducerCode.Equals("DeYe", System.StringComparison.OrdinalIgnoreCase) && string.IsNullOrWhiteSpace(basket.Face.Version))
                        basket.Face.Version = "1.3.0";
                }
            }

            // The whole lifter request, including every basket it touched, is published as one
            // message.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetLifter"), item);
        }

        /// <summary>
        /// 启用升降机
        /// </summary>
        public Task EnabledLifterAsync(string deviceId)
        {
            // Lifter enable and disable are keyed by device id rather than by channel, but use the
            // same key/value payload shape.
            KeyValue<string, bool> item = new KeyValue<string, bool>
            {
                Key = deviceId,
                Value = true
            };

            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledLifter"), item);
        }

        /// <summary>
        /// 禁用升降机
        /// </summary>
        public Task DisabledLifterAsync(string deviceId)
        {
            KeyValue<string, bool> item = new KeyValue<string, bool>
            {
                Key = deviceId,
                Value = false
            };

            // Published under EnabledLifter with false.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledLifter"), item);
        }

        /// <summary>
        /// 设置升降机司机
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task SetLifterDriverAsync(SetDriverRequest request)
        {
            // Lifter driver changes are passed through without defaults.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetLifterDriver"), request);
        }

        /// <summary>
        /// 移除升降机司机
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task RemoveLifterDriverAsync(RemoveDriverRequest request)
        {
            // Published as-is under RemoveLifterDriver.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "RemoveLifterDriver"), request);
        }

        #endregion

        #region 项目设置

        /// <summary>
        /// 设置项目
        /// </summary>
        public Task SetProjectAsync(SetProjectRequest request)
        {
            // Project settings are forwarded unchanged.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetProject"), request);
        }

        #endregion

        #region 螺母设置

        /// <summary>
        /// 设置螺母
        /// </summary>
        public Task SetScrewNutAsync(SetScrewNutRequest item)
        {
            // Screw-nut defaults follow the both-empty rule: all four fields are set only when
            // neither Producer nor ProducerCode is supplied.
            if (item.Producer.IsEmpty() && item.ProducerCode.IsEmpty())
            {
                item.Producer = "安徽途睦科技有限公司";
                item.ProducerCode = "AnHuiTuMu";
                item.Model = "M39M42";
                item.Version = "1.0.0";
            }

            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetScrewNut"), item);
        }

        /// <summary>
        /// 启用螺母
        /// </summary>
        public Task EnabledScrewNutAsync(SetEnableRequest request)
        {
            // Screw-nut, AI and hard-hat toggles copy OwnerId, ProjectId and Channel into a new
            // sensor-value payload instead of sending the caller's request object, so any other
            // fields on the request are dropped.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledScrewNut"), new SetSensorValueRequest<bool>
            {
                OwnerId = request.OwnerId,
                ProjectId = request.ProjectId,
                Channel = request.Channel,
                Value = true
            });
        }

        /// <summary>
        /// 禁用螺母
        /// </summary>
        public Task DisabledScrewNutAsync(SetDisableRequest request)
        {
            // Disable publishes under EnabledScrewNut with false, built from the disable request's
            // own three fields.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledScrewNut"), new SetSensorValueRequest<bool>
            {
                OwnerId = request.OwnerId,
                ProjectId = request.ProjectId,
                Channel = request.Channel,
                Value = false
            });
        }

        #endregion

        #region AI

        /// <summary>
        /// 设置AI
        /// </summary>
        public Task SetAIAsync(SetAIRequest item)
        {
            // AI defaults, applied only when both Producer and ProducerCode are empty.
            if (item.Producer.IsEmpty() && item.ProducerCode.IsEmpty())
            {
                item.Producer = "宏骄（深圳）科技技术有限公司";
                item.ProducerCode = "SZHJ";
                item.Model = "HJ-AI";
                item.Version = "1.0.1";
            }

            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetAI"), item);
        }

        /// <summary>
        /// 启用AI
        /// </summary>
        public Task EnabledAIAsync(SetEnableRequest request)
        {
            // Enable payload scoped by owner, project and channel.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledAI"), new SetSensorValueRequest<bool>
            {
                OwnerId = request.OwnerId,
                ProjectId = request.ProjectId,
                Channel = request.Channel,
                Value = true
            });
        }

        /// <summary>
        /// 禁用AI
        /// </summary>
        public Task DisabledAIAsync(SetDisableRequest request)
        {
            // Shares the EnabledAI message name with the enable call; the false value marks a
            // disable.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledAI"), new SetSensorValueRequest<bool>
            {
                OwnerId = request.OwnerId,
                ProjectId = request.ProjectId,
                Channel = request.Channel,
                Value = false
            });
        }


        #endregion

        #region 宏骄智能安全帽

        /// <summary>
        /// 设置智能安全帽
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task SetHardHatAsync(SetHardHatRequest request)
        {
            // Hard-hat defaults follow the same both-empty rule as the other device setters.
            if (request.Producer.IsEmpty() && request.ProducerCode.IsEmpty())
            {
                request.Producer = "宏骄（深圳）科技技术有限公司";
                request.ProducerCode = "SZHJ";
                request.Model = "IGH";
                request.Version = "5.0";
            }

            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetHardHat"), request);
        }

        /// <summary>
        /// 启用智能安全帽
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task EnabledHardHatAsync(SetEnableRequest request)
        {
            // Published under EnabledHardHat with true, scoped by owner, project and channel.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledHardHat"), new SetSensorValueRequest<bool>
            {
                OwnerId = request.OwnerId,
                ProjectId = request.ProjectId,
                Channel = request.Channel,
                Value = true
            });
        }

        /// <summary>
        /// 禁用智能安全帽
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task DisabledHardHatAsync(SetDisableRequest request)
        {
            // Uses the EnabledHardHat message name with false.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledHardHat"), new SetSensorValueRequest<bool>
            {
                OwnerId = request.OwnerId,
                ProjectId = request.ProjectId,
                Channel = request.Channel,
                Value = false
            });
        }

        /// <summary>
        /// 设置智能安全帽轮询时间
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task SetHardHatUpdateRateAsync(SetHardHatUpdateRateRequest request)
        {
            // Only rates of at least 3 * 60 = 180 are published. For example, 180 is sent, while
            // 120 is dropped.
            if (request.UpdateRate >= 3 * 60)
            {
                return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetHardHatUpdateRate"), request);
            }
            else
            {
                // Below the threshold the call returns an already-completed task without
                // publishing, so the caller gets no error and cannot tell the request was ignored.
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// 发送智能安全帽语音
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task SendHardHatVoiceAsync(SendHardHatVoiceRequest request)
        {
            // The voice request is forwarded unchanged.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SendHardHatVoice"), request);
        }

        #endregion

        #region 劳务实名制

        /// <summary>
        /// 称重记录上传
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task WriteWeightLogAsync(WeightLogRequest request)
        {
            // Labor records go out under the "Labor" namespace rather than the device namespace,
            // with no defaults or checks.
            return _capPublisher.PublishAsync(Target.Create("Labor", "WriteWeightLog"), request);
        }

        /// <summary>
        /// 称重出场时间
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task SetExitTimeAsync(SetWeightExitTimeRequest request)
        {
            // The exit time is forwarded as given.
            return _capPublisher.PublishAsync(Target.Create("Labor", "SetWeightExitTime"), request);
        }

        /// <summary>
        /// 上传运输单
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task WriteTruckShippingAsync(TruckShippingRequest request)
        {
            // The shipping record is published unchanged.
            return _capPublisher.PublishAsync(Target.Create("Labor", "WriteTruckShipping"), request);
        }

        /// <summary>
        /// 更改运输单状态
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task ChangeTruckShippingStatusAsync(ChangeTruckShippingStatusRequest request)
        {
            // The status change is passed through as-is.
            return _capPublisher.PublishAsync(Target.Create("Labor", "ChangeTruckShippingStatus"), request);
        }

        /// <summary>
        /// 更改运输单进场打印状态
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task ChangeTruckShippingEnterPrintedAsync(ChangeTruckShippingPrintedRequest request)
        {
            // Entry and exit print flags use the same request type and differ only in message
            // name.
            return _capPublisher.PublishAsync(Target.Create("Labor", "ChangeTruckShippingEnterPrinted"), request);
        }

        /// <summary>
        /// 更改运输单出场打印状态
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task ChangeTruckShippingExitPrintedAsync(ChangeTruckShippingPrintedRequest request)
        {
            // The exit-print flag is published under its own message name.
            return _capPublisher.PublishAsync(Target.Create("Labor", "ChangeTruckShippingExitPrinted"), request);
        }

        /// <summary>
        /// 称重过车视频
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public Task SetVideoAsync(SetWeightVideoRequest request)
        {
            // The video reference is forwarded without checks.
            return _capPublisher.PublishAsync(Target.Create("Labor", "SetWeightVideo"), request);
        }

        #endregion

        #region 油量

        /// <summary>
        /// 设置油量
        /// </summary>
        public Task SetFuelCnsmAsync(SetFuelCnsmRequest item)
        {
            // Fuel defaults also set CollectMethod to BLE, but only inside the both-empty branch.
            if (item.Producer.IsEmpty() && item.ProducerCode.IsEmpty())
            {
                item.Producer = "深圳安诺盛科技有限公司";
                item.ProducerCode = "MiniGps";
                item.Model = "JH119";
                item.Version = "1.0.0";
                item.CollectMethod = CollectMethod.BLE;
            }

            // ProviderName is cleared on every call, whether or not defaults were applied, so a
            // caller-supplied value never reaches the message.
            item.ProviderName = string.Empty;

            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetFuelCnsm"), item);
        }

        /// <summary>
        /// 启用油量
        /// </summary>
        public Task EnabledFuelCnsmAsync(string channel)
        {
            KeyValue<string, bool> item = new KeyValue<string, bool>
            {
                Key = channel,
                Value = true
            };

            // Enable payload keyed by channel under EnabledFuelCnsm.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledFuelCnsm"), item);
        }

        /// <summary>
        /// 禁用油量
        /// </summary>
        public Task DisabledFuelCnsmAsync(string channel)
        {
            KeyValue<string, bool> item = new KeyValue<string, bool>
            {
                Key = channel,
                Value = false
            };

            // Disable shares the EnabledFuelCnsm message name with the value false.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledFuelCnsm"), item);
        }

        #endregion

        #region 卸料平台

        /// <summary>
        /// 设置卸料平台
        /// </summary>
        public Task SetUnloadAsync(SetUnloadRequest item)
        {
            // The unload platform uses the same default producer, code, model, version and BLE
            // collect method as the fuel setter, under the same both-empty rule.
            if (item.Producer.IsEmpty() && item.ProducerCode.IsEmpty())
            {
                item.Producer = "深圳安诺盛科技有限公司";
                item.ProducerCode = "MiniGps";
                item.Model = "JH119";
                item.Version = "1.0.0";
                item.CollectMethod = CollectMethod.BLE;
            }

            // As in the fuel setter, ProviderName is blanked on every call.
            item.ProviderName = string.Empty;

            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "SetUnload"), item);
        }

        /// <summary>
        /// 启用卸料平台
        /// </summary>
        public Task EnabledUnloadAsync(string channel)
        {
            KeyValue<string, bool> item = new KeyValue<string, bool>
            {
                Key = channel,
                Value = true
            };

            // Enable payload keyed by channel under EnabledUnload.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledUnload"), item);
        }

        /// <summary>
        /// 禁用卸料平台
        /// </summary>
        public Task DisabledUnloadAsync(string channel)
        {
            KeyValue<string, bool> item = new KeyValue<string, bool>
            {
                Key = channel,
                Value = false
            };

            // Disable is sent as EnabledUnload with false, mirroring the enable call.
            return _capPublisher.PublishAsync(Target.Create(NAMESPACE, "EnabledUnload"), item);
        }

        #endregion
    }
}

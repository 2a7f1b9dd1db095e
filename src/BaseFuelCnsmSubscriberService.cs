/*
 * Receives fuel consumption and fuel level monitoring messages from CAP. Realtime readings go to
 * WriteAsync and status pushes go to SetStatusAsync, and a subclass supplies both. A false return
 * from either hook becomes a FailException, so the message is reported as failed. Unlike the AI
 * and hard-hat subscribers, the status message here carries an UpdateFuelCnsmTimeRequest rather
 * than a SetSensorValueRequest<int>.
 */
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using System;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    /// <summary>
    /// 油耗油量检测订阅服务基类
    /// </summary>
    public abstract class BaseFuelCnsmSubscriberService : VelraTro.Services.BaseSubscriberService, IFuelCnsmSubscriberService
    {
        #region 构造函数
        /// <summary>
        /// BaseFuelCnsmSubscriberService
        /// </summary>
        /// <param name="provider">IServiceProvider</param>
        public BaseFuelCnsmSubscriberService(IServiceProvider provider) : base(provider) { }
        #endregion

        #region 油耗油量检测实时数据订阅服务
        /// <summary>
        /// 消息：接收油耗油量检测实时数据
        /// </summary>
        /// <remarks>业务自行解析</remarks>
        /// <param name="request">WriteFuelCnsmRealtimeRequest</param>
        /// <returns />
        [UseTransaction]
        [CapSubscribe("WriteFuelCnsmRealtime")]
        public virtual async Task SubscriberRealtimeAsync(WriteFuelCnsmRealtimeRequest request)
        {
            // Only the realtime request type is routed here. The subclass parses and saves it.
            if (!await WriteAsync(request))
            {
                // Raised only when WriteAsync returns false. Any exception thrown inside
                // WriteAsync propagates unchanged.
                throw new FailException("记录油耗检测实时数据失败");
            }
        }

        /// <summary>
        /// 消息：接收油耗油量检测实时数据
        /// </summary>
        /// <param name="request">WriteFuelCnsmRealtimeRequest</param>
        /// <returns>bool</returns>
        protected abstract Task<bool> WriteAsync(WriteFuelCnsmRealtimeRequest request);
        #endregion

        #region 油耗油量检测状态推送订阅服务
        /// <summary>
        /// 消息：接收油耗油量检测状态
        /// </summary>
        /// <remarks>业务自行解析</remarks>
        /// <param name="request">UpdateFuelCnsmTimeRequest</param>
        /// <returns />
        [UseTransaction]
        [CapSubscribe("PushFuelCnsmStatus")]
        public virtual async Task SubscriberStatusAsync(UpdateFuelCnsmTimeRequest request)
        {
            // The status payload is an UpdateFuelCnsmTimeRequest. SetStatusAsync returns false
            // when it could not apply that request.
            if (!await SetStatusAsync(request))
            {
                // The exception text refers to setting the offline state of the fuel monitoring
                // device.
                throw new FailException("设置油耗检测的离线状态失败");
            }
        }

        /// <summary>
        /// 消息：接收油耗油量检测状态
        /// </summary>
        /// <param name="request">UpdateFuelCnsmTimeRequest</param>
        /// <returns>bool</returns>
        protected abstract Task<bool> SetStatusAsync(UpdateFuelCnsmTimeRequest request);
        #endregion
    }
}

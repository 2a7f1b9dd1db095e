/*
 * Defines outbound calls that configure IoT device families, grouped by region. Most families have
 * a Set method taking that family's request model, plus Enabled and Disabled switches. Project has
 * only Set, and Weight instead writes weigh logs and truck-shipping changes. No CAP types appear
 * here, unlike the subscriber interfaces.
 */
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Model;
using System.Threading.Tasks;

namespace VelraTro.IoT.Client
{
    public interface IIoTClient : IDependency
    {
        #region WorkRecord Health Environment

        Task SetEnvironmentAsync(SetEnvironmentRequest item);

        /// <summary>
        /// Environment, Power, Tower, FuelCnsm and Unload switch on a channel string, Lifter on a
        /// deviceId string, and ScrewNut, AI and HardHat on request objects.
        /// </summary>
        Task EnabledEnvironmentAsync(string channel);

        Task DisabledEnvironmentAsync(string channel);

        #endregion WorkRecord Health Environment

        #region WorkRecord Health Power

        Task SetPowerAsync(SetPowerRequest item);

        Task EnabledPowerAsync(string channel);

        Task DisabledPowerAsync(string channel);

        #endregion WorkRecord Health Power

        #region WorkRecord Health Tower

        Task SetTowerAsync(SetTowerRequest item);

        Task EnabledTowerAsync(string channel);

        Task DisabledTowerAsync(string channel);

        /// <summary>
        /// Tower and Lifter share SetDriverRequest and RemoveDriverRequest, so a change to either
        /// request type affects driver handling for both families.
        /// </summary>
        Task SetTowerDriverAsync(SetDriverRequest request);

        Task RemoveTowerDriverAsync(RemoveDriverRequest request);

        #endregion WorkRecord Health Tower

        #region WorkRecord Health Lifter

        Task SetLifterAsync(SetLifterRequest item);

        Task EnabledLifterAsync(string deviceId);

        Task DisabledLifterAsync(string deviceId);

        Task SetLifterDriverAsync(SetDriverRequest request);

        Task RemoveLifterDriverAsync(RemoveDriverRequest request);

        #endregion WorkRecord Health Lifter

        #region WorkRecord Health Project

        Task SetProjectAsync(SetProjectRequest request);

        #endregion WorkRecord Health Project

        #region ScrewNut

        Task SetScrewNutAsync(SetScrewNutRequest item);

        /// <summary>
        /// Enabling and disabling take two different request types, SetEnableRequest and
        /// SetDisableRequest, which are shared with the AI and HardHat groups.
        /// </summary>
        Task EnabledScrewNutAsync(SetEnableRequest request);

        Task DisabledScrewNutAsync(SetDisableRequest request);

        #endregion ScrewNut

        #region AI

        Task SetAIAsync(SetAIRequest item);

        Task EnabledAIAsync(SetEnableRequest request);

        Task DisabledAIAsync(SetDisableRequest request);

        #endregion AI

        #region HardHat

        Task SetHardHatAsync(SetHardHatRequest request);

        Task EnabledHardHatAsync(SetEnableRequest request);

        Task DisabledHardHatAsync(SetDisableRequest request);

        Task SetHardHatUpdateRateAsync(SetHardHatUpdateRateRequest request);

        Task SendHardHatVoiceAsync(SendHardHatVoiceRequest request);

        #endregion HardHat

        #region Weight

        /// <summary>
        /// These seven Weight signatures match IWeightSubscriberService one for one, with the same
        /// request types.
        /// </summary>
        Task WriteWeightLogAsync(WeightLogRequest request);

        Task SetExitTimeAsync(SetWeightExitTimeRequest request);

        Task WriteTruckShippingAsync(TruckShippingRequest request);

        Task ChangeTruckShippingStatusAsync(ChangeTruckShippingStatusRequest request);

        /// <summary>
        /// Enter and exit printing share ChangeTruckShippingPrintedRequest, so the request type
        /// alone does not say which side is meant; the method called does.
        /// </summary>
        Task ChangeTruckShippingEnterPrintedAsync(ChangeTruckShippingPrintedRequest request);

        Task ChangeTruckShippingExitPrintedAsync(ChangeTruckShippingPrintedRequest request);

        Task SetVideoAsync(SetWeightVideoRequest request);

        #endregion Weight

        #region FuelCnsm

        Task SetFuelCnsmAsync(SetFuelCnsmRequest item);

        Task EnabledFuelCnsmAsync(string channel);

        Task DisabledFuelCnsmAsync(string channel);

        #endregion FuelCnsm

        #region Unload  诱导提升机进出车监控系统

        Task SetUnloadAsync(SetUnloadRequest item);

        Task EnabledUnloadAsync(string channel);

        Task DisabledUnloadAsync(string channel);

        #endregion Unload  诱导提升机进出车监控系统
    }
}

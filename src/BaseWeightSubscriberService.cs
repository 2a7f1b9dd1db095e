/*
 * Declares seven weighing and truck-shipping CAP topics but, unlike the sibling base classes,
 * leaves every handler abstract. A subclass therefore implements the whole handling for each
 * topic, including how it signals failure, because no bool result is checked here and no
 * FailException is thrown on its behalf.
 */
using System;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Services;

namespace VelraTro.IoT.Client;

public abstract class BaseWeightSubscriberService : BaseSubscriberService, IWeightSubscriberService
{
    public BaseWeightSubscriberService(IServiceProvider provider) : base(provider)
    {
    }

    [UseTransaction]
    [CapSubscribe("WriteWeightLog")]
    public abstract Task WriteWeightLogAsync(WeightLogRequest request);

    [UseTransaction]
    [CapSubscribe("SetWeightExitTime")]
    public abstract Task SetExitTimeAsync(SetWeightExitTimeRequest request);

    [UseTransaction]
    [CapSubscribe("WriteTruckShipping")]
    public abstract Task WriteTruckShippingAsync(TruckShippingRequest request);

    [UseTransaction]
    [CapSubscribe("ChangeTruckShippingStatus")]
    public abstract Task ChangeTruckShippingStatusAsync(ChangeTruckShippingStatusRequest request);

    /// <summary>
    /// The enter-printed and exit-printed topics share one request type,
    /// ChangeTruckShippingPrintedRequest, so the topic and its handler are the only things that
    /// separate entry printing from exit printing.
    /// </summary>
    [UseTransaction]
    [CapSubscribe("ChangeTruckShippingEnterPrinted")]
    public abstract Task ChangeTruckShippingEnterPrintedAsync(ChangeTruckShippingPrintedRequest request);

    [UseTransaction]
    [CapSubscribe("ChangeTruckShippingExitPrinted")]
    public abstract Task ChangeTruckShippingExitPrintedAsync(ChangeTruckShippingPrintedRequest request);

    [UseTransaction]
    [CapSubscribe("SetWeightVideo")]
    public abstract Task SetVideoAsync(SetWeightVideoRequest request);
}

/*
 * Receives high-formwork messages from four CAP topics and passes each to an abstract method that
 * a concrete subclass implements. Every public handler awaits that method and turns a false result
 * into a FailException, so a message that could not be recorded or applied ends in an exception
 * instead of a normal return. Subclasses supply only the four bool-returning methods, while the
 * topic names and failure texts are kept here.
 */
using System;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Services;

namespace VelraTro.IoT.Client;

public abstract class BaseHighFormworkSubscriberService : BaseSubscriberService, IHighFormworkSubscriberService
{
    public BaseHighFormworkSubscriberService(IServiceProvider provider) : base(provider)
    {
    }

    [UseTransaction]
    [CapSubscribe("WriteHighFormworkRealtime")]
    public virtual async Task SubscriberRealtimeAsync(WriteHighFormworkRealtimeRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录高支模实时数据失败");
    }

    [UseTransaction]
    [CapSubscribe("SetHighFormwork")]
    public virtual async Task SubscriberSetAsync(SetHighFormworkRequest request)
    {
        if (!await SetAsync(request)) throw new FailException(message: "设置高支模失败");
    }

    [UseTransaction]
    [CapSubscribe("SetHighFormworkType")]
    public virtual async Task SubscriberSetTypeAsync(SetHighFormworkTypeRequest request)
    {
        // Overload resolution picks the SetHighFormworkTypeRequest version of SetAsync. The
        // failure text is the same as for the plain set topic, so the two failures cannot be told
        // apart by message alone.
        if (!await SetAsync(request)) throw new FailException(message: "设置高支模失败");
    }

    [UseTransaction]
    [CapSubscribe("PushHighFormworkStatus")]
    public virtual async Task SubscriberStatusAsync(SetSensorValueRequest<int> request)
    {
        if (!await SetStatusAsync(request)) throw new FailException(message: "设置高支模的离线状态失败");
    }

    protected abstract Task<bool> WriteAsync(WriteHighFormworkRealtimeRequest request);

    protected abstract Task<bool> SetAsync(SetHighFormworkRequest request);

    protected abstract Task<bool> SetAsync(SetHighFormworkTypeRequest request);

    protected abstract Task<bool> SetStatusAsync(SetSensorValueRequest<int> request);
}

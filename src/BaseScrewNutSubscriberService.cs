/*
 * Handles two smart-nut CAP topics, one for item readings and one for device readings, and throws
 * FailException when the matching WriteAsync returns false.
 */
using System;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Services;

namespace VelraTro.IoT.Client;

public abstract class BaseScrewNutSubscriberService : BaseSubscriberService, IScrewNutSubscriberService
{
    public BaseScrewNutSubscriberService(IServiceProvider provider) : base(provider)
    {
    }

    [UseTransaction]
    [CapSubscribe("WriteScrewNutItemRealtime")]
    public virtual async Task SubscriberRealtimeAsync(WriteScrewNutItemRealtimeRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录智能螺母实时数据失败");
    }

    /// <summary>
    /// This shares the name SubscriberRealtimeAsync with the handler above. The two are distinct
    /// overloads told apart only by request type, and each one is bound to its own topic.
    /// </summary>
    [UseTransaction]
    [CapSubscribe("WriteScrewNutRealtime")]
    public virtual async Task SubscriberRealtimeAsync(WriteScrewNutRealtimeRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录智能螺母设备实时数据失败");
    }

    protected abstract Task<bool> WriteAsync(WriteScrewNutItemRealtimeRequest request);

    protected abstract Task<bool> WriteAsync(WriteScrewNutRealtimeRequest request);
}

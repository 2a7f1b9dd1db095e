/*
 * Handles unloading-platform realtime data and status pushes from two CAP topics, and throws
 * FailException whenever the matching abstract method returns false.
 */
using System;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Services;

namespace VelraTro.IoT.Client;

public abstract class BaseUnloadSubscriberService : BaseSubscriberService, IUnloadSubscriberService
{
    public BaseUnloadSubscriberService(IServiceProvider provider) : base(provider)
    {
    }

    [UseTransaction]
    [CapSubscribe("WriteUnloadRealtime")]
    public virtual async Task SubscriberRealtimeAsync(WriteUnloadRealtimeRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录卸料平台实时数据失败");
    }

    /// <summary>
    /// The status topic carries an UpdateUnloadTimeRequest and goes to SetStatusAsync. Its failure
    /// text refers to offline status.
    /// </summary>
    [UseTransaction]
    [CapSubscribe("PushUnloadStatus")]
    public virtual async Task SubscriberStatusAsync(UpdateUnloadTimeRequest request)
    {
        if (!await SetStatusAsync(request)) throw new FailException(message: "设置卸料平台的离线状态失败");
    }

    protected abstract Task<bool> WriteAsync(WriteUnloadRealtimeRequest request);

    protected abstract Task<bool> SetStatusAsync(UpdateUnloadTimeRequest request);
}

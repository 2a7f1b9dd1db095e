/*
 * Handles wire-rope realtime data and status pushes from two CAP topics, and throws FailException
 * whenever the matching abstract method returns false.
 */
using System;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Services;

namespace VelraTro.IoT.Client;

public abstract class BaseWireRopeSubscriberService : BaseSubscriberService, IWireRopeSubscriberService
{
    public BaseWireRopeSubscriberService(IServiceProvider provider) : base(provider)
    {
    }

    [UseTransaction]
    [CapSubscribe("WriteWireRopeRealtime")]
    public virtual async Task SubscriberRealtimeAsync(WriteWireRopeRealtimeRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录钢丝绳实时数据失败");
    }

    /// <summary>
    /// Status pushes arrive as UpdateWireRopeTimeRequest and go to SetStatusAsync. The failure text
    /// refers to offline status.
    /// </summary>
    [UseTransaction]
    [CapSubscribe("PushWireRopeStatus")]
    public virtual async Task SubscriberStatusAsync(UpdateWireRopeTimeRequest request)
    {
        if (!await SetStatusAsync(request)) throw new FailException(message: "设置钢丝绳的离线状态失败");
    }

    protected abstract Task<bool> WriteAsync(WriteWireRopeRealtimeRequest request);

    protected abstract Task<bool> SetStatusAsync(UpdateWireRopeTimeRequest request);
}

/*
 * Receives power-box realtime, alarm and alarm-status-change messages from three CAP topics and
 * forwards each one to the WriteAsync overload that matches its request type. A false result from
 * any overload becomes a FailException with a topic-specific message, so a failure surfaces as an
 * exception from the subscriber rather than a normal return.
 */
using System;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Services;

namespace VelraTro.IoT.Client;

public abstract class BasePowerSubscriberService : BaseSubscriberService, IPowerSubscriberService
{
    public BasePowerSubscriberService(IServiceProvider provider) : base(provider)
    {
    }

    [UseTransaction]
    [CapSubscribe("WritePowerRealtime")]
    public virtual async Task SubscriberRealtimeAsync(WritePowerRealtimeRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录电箱实时数据失败");
    }

    [UseTransaction]
    [CapSubscribe("WritePowerAlarmLog")]
    public virtual async Task SubscriberAlarmAsync(WritePowerAlarmLogRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录电箱报警数据失败");
    }

    [UseTransaction]
    [CapSubscribe("WritePowerAlarmStatusChangeLog")]
    public virtual async Task SubscriberAlarmStatusChangeAsync(WritePowerAlarmStatusChangeLogRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录电箱报警状态变更数据失败");
    }

    /// <summary>
    /// Implementations report a failed write by returning false, and the handlers above convert
    /// that result into the exception.
    /// </summary>
    protected abstract Task<bool> WriteAsync(WritePowerRealtimeRequest request);

    protected abstract Task<bool> WriteAsync(WritePowerAlarmLogRequest request);

    protected abstract Task<bool> WriteAsync(WritePowerAlarmStatusChangeLogRequest request);
}

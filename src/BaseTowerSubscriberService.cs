/*
 * Binds six tower-crane CAP topics to abstract methods. One topic applies running rules through
 * SetTowerForbidAsync, and five record realtime data, alarms, alarm status changes, work cycles
 * and driver check-ins through WriteAsync overloads chosen by request type. Each handler awaits
 * its abstract call and throws FailException when the call returns false, so subclasses only
 * report success or failure and never handle topics or messages.
 */
using System;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Services;

namespace VelraTro.IoT.Client;

public abstract class BaseTowerSubscriberService : BaseSubscriberService, ITowerSubscriberService
{
    public BaseTowerSubscriberService(IServiceProvider provider) : base(provider)
    {
    }

    /// <summary>
    /// Unlike the five write topics, this one sets running rules, as its failure text says, and it
    /// goes through its own abstract method instead of a WriteAsync overload.
    /// </summary>
    [UseTransaction]
    [CapSubscribe("SetTowerForbid")]
    public virtual async Task SubscriberSetTowerForbidAsync(SetTowerForbidRequest request)
    {
        if (!await SetTowerForbidAsync(request)) throw new FailException(message: "设置塔吊运行规则失败");
    }

    [UseTransaction]
    [CapSubscribe("WriteTowerRealtime")]
    public virtual async Task SubscriberRealtimeAsync(WriteTowerRealtimeRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录塔吊实时数据失败");
    }

    [UseTransaction]
    [CapSubscribe("WriteTowerAlarmLog")]
    public virtual async Task SubscriberAlarmAsync(WriteTowerAlarmLogRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录塔吊报警数据失败");
    }

    [UseTransaction]
    [CapSubscribe("WriteTowerAlarmStatusChangeLog")]
    public virtual async Task SubscriberAlarmStatusChangeAsync(WriteTowerAlarmStatusChangeLogRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录塔吊报警状态变更数据失败");
    }

    [UseTransaction]
    [CapSubscribe("WriteTowerWorkLog")]
    public virtual async Task SubscriberWorkAsync(WriteTowerWorkLogRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录塔吊工作循环日志数据失败");
    }

    [UseTransaction]
    [CapSubscribe("WriteTowerDriverCheckInLog")]
    public virtual async Task SubscriberDriverCheckInAsync(WriteTowerDriverCheckInLogRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录塔吊司机打卡日志数据失败");
    }

    /// <summary>
    /// Returning false makes SubscriberSetTowerForbidAsync throw, and returning true lets the
    /// handler complete normally.
    /// </summary>
    protected abstract Task<bool> SetTowerForbidAsync(SetTowerForbidRequest request);

    protected abstract Task<bool> WriteAsync(WriteTowerRealtimeRequest request);

    protected abstract Task<bool> WriteAsync(WriteTowerAlarmLogRequest request);

    protected abstract Task<bool> WriteAsync(WriteTowerAlarmStatusChangeLogRequest request);

    protected abstract Task<bool> WriteAsync(WriteTowerWorkLogRequest request);

    protected abstract Task<bool> WriteAsync(WriteTowerDriverCheckInLogRequest request);
}

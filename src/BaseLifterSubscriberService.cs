/*
 * Routes lifter messages from five CAP topics to abstract WriteAsync overloads chosen by request
 * type, and throws FailException whenever a write reports false. The image topic is the only one
 * with work of its own: it downloads the referenced picture first and rewrites the request, so the
 * subclass stores the returned location rather than the incoming one.
 */
using System;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.Common;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Services;

namespace VelraTro.IoT.Client;

public abstract class BaseLifterSubscriberService : BaseSubscriberService, ILifterSubscriberService
{
    public BaseLifterSubscriberService(IServiceProvider provider) : base(provider)
    {
    }

    [UseTransaction]
    [CapSubscribe("WriteLifterRealtime")]
    public virtual async Task SubscriberRealtimeAsync(WriteLifterRealtimeRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录人货梯实时数据失败");
    }

    [UseTransaction]
    [CapSubscribe("WriteLifterAlarmLog")]
    public virtual async Task SubscriberAlarmAsync(WriteLifterAlarmLogRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录人货梯报警数据失败");
    }

    [UseTransaction]
    [CapSubscribe("WriteLifterImageLog")]
    public virtual async Task SubscriberImageAsync(WriteLifterImageLogRequest request)
    {
        // The download runs only when HasVal reports a value. The path nests owner, project,
        // channel and the month of request.Time, where yyyyMM gives a four-digit year followed by
        // a two-digit month, and ends in a name built from GenerateOrderId.
        if (request.ImageUrl.HasVal())
            request.ImageUrl = await ServiceProvider.DownloadImageAsync(request.ImageUrl, $"/images/{request.OwnerId}/{request.ProjectId}/lifter/{request.Channel}/{request.Time:yyyyMM}/{RandomUtil.GenerateOrderId()}.jpg");
        // By the time this check runs the download has already happened, so a false result makes
        // the handler fail after the image was fetched.
        if (!await WriteAsync(request)) throw new FailException(message: "记录人货梯笼内拍照截图数据失败");
    }

    [UseTransaction]
    [CapSubscribe("WriteLifterWorkLog")]
    public virtual async Task SubscriberWorkAsync(WriteLifterWorkLogRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录人货梯工作循环日志数据失败");
    }

    [UseTransaction]
    [CapSubscribe("WriteLifterDriverCheckInLog")]
    public virtual async Task SubscriberDriverCheckInAsync(WriteLifterDriverCheckInLogRequest request)
    {
        if (!await WriteAsync(request)) throw new FailException(message: "记录人货梯司机打卡日志数据失败");
    }

    protected abstract Task<bool> WriteAsync(WriteLifterRealtimeRequest request);

    protected abstract Task<bool> WriteAsync(WriteLifterAlarmLogRequest request);

    protected abstract Task<bool> WriteAsync(WriteLifterImageLogRequest request);

    protected abstract Task<bool> WriteAsync(WriteLifterWorkLogRequest request);

    protected abstract Task<bool> WriteAsync(WriteLifterDriverCheckInLogRequest request);
}

/*
 * Handles vehicle gate messages from two CAP topics. A realtime message may carry a head image
 * reference and a body image reference, and each one present is downloaded and replaced in the
 * request before WriteAsync stores it. Status pushes pass a KeyValue<string, int> straight to
 * ChangeStatusAsync. A false result from either abstract method becomes a FailException.
 */
using System;
using System.Threading.Tasks;
using DotNetCore.CAP;
using VelraTro.Common;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Model;
using VelraTro.Services;

namespace VelraTro.IoT.Client;

public abstract class BaseVehicleSubscriberService : BaseSubscriberService, IVehicleSubscriberService
{
    public BaseVehicleSubscriberService(IServiceProvider provider) : base(provider)
    {
    }

    [UseTransaction]
    [CapSubscribe("WriteVehicleRealtime")]
    public virtual async Task SubscriberRealtimeAsync(WriteVehicleRealtimeRequest request)
    {
        // The two images are checked and downloaded independently, so one can be rewritten while
        // the other is left as it was. The path adds the license, and the file names start with h
        // for the head and b for the body, each followed by its own GenerateOrderId value.
        if (request.VehicleHead.HasVal())
            request.VehicleHead = await ServiceProvider.DownloadImageAsync(request.VehicleHead, $"/images/{request.OwnerId}/{request.ProjectId}/vehicle/{request.Channel}/{request.License}/{request.Time:yyyyMM}/h{RandomUtil.GenerateOrderId()}.jpg");
        if (request.VehicleBody.HasVal())
            request.VehicleBody = await ServiceProvider.DownloadImageAsync(request.VehicleBody, $"/images/{request.OwnerId}/{request.ProjectId}/vehicle/{request.Channel}/{request.License}/{request.Time:yyyyMM}/b{RandomUtil.GenerateOrderId()}.jpg");
        if (!await WriteAsync(request)) throw new FailException(message: "记录车道闸实时数据失败");
    }

    [UseTransaction]
    [CapSubscribe("PushDrivewayGatStatus")]
    public virtual async Task SubscriberChangeStatusAsync(KeyValue<string, int> request)
    {
        if (!await ChangeStatusAsync(request)) throw new FailException(message: "更新车道闸状态失败");
    }

    [UseTransaction]
    protected abstract Task<bool> WriteAsync(WriteVehicleRealtimeRequest request);

    protected abstract Task<bool> ChangeStatusAsync(KeyValue<string, int> request);
}

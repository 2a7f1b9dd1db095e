/*
 * Publishes default-constructed requests with DotNetCore.CAP's own ICapPublisher on bare topic
 * names, playing the platform, and waits in the Inbox for the matching subscriber's record.
 * Records are keyed by a handler label plus the request type's Name in parentheses, so one Take
 * both proves delivery to the right handler and yields the deserialized request. The failure test
 * relies on the fixture's single retry and its FailedThresholdCallback. The picture test relies on
 * the fixture's web root and its image endpoint.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using DotNetCore.CAP;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Model;
using Xunit;

namespace VelraTro.IoT.Client.Tests;

/// <summary>
/// Device data published on the plain topics, as the IoT platform does, reaches the app's
/// subclasses through CAP.
/// </summary>
[Collection("cap")]
public class SubscriberTests
{
    private readonly CapApp app;
    /// <summary>
    /// This is CAP's publisher, not the program's Target-based interface, so these topics carry no
    /// IoT. or Labor. prefix.
    /// </summary>
    private readonly ICapPublisher platform;

    public SubscriberTests(CapApp app)
    {
        this.app = app;
        platform = app.App.Services.GetRequiredService<ICapPublisher>();
    }

    /// <summary>
    /// Each row gives the topic, the request type published on it, and the handler label its
    /// subscriber records; several topics share one handler, as the Tower.WriteAsync rows do.
    /// </summary>
    [Theory]
    [InlineData("WriteAIStats", typeof(WriteAIStatsRequest), "AI.WriteAsync")]
    [InlineData("WriteAIRealtime", typeof(WriteAIRealtimeRequest), "AI.WriteAsync")]
    [InlineData("PushAIStatus", typeof(SetSensorValueRequest<int>), "AI.SetStatusAsync")]
    [InlineData("WriteAttendanceRealtime", typeof(WriteAttendanceRequest), "Attendance.WriteAsync")]
    [InlineData("WriteEnvironmentRealtime", typeof(WriteEnvironmentRealtimeRequest), "Environment.WriteAsync")]
    [InlineData("WriteEnvironmentAlarmLog", typeof(WriteEnvironmentAlarmLogRequest), "Environment.WriteAsync")]
    [InlineData("WriteEnvironmentAlarmStatusChangeLog", typeof(WriteEnvironmentAlarmStatusChangeLogRequest), "Environment.WriteAsync")]
    [InlineData("WriteFuelCnsmRealtime", typeof(WriteFuelCnsmRealtimeRequest), "FuelCnsm.WriteAsync")]
    [InlineData("PushFuelCnsmStatus", typeof(UpdateFuelCnsmTimeRequest), "FuelCnsm.SetStatusAsync")]
    [InlineData("WriteHardHatRealtime", typeof(WriteHardHatRealtimeRequest), "HardHat.WriteAsync")]
    [InlineData("WriteHardHatSOS", typeof(WriteHardHatSOSRequest), "HardHat.WriteAsync")]
    [InlineData("PushHardHatStatus", typeof(SetSensorValueRequest<int>), "HardHat.SetStatusAsync")]
    [InlineData("WriteHighFormworkRealtime", typeof(WriteHighFormworkRealtimeRequest), "HighFormwork.WriteAsync")]
    [InlineData("SetHighFormwork", typeof(SetHighFormworkRequest), "HighFormwork.SetAsync")]
    [InlineData("SetHighFormworkType", typeof(SetHighFormworkTypeRequest), "HighFormwork.SetAsync")]
    [InlineData("PushHighFormworkStatus", typeof(SetSensorValueRequest<int>), "HighFormwork.SetStatusAsync")]
    [InlineData("WriteLifterRealtime", typeof(WriteLifterRealtimeRequest), "Lifter.WriteAsync")]
    [InlineData("WriteLifterAlarmLog", typeof(WriteLifterAlarmLogRequest), "Lifter.WriteAsync")]
    [InlineData("WriteLifterImageLog", typeof(WriteLifterImageLogRequest), "Lifter.WriteAsync")]
    [InlineData("WriteLifterWorkLog", typeof(WriteLifterWorkLogRequest), "Lifter.WriteAsync")]
    [InlineData("WriteLifterDriverCheckInLog", typeof(WriteLifterDriverCheckInLogRequest), "Lifter.WriteAsync")]
    [InlineData("WritePowerRealtime", typeof(WritePowerRealtimeRequest), "Power.WriteAsync")]
    [InlineData("WritePowerAlarmLog", typeof(WritePowerAlarmLogRequest), "Power.WriteAsync")]
    [InlineData("WritePowerAlarmStatusChangeLog", typeof(WritePowerAlarmStatusChangeLogRequest), "Power.WriteAsync")]
    [InlineData("WriteScrewNutItemRealtime", typeof(WriteScrewNutItemRealtimeRequest), "ScrewNut.WriteAsync")]
    [InlineData("WriteScrewNutRealtime", typeof(WriteScrewNutRealtimeRequest), "ScrewNut.WriteAsync")]
    [InlineData("SetTowerForbid", typeof(SetTowerForbidRequest), "Tower.SetTowerForbidAsync")]
    [InlineData("WriteTowerRealtime", typeof(WriteTowerRealtimeRequest), "Tower.WriteAsync")]
    [InlineData("WriteTowerAlarmLog", typeof(WriteTowerAlarmLogRequest), "Tower.WriteAsync")]
    [InlineData("WriteTowerAlarmStatusChangeLog", typeof(WriteTowerAlarmStatusChangeLogRequest), "Tower.WriteAsync")]
    [InlineData("WriteTowerWorkLog", typeof(WriteTowerWorkLogRequest), "Tower.WriteAsync")]
    [InlineData("WriteTowerDriverCheckInLog", typeof(WriteTowerDriverCheckInLogRequest), "Tower.WriteAsync")]
    [InlineData("WriteUnloadRealtime", typeof(WriteUnloadRealtimeRequest), "Unload.WriteAsync")]
    [InlineData("PushUnloadStatus", typeof(UpdateUnloadTimeRequest), "Unload.SetStatusAsync")]
    [InlineData("WriteVehicleRealtime", typeof(WriteVehicleRealtimeRequest), "Vehicle.WriteAsync")]
    [InlineData("PushDrivewayGatStatus", typeof(KeyValue<string, int>), "Vehicle.ChangeStatusAsync")]
    [InlineData("WriteWeightLog", typeof(WeightLogRequest), "Weight.WriteWeightLogAsync")]
    [InlineData("SetWeightExitTime", typeof(SetWeightExitTimeRequest), "Weight.SetExitTimeAsync")]
    [InlineData("WriteTruckShipping", typeof(TruckShippingRequest), "Weight.WriteTruckShippingAsync")]
    [InlineData("ChangeTruckShippingStatus", typeof(ChangeTruckShippingStatusRequest), "Weight.ChangeTruckShippingStatusAsync")]
    [InlineData("ChangeTruckShippingEnterPrinted", typeof(ChangeTruckShippingPrintedRequest), "Weight.ChangeTruckShippingEnterPrintedAsync")]
    [InlineData("ChangeTruckShippingExitPrinted", typeof(ChangeTruckShippingPrintedRequest), "Weight.ChangeTruckShippingExitPrintedAsync")]
    [InlineData("SetWeightVideo", typeof(SetWeightVideoRequest), "Weight.SetVideoAsync")]
    [InlineData("WriteWireRopeRealtime", typeof(WriteWireRopeRealtimeRequest), "WireRope.WriteAsync")]
    [InlineData("PushWireRopeStatus", typeof(UpdateWireRopeTimeRequest), "WireRope.SetStatusAsync")]
    public async Task EachTopicReachesItsSubscriber(string topic, Type request, string handler)
    {
        // Activator gives a default-valued instance, which CAP serializes and the subscriber
        // receives as the same type.
        await platform.PublishAsync(topic, Activator.CreateInstance(request));

        // Example key: for SetSensorValueRequest<int>, Type.Name is SetSensorValueRequest`1, so
        // the key is AI.SetStatusAsync(SetSensorValueRequest`1); IsType checks the exact type.
        Assert.IsType(request, await app.Inbox.Take($"{handler}({request.Name})"));
    }

    [Fact]
    public async Task AFalseResultThrowsFailExceptionAndCapMarksTheMessageFailed()
    {
        // The refuse channel is the case this test expects the AI status handler to fail.
        await platform.PublishAsync("PushAIStatus", new SetSensorValueRequest<int> { Channel = "refuse" });

        // The handler's record arrives even for a message that ends up failing.
        await app.Inbox.Take($"AI.SetStatusAsync({typeof(SetSensorValueRequest<int>).Name})");
        // After the single retry CAP calls FailedThresholdCallback, which records the message name
        // under failed.
        Assert.Equal("PushAIStatus", await app.Inbox.Take("failed"));
        // Calling the subscriber directly, outside CAP, exposes the FailException and its fixed
        // message.
        var refused = new AI(app.App.Services).SubscriberStatusAsync(new SetSensorValueRequest<int> { Channel = "refuse" });
        Assert.Equal("设置智能 AI 的离线状态失败", (await Assert.ThrowsAsync<FailException>(() => refused)).Message);
        // The direct call records under the same key as CAP's delivery; taking it keeps that entry
        // out of the shared inbox.
        await app.Inbox.Take($"AI.SetStatusAsync({typeof(SetSensorValueRequest<int>).Name})");
    }

    [Fact]
    public async Task PicturesAreSavedUnderTheWebRootAndTheAppGetsTheirPath()
    {
        // Attendance and the vehicle head get a data URI and the lifter snapshot gets the
        // fixture's image address, so both the decode path and the HTTP fetch path are used.
        string dataUri = "data:image/png;base64," + Convert.ToBase64String(app.Png);
        var time = new DateTime(2026, 5, 1);
        await platform.PublishAsync("WriteAttendanceRealtime", new WriteAttendanceRequest { OwnerId = 1, ProjectId = 2, Channel = "c", IDNum = "id", AttendTime = time, DataType = 1, DataPath = dataUri });
        await platform.PublishAsync("WriteLifterImageLog", new WriteLifterImageLogRequest { OwnerId = 1, ProjectId = 2, Channel = "c", Time = time, ImageUrl = app.ImageUrl });
        await platform.PublishAsync("WriteVehicleRealtime", new WriteVehicleRealtimeRequest { OwnerId = 1, ProjectId = 2, Channel = "c", License = "L", Time = time, VehicleHead = dataUri });

        var attendance = (WriteAttendanceRequest)await app.Inbox.Take("Attendance.WriteAsync(WriteAttendanceRequest)");
        var lifter = (WriteLifterImageLogRequest)await app.Inbox.Take("Lifter.WriteAsync(WriteLifterImageLogRequest)");
        var vehicle = (WriteVehicleRealtimeRequest)await app.Inbox.Take("Vehicle.WriteAsync(WriteVehicleRealtimeRequest)");
        // Paths run images, owner, project, kind and channel, then the ID number or license where
        // the kind has one, then the record time's year and month as six digits. Last comes a name
        // ending in .jpg whatever the source format; vehicle head names start with h.
        Assert.Matches(@"^/images/1/2/attend/c/id/202605/\w+\.jpg$", attendance.DataPath);
        Assert.Matches(@"^/images/1/2/lifter/c/202605/\w+\.jpg$", lifter.ImageUrl);
        Assert.Matches(@"^/images/1/2/vehicle/c/L/202605/h\w+\.jpg$", vehicle.VehicleHead);
        // A picture field left unset stays null rather than becoming a path.
        Assert.Null(vehicle.VehicleBody);
        // Each returned path must name a file under the web root; the path itself is the failure
        // message.
        foreach (string path in new[] { attendance.DataPath, lifter.ImageUrl, vehicle.VehicleHead })
            Assert.True(File.Exists(app.WebRoot + path), path);
    }
}

/*
 * Test doubles for every subscriber service record each request they get in a shared Inbox, so
 * tests can check which handler ran and with what payload. Every override forwards to
 * Received.Got, which resolves the Inbox from the subscriber's ServiceProvider, adds the request
 * under a key, and returns whether to accept it. AddSubscribers binds each double to its interface
 * as scoped. The Inbox is not registered here, so it must be added to the same container or every
 * call throws.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Model;

namespace VelraTro.IoT.Client.Tests;

/// <summary>
/// The app's subclasses of the fourteen subscriber bases: each hands what it got to the Inbox under
/// "{class}.{method}({request type})", and refuses a request on the channel "refuse".
/// </summary>
public static class Received
{
    /// <summary>
    /// The compiler fills method with the name of the calling override, not with Got. Overloads
    /// share names, so the request's runtime type tells them apart: Tower.WriteAsync given a
    /// WriteTowerAlarmLogRequest is keyed "Tower.WriteAsync(WriteTowerAlarmLogRequest)". A null
    /// request throws at request.GetType().
    /// </summary>
    public static Task<bool> Got(this IServiceProvider provider, object subscriber, object request, [CallerMemberName] string method = null)
    {
        // The Inbox is resolved on every call rather than held. Recording comes before the accept
        // check, so refused requests are still in the Inbox.
        provider.GetRequiredService<Inbox>().Add($"{subscriber.GetType().Name}.{method}({request.GetType().Name})", request);
        // A request that is not a BaseRequest becomes null, and null != "refuse" is true, so it is
        // accepted. A null Channel is accepted too. The comparison is ordinal and case-sensitive,
        // so "Refuse" is accepted.
        return Task.FromResult((request as BaseRequest)?.Channel != "refuse");
    }

    /// <summary>
    /// Scoped registration gives each scope its own subscriber instances. Which Inbox they write to
    /// depends on how Inbox itself is registered.
    /// </summary>
    public static IServiceCollection AddSubscribers(this IServiceCollection services) => services
        .AddScoped<IAISubscriberService, AI>().AddScoped<IAttendanceSubscriberService, Attendance>()
        .AddScoped<IEnvironmentSubscriberService, Environment>().AddScoped<IFuelCnsmSubscriberService, FuelCnsm>()
        .AddScoped<IHardHatSubscriberService, HardHat>().AddScoped<IHighFormworkSubscriberService, HighFormwork>()
        .AddScoped<ILifterSubscriberService, Lifter>().AddScoped<IPowerSubscriberService, Power>()
        .AddScoped<IScrewNutSubscriberService, ScrewNut>().AddScoped<ITowerSubscriberService, Tower>()
        .AddScoped<IUnloadSubscriberService, Unload>().AddScoped<IVehicleSubscriberService, Vehicle>()
        .AddScoped<IWeightSubscriberService, Weight>().AddScoped<IWireRopeSubscriberService, WireRope>();
}

/// <summary>
/// The primary-constructor parameter goes straight to the base, and the ServiceProvider property
/// read by each override is where Got finds the Inbox.
/// </summary>
public class AI(IServiceProvider p) : BaseAISubscriberService(p)
{
    protected override Task<bool> WriteAsync(WriteAIStatsRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteAIRealtimeRequest r) => ServiceProvider.Got(this, r);
    /// <summary>
    /// Type.Name keeps the arity suffix of generic types, so this key is
    /// "AI.SetStatusAsync(SetSensorValueRequest`1)", with no "&lt;int&gt;".
    /// </summary>
    protected override Task<bool> SetStatusAsync(SetSensorValueRequest<int> r) => ServiceProvider.Got(this, r);
}

public class Attendance(IServiceProvider p) : BaseAttendanceSubscriberService(p)
{
    protected override Task<bool> WriteAsync(WriteAttendanceRequest r) => ServiceProvider.Got(this, r);
}

/// <summary>
/// Inside this namespace the simple name Environment means this class, so code here needs
/// System.Environment spelled out to reach the framework type.
/// </summary>
public class Environment(IServiceProvider p) : BaseEnvironmentSubscriberService(p)
{
    protected override Task<bool> WriteAsync(WriteEnvironmentRealtimeRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteEnvironmentAlarmLogRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteEnvironmentAlarmStatusChangeLogRequest r) => ServiceProvider.Got(this, r);
}

public class FuelCnsm(IServiceProvider p) : BaseFuelCnsmSubscriberService(p)
{
    protected override Task<bool> WriteAsync(WriteFuelCnsmRealtimeRequest r) => ServiceProvider.Got(this, r);
    /// <summary>
    /// The method part of the key is the override's own name, giving
    /// "FuelCnsm.SetStatusAsync(UpdateFuelCnsmTimeRequest)" even though the request updates a time.
    /// </summary>
    protected override Task<bool> SetStatusAsync(UpdateFuelCnsmTimeRequest r) => ServiceProvider.Got(this, r);
}

public class HardHat(IServiceProvider p) : BaseHardHatSubscriberService(p)
{
    protected override Task<bool> WriteAsync(WriteHardHatRealtimeRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteHardHatSOSRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> SetStatusAsync(SetSensorValueRequest<int> r) => ServiceProvider.Got(this, r);
}

public class HighFormwork(IServiceProvider p) : BaseHighFormworkSubscriberService(p)
{
    protected override Task<bool> WriteAsync(WriteHighFormworkRealtimeRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> SetAsync(SetHighFormworkRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> SetAsync(SetHighFormworkTypeRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> SetStatusAsync(SetSensorValueRequest<int> r) => ServiceProvider.Got(this, r);
}

public class Lifter(IServiceProvider p) : BaseLifterSubscriberService(p)
{
    protected override Task<bool> WriteAsync(WriteLifterRealtimeRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteLifterAlarmLogRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteLifterImageLogRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteLifterWorkLogRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteLifterDriverCheckInLogRequest r) => ServiceProvider.Got(this, r);
}

public class Power(IServiceProvider p) : BasePowerSubscriberService(p)
{
    protected override Task<bool> WriteAsync(WritePowerRealtimeRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WritePowerAlarmLogRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WritePowerAlarmStatusChangeLogRequest r) => ServiceProvider.Got(this, r);
}

public class ScrewNut(IServiceProvider p) : BaseScrewNutSubscriberService(p)
{
    protected override Task<bool> WriteAsync(WriteScrewNutItemRealtimeRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteScrewNutRealtimeRequest r) => ServiceProvider.Got(this, r);
}

public class Tower(IServiceProvider p) : BaseTowerSubscriberService(p)
{
    protected override Task<bool> SetTowerForbidAsync(SetTowerForbidRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteTowerRealtimeRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteTowerAlarmLogRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteTowerAlarmStatusChangeLogRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteTowerWorkLogRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> WriteAsync(WriteTowerDriverCheckInLogRequest r) => ServiceProvider.Got(this, r);
}

public class Unload(IServiceProvider p) : BaseUnloadSubscriberService(p)
{
    protected override Task<bool> WriteAsync(WriteUnloadRealtimeRequest r) => ServiceProvider.Got(this, r);
    protected override Task<bool> SetStatusAsync(UpdateUnloadTimeRequest r) => ServiceProvider.Got(this, r);
}

public class Vehicle(IServiceProvider p) : BaseVehicleSubscriberService(p)
{
    protected override Task<bool> WriteAsync(WriteVehicleRealtimeRequest r) => ServiceProvider.Got(this, r);
    /// <summary>
    /// With two generic arguments the key ends "(KeyValue`2)". If KeyValue is not a BaseRequest,
    /// this handler always accepts.
    /// </summary>
    protected override Task<bool> ChangeStatusAsync(KeyValue<string, int> r) => ServiceProvider.Got(this, r);
}

public class Weight(IServiceProvider p) : BaseWeightSubscriberService(p)
{
    /// <summary>
    /// These overrides are public and return a plain Task, so the Task&lt;bool&gt; from Got goes
    /// back as a Task. The "refuse" channel has no effect a caller can see here, though the request
    /// is still recorded.
    /// </summary>
    public override Task WriteWeightLogAsync(WeightLogRequest r) => ServiceProvider.Got(this, r);
    public override Task SetExitTimeAsync(SetWeightExitTimeRequest r) => ServiceProvider.Got(this, r);
    public override Task WriteTruckShippingAsync(TruckShippingRequest r) => ServiceProvider.Got(this, r);
    public override Task ChangeTruckShippingStatusAsync(ChangeTruckShippingStatusRequest r) => ServiceProvider.Got(this, r);
    public override Task ChangeTruckShippingEnterPrintedAsync(ChangeTruckShippingPrintedRequest r) => ServiceProvider.Got(this, r);
    /// <summary>
    /// Enter and exit printing take the same request type, so only the method name in the key tells
    /// them apart, as in
    /// "Weight.ChangeTruckShippingExitPrintedAsync(ChangeTruckShippingPrintedRequest)".
    /// </summary>
    public override Task ChangeTruckShippingExitPrintedAsync(ChangeTruckShippingPrintedRequest r) => ServiceProvider.Got(this, r);
    public override Task SetVideoAsync(SetWeightVideoRequest r) => ServiceProvider.Got(this, r);
}

public class WireRope(IServiceProvider p) : BaseWireRopeSubscriberService(p)
{
    protected override Task<bool> WriteAsync(WriteWireRopeRealtimeRequest r) => ServiceProvider.Got(this, r);
    /// <summary>
    /// As in FuelCnsm and Unload, a time update arrives through SetStatusAsync and is keyed under
    /// that name.
    /// </summary>
    protected override Task<bool> SetStatusAsync(UpdateWireRopeTimeRequest r) => ServiceProvider.Got(this, r);
}

/*
 * Checks the defaults IoTClient fills in and the requests it drops, without CAP: the program's
 * publisher interface is served by Recorder, which lists each topic and payload instead of
 * sending. xUnit makes a new instance per test, so each test starts with an empty Sent list and
 * its own client. The assertions read the request objects afterwards, because the client writes
 * its defaults into them in place.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.CAP;
using VelraTro.CAP.Models;
using VelraTro.IoT.Client;
using VelraTro.IoT.ClientModel;
using VelraTro.IoT.ClientModel.Request;
using Xunit;

namespace VelraTro.IoT.Client.Tests;

/// <summary>
/// The rules IoTClient applies before it publishes, seen at VelraTro.CAP.ICapPublisher.
/// </summary>
public class IoTClientRuleTests
{
    private class Recorder : ICapPublisher
    {
        /// <summary>
        /// Kept in call order, so Sent[0] is the first publish.
        /// </summary>
        public List<(string Topic, object Data)> Sent { get; } = new();

        public Task PublishAsync(Target target, object data)
        {
            Sent.Add((target.Name, data));
            return Task.CompletedTask;
        }
    }

    private readonly Recorder recorder = new();
    private readonly IIoTClient client;

    public IoTClientRuleTests()
    {
        var services = new ServiceCollection();
        services.AddSingleton<ICapPublisher>(recorder);
        services.AddIoTClient();
        client = services.BuildServiceProvider().CreateScope().ServiceProvider.GetRequiredService<IIoTClient>();
    }

    [Fact]
    public async Task MakerDefaultsAreAllOrNothing()
    {
        // bare has a model and version but no maker code, while named has only a maker code.
        var bare = new SetEnvironmentRequest { Model = "Own", Version = "9" };
        var named = new SetEnvironmentRequest { ProducerCode = "Own" };
        await client.SetEnvironmentAsync(bare);
        await client.SetEnvironmentAsync(named);

        Assert.Equal("IoT.SetEnvironment", recorder.Sent[0].Topic);
        // Without a maker code all three defaults replace the given model and version; with one,
        // nothing is filled in and Producer stays null.
        Assert.Equal(("SZJJYIP", "ZH01", "1.0.0"), (bare.ProducerCode, bare.Model, bare.Version));
        Assert.Equal((null, "Own", null, null), (named.Producer, named.ProducerCode, named.Model, named.Version));
    }

    [Fact]
    public async Task TowerFieldsDefaultOneByOneAndItsPartsInherit()
    {
        var tower = new SetTowerRequest { Sensor = new DeviceInfo(), Face = new DeviceInfo { Model = "F1" }, WireRope = new DeviceInfo() };
        var own = new SetTowerRequest { ProducerCode = "Own", Sensor = new DeviceInfo() };
        await client.SetTowerAsync(tower);
        await client.SetTowerAsync(own);

        Assert.Equal("IoT.SetTower", recorder.Sent[0].Topic);
        // Each tower field defaults separately and its parts take the tower's values, so Sensor
        // gets the tower's default code, model and version.
        Assert.Equal(("Cldm", "TS-IOT01A-TC", "1.3.0"), (tower.Sensor.ProducerCode, tower.Sensor.Model, tower.Sensor.Version));
        // Face keeps its own model F1 but takes the tower's producer and version.
        Assert.Equal((tower.Producer, "F1", "1.3.0"), (tower.Face.Producer, tower.Face.Model, tower.Face.Version));
        Assert.Equal(("Cldm", "TS-IOT01A-TC", "1.3.0"), (tower.WireRope.ProducerCode, tower.WireRope.Model, tower.WireRope.Version));
        // An own maker code still gets the default producer name and model, while its Sensor keeps
        // the own code, takes the model and gets no version.
        Assert.Equal(("冷丘(上海)物联网科技有限公司", "TS-IOT01A-TC"), (own.Producer, own.Model));
        Assert.Equal(("Own", "TS-IOT01A-TC", null), (own.Sensor.ProducerCode, own.Sensor.Model, own.Sensor.Version));
    }

    [Fact]
    public async Task LifterBasketsInheritTheLifterMaker()
    {
        var basket = new LifterBasket { Sensor = new DeviceInfo(), Face = new DeviceInfo { ProducerCode = "Own" } };
        var lifter = new SetLifterRequest { Model = "L1", Baskets = new List<LifterBasket> { basket } };
        await client.SetLifterAsync(lifter);

        Assert.Equal("IoT.SetLifter", recorder.Sent[0].Topic);
        // The basket sensor takes the lifter's default producer name and code, the lifter's model
        // L1 and the default version.
        Assert.Equal(("赣州德业电子科技有限公司", "DeYe", "L1", "1.3.0"), (basket.Sensor.Producer, basket.Sensor.ProducerCode, basket.Sensor.Model, basket.Sensor.Version));
        // The face with its own code keeps that code and takes L1, but gets no version, as with
        // the tower.
        Assert.Equal(("Own", "L1", null), (basket.Face.ProducerCode, basket.Face.Model, basket.Face.Version));
    }

    [Fact]
    public async Task LifterSkipsANullBasket()
    {
        var basket = new LifterBasket { Sensor = new DeviceInfo() };
        // A null entry in Baskets is passed over without throwing, and the basket after it is
        // still filled.
        await client.SetLifterAsync(new SetLifterRequest { Baskets = new List<LifterBasket> { null, basket } });

        Assert.Equal("DYZ-A-SJ", basket.Sensor.Model);
    }

    [Fact]
    public async Task WireRopeTakesTheTowerModel()
    {
        var tower = new SetTowerRequest { Model = "T9", WireRope = new DeviceInfo() };
        await client.SetTowerAsync(tower);

        // The wire rope follows the tower's given model rather than a default.
        Assert.Equal("T9", tower.WireRope.Model);
    }

    [Fact]
    public async Task FuelAndUnloadAlwaysClearProviderName()
    {
        var fuel = new SetFuelCnsmRequest { ProviderName = "p" };
        var unload = new SetUnloadRequest { ProducerCode = "Own", ProviderName = "p" };
        await client.SetFuelCnsmAsync(fuel);
        await client.SetUnloadAsync(unload);

        // ProviderName becomes empty whatever was given; fuel also gets a default code and the BLE
        // collection method.
        Assert.Equal(("MiniGps", CollectMethod.BLE, ""), (fuel.ProducerCode, fuel.CollectMethod, fuel.ProviderName));
        // The unload request's own code leaves Producer null, but ProviderName is cleared anyway.
        Assert.Equal((null, ""), (unload.Producer, unload.ProviderName));
    }

    [Fact]
    public async Task HardHatUpdateRateUnder180SecondsIsDropped()
    {
        await client.SetHardHatUpdateRateAsync(new SetHardHatUpdateRateRequest { UpdateRate = 179 });
        await client.SetHardHatUpdateRateAsync(new SetHardHatUpdateRateRequest { UpdateRate = 180 });

        // 179 publishes nothing and 180 is sent, so the limit is inclusive at 180 and Single sees
        // one message.
        var sent = Assert.Single(recorder.Sent);
        Assert.Equal(("IoT.SetHardHatUpdateRate", 180), (sent.Topic, ((SetHardHatUpdateRateRequest)sent.Data).UpdateRate));
    }
}

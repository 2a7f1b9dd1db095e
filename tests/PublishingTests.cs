/*
 * Publishes through the real IoTClient in the shared app and waits for each message at the
 * Platform subscriber, which CAP feeds from the in-memory broker. Delivered takes the JSON body
 * from the Inbox by topic and throws after its timeout, so awaiting it is itself the check that
 * the message arrived. Because Take removes what it finds, each test consumes only the messages it
 * caused, although the Inbox is shared across the collection.
 */
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.IoT.ClientModel.Request;
using Xunit;

namespace VelraTro.IoT.Client.Tests;

/// <summary>
/// IoTClient's messages as CAP delivers them on their topics.
/// </summary>
[Collection("cap")]
public class PublishingTests
{
    private readonly CapApp app;
    private readonly IIoTClient client;

    public PublishingTests(CapApp app)
    {
        this.app = app;
        client = app.App.Services.CreateScope().ServiceProvider.GetRequiredService<IIoTClient>();
    }

    private async Task<JsonElement> Delivered(string topic) => (JsonElement)await app.Inbox.Take(topic);

    [Fact]
    public async Task AddIoTClientResolvesTheClientAndTheImageClientRetries()
    {
        // AddIoTClient maps IIoTClient to IoTClient.
        Assert.IsType<IoTClient>(client);
        int before = app.ImageCalls;

        // Goes straight through the named IoTImage client: the endpoint's 503 is retried and the
        // PNG follows.
        byte[] image = await app.App.Services.GetRequiredService<IHttpClientFactory>().CreateClient("IoTImage").GetByteArrayAsync(app.ImageUrl);

        Assert.Equal(app.Png, image);
        // Each fetch costs exactly two calls. Say before is 4: call 5 gets 503 and call 6 the PNG,
        // leaving 6.
        Assert.Equal(before + 2, app.ImageCalls);
    }

    [Fact]
    public async Task DeviceSetUpIsPublishedWithMakerDefaults()
    {
        // Only ProducerCode is set; the delivered body shows that code kept and the default model
        // added.
        await client.SetTowerAsync(new SetTowerRequest { ProducerCode = "Own" });
        await client.SetPowerAsync(new SetPowerRequest());

        JsonElement tower = await Delivered("IoT.SetTower");
        JsonElement power = await Delivered("IoT.SetPower");
        Assert.Equal(("Own", "TS-IOT01A-TC"), (tower.GetProperty("ProducerCode").GetString(), tower.GetProperty("Model").GetString()));
        // A power request with nothing set goes out with the default maker code.
        Assert.Equal("Acrel", power.GetProperty("ProducerCode").GetString());
    }

    [Fact]
    public async Task EnableAndDisableArePublishedOnTheEnabledTopic()
    {
        await client.EnabledTowerAsync("t1");
        await client.DisabledLifterAsync("d1");
        await client.DisabledAIAsync(new SetDisableRequest { OwnerId = 1, ProjectId = 2, Channel = "a1" });

        JsonElement tower = await Delivered("IoT.EnabledTower");
        JsonElement lifter = await Delivered("IoT.EnabledLifter");
        JsonElement ai = await Delivered("IoT.EnabledAI");
        // Enabling and disabling share one topic per device kind and differ only in Value:
        // EnabledTowerAsync sends key t1 with true, DisabledLifterAsync key d1 with false.
        Assert.Equal(("t1", true), (tower.GetProperty("Key").GetString(), tower.GetProperty("Value").GetBoolean()));
        Assert.Equal(("d1", false), (lifter.GetProperty("Key").GetString(), lifter.GetProperty("Value").GetBoolean()));
        // The AI form carries owner, project and channel beside Value, here false.
        Assert.Equal((1L, 2L, "a1", false), (ai.GetProperty("OwnerId").GetInt64(), ai.GetProperty("ProjectId").GetInt64(), ai.GetProperty("Channel").GetString(), ai.GetProperty("Value").GetBoolean()));
    }

    [Fact]
    public async Task DriversAndProjectArePublished()
    {
        await client.SetTowerDriverAsync(new SetDriverRequest());
        await client.RemoveLifterDriverAsync(new RemoveDriverRequest());
        await client.SetProjectAsync(new SetProjectRequest());

        // Empty requests are still published; each Delivered times out if its topic never arrives.
        await Delivered("IoT.SetTowerDriver");
        await Delivered("IoT.RemoveLifterDriver");
        await Delivered("IoT.SetProject");
    }

    [Fact]
    public async Task HardHatRateAndVoiceArePublished()
    {
        await client.SetHardHatUpdateRateAsync(new SetHardHatUpdateRateRequest { UpdateRate = 240 });
        await client.SendHardHatVoiceAsync(new SendHardHatVoiceRequest());

        // 240 is above the 180-second floor, so this rate is sent and arrives unchanged.
        Assert.Equal(240, (await Delivered("IoT.SetHardHatUpdateRate")).GetProperty("UpdateRate").GetInt32());
        await Delivered("IoT.SendHardHatVoice");
    }

    [Fact]
    public async Task WeighbridgeAndShippingArePublishedOnLaborTopics()
    {
        await client.WriteWeightLogAsync(new WeightLogRequest());
        await client.SetExitTimeAsync(new SetWeightExitTimeRequest());
        await client.WriteTruckShippingAsync(new TruckShippingRequest());
        await client.ChangeTruckShippingStatusAsync(new ChangeTruckShippingStatusRequest());
        await client.ChangeTruckShippingEnterPrintedAsync(new ChangeTruckShippingPrintedRequest());
        await client.ChangeTruckShippingExitPrintedAsync(new ChangeTruckShippingPrintedRequest());
        await client.SetVideoAsync(new SetWeightVideoRequest());

        // Weighbridge and shipping calls go to Labor.-prefixed topics named after the request,
        // e.g. SetExitTimeAsync to Labor.SetWeightExitTime and SetVideoAsync to
        // Labor.SetWeightVideo.
        foreach (string name in new[] { "WriteWeightLog", "SetWeightExitTime", "WriteTruckShipping", "ChangeTruckShippingStatus", "ChangeTruckShippingEnterPrinted", "ChangeTruckShippingExitPrinted", "SetWeightVideo" })
            await Delivered("Labor." + name);
    }
}

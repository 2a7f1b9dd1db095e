/*
 * Provides the shared fixture for the cap collection: xUnit builds one CapApp, calls
 * InitializeAsync before the first test and DisposeAsync after the last, and the collection's
 * tests don't run in parallel with each other. Tests reach the host through App, its temporary web
 * root through WebRoot, and what the subscribers saw through Inbox. The single Inbox instance is
 * registered in the container, so the app and the tests share it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using DotNetCore.CAP;
using DotNetCore.CAP.Messages;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VelraTro.IoT.Client.Stubs;
using Xunit;

namespace VelraTro.IoT.Client.Tests;

/// <summary>
/// Classes marked Collection("cap") get this CapApp injected through their constructors.
/// </summary>
[CollectionDefinition("cap")]
public class CapCollection : ICollectionFixture<CapApp>
{
}

/// <summary>
/// One app as the program joins it: CAP on PostgreSQL (a schema of its own) with the in-memory
/// broker, AddIoTClient, the test's subscribers, and a loopback image server that answers 503 to
/// every other call.
/// </summary>
public sealed class CapApp : IAsyncLifetime
{
    public WebApplication App { get; private set; }

    /// <summary>
    /// A fresh directory per fixture under the temp folder; InitializeAsync creates it and
    /// DisposeAsync deletes it with its contents.
    /// </summary>
    public string WebRoot { get; } = Path.Combine(Path.GetTempPath(), "iot-" + Guid.NewGuid().ToString("N"));

    public string ImageUrl { get; private set; }

    /// <summary>
    /// Number of requests the image endpoint has served; the odd-numbered ones were answered with
    /// 503.
    /// </summary>
    public int ImageCalls => imageCalls;

    /// <summary>
    /// A blank 40×20 PNG, used both as the upload payload and as the image endpoint's response.
    /// </summary>
    public byte[] Png { get; } = MakeImage(40, 20).ToBytes(ImageFormat.Png);

    public Inbox Inbox { get; } = new();

    private int imageCalls;

    public static Bitmap MakeImage(int width, int height) => new Bitmap(width, height);

    public async Task InitializeAsync()
    {
        Directory.CreateDirectory(WebRoot);
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { WebRootPath = WebRoot });
        // Port 0 lets the OS pick a free port; the real address is read from App.Urls once the
        // host has started.
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        builder.Logging.ClearProviders();
        builder.Services.AddCap(x =>
        {
            x.UsePostgreSql(o =>
            {
                // The CAP_POSTGRES environment variable, when set, replaces the local default
                // connection string.
                o.ConnectionString = System.Environment.GetEnvironmentVariable("CAP_POSTGRES") ?? "Host=localhost;Username=postgres;Password=postgres";
                // A new schema per run keeps this run's stored messages apart from any others in
                // the same database.
                o.Schema = "test" + Guid.NewGuid().ToString("N");
            });
            x.UseInMemoryBroker();
            // With one retry a failing message reaches FailedThresholdCallback quickly, and the
            // callback records its message name under the failed key.
            x.FailedRetryCount = 1;
            x.FailedThresholdCallback = failed => Inbox.Add("failed", failed.Message.GetName());
        });
        builder.Services.AddIoTClient();
        builder.Services.AddSingleton(Inbox);
        builder.Services.AddScoped<Platform>().AddSubscribers();
        App = builder.Build();
        // The counter is incremented atomically before the check, so call 1 gets 503, call 2 the
        // PNG, call 3 503, and so on.
        App.MapGet("/image.png", () => Interlocked.Increment(ref imageCalls) % 2 == 1 ? Results.StatusCode(503) : Results.Bytes(Png, "image/png"));
        // CAP is started before the host, so that it is ready for the first message published.
        await App.Services.GetRequiredService<IBootstrapper>().BootstrapAsync(default);
        await App.StartAsync();
        // Must follow StartAsync, since the bound port is only known once the host is listening.
        ImageUrl = App.Urls.First() + "/image.png";
    }

    public async Task DisposeAsync()
    {
        await App.StopAsync();
        await App.DisposeAsync();
        // Runs after the host is disposed; it is recursive, so saved pictures are removed too.
        Directory.Delete(WebRoot, true);
    }
}

/// <summary>
/// What the subscribers received, by key, waited for up to 30 seconds.
/// </summary>
public class Inbox
{
    /// <summary>
    /// Written by subscriber threads and read by the test thread, so every access takes the lock on
    /// this list.
    /// </summary>
    private readonly List<(string Key, object Value)> items = new();

    public void Add(string key, object value)
    {
        lock (items) items.Add((key, value));
    }

    /// <summary>
    /// Polls 300 times with 100 ms pauses and removes the oldest entry with the key, so each
    /// arrival is consumed once and duplicates come out in order. The lock is released before each
    /// delay, and a TimeoutException follows when nothing arrives.
    /// </summary>
    public async Task<object> Take(string key)
    {
        for (int i = 0; i < 300; i++)
        {
            lock (items)
            {
                int index = items.FindIndex(item => item.Key == key);
                if (index >= 0)
                {
                    object value = items[index].Value;
                    items.RemoveAt(index);
                    return value;
                }
            }
            await Task.Delay(100);
        }
        throw new TimeoutException("Nothing arrived for " + key);
    }
}

/// <summary>
/// The IoT platform's side: receives what IoTClient publishes, by topic.
/// </summary>
public class Platform : ICapSubscribe
{
    private readonly Inbox inbox;

    public Platform(Inbox inbox)
    {
        this.inbox = inbox;
    }

    [CapSubscribe("IoT.SetTower")]
    [CapSubscribe("IoT.SetPower")]
    [CapSubscribe("IoT.EnabledTower")]
    [CapSubscribe("IoT.EnabledLifter")]
    [CapSubscribe("IoT.EnabledAI")]
    [CapSubscribe("IoT.SetTowerDriver")]
    [CapSubscribe("IoT.RemoveLifterDriver")]
    [CapSubscribe("IoT.SetProject")]
    [CapSubscribe("IoT.SetHardHatUpdateRate")]
    [CapSubscribe("IoT.SendHardHatVoice")]
    [CapSubscribe("Labor.WriteWeightLog")]
    [CapSubscribe("Labor.SetWeightExitTime")]
    [CapSubscribe("Labor.WriteTruckShipping")]
    [CapSubscribe("Labor.ChangeTruckShippingStatus")]
    [CapSubscribe("Labor.ChangeTruckShippingEnterPrinted")]
    [CapSubscribe("Labor.ChangeTruckShippingExitPrinted")]
    [CapSubscribe("Labor.SetWeightVideo")]
    public void Receive(JsonElement body, [FromCap] CapHeader header)
    {
        // Keys the raw JSON body by the message-name header, which is the topic, so tests take
        // deliveries by topic.
        inbox.Add(header[Headers.MessageName], body);
    }
}

using System;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;
using System.Threading.Tasks;
using DotNetCore.CAP;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.IoT.Client;
using VelraTro.IoT.Client.Stubs;
using VelraTro.IoT.ClientModel;
using VelraTro.IoT.ClientModel.Request;
using VelraTro.Model;

var json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) };

// The host's part: CAP on PostgreSQL with the in-memory broker, the IoT client and one subscriber.
var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls("http://127.0.0.1:0");
builder.Services.AddCap(x =>
{
    x.UsePostgreSql(Environment.GetEnvironmentVariable("CAP_POSTGRES") ?? "Host=localhost;Username=postgres;Password=postgres");
    x.UseInMemoryBroker();
});
builder.Services.AddIoTClient();
builder.Services.AddSingleton(new TaskCompletionSource<WriteVehicleRealtimeRequest>());
builder.Services.AddScoped<IVehicleSubscriberService, VehicleSubscriber>();

await using WebApplication app = builder.Build();
// CAP is started before the host, so that it is ready for the first message published.
await app.Services.GetRequiredService<IBootstrapper>().BootstrapAsync(default);
await app.StartAsync();

using (IServiceScope scope = app.Services.CreateScope())
{
    var tower = new SetTowerRequest { Sensor = new DeviceInfo() };
    await scope.ServiceProvider.GetRequiredService<IIoTClient>().SetTowerAsync(tower);
    Console.WriteLine("Published on IoT.SetTower: " + JsonSerializer.Serialize(tower, json));
}

// A reading as the IoT platform sends it, on the subscriber's plain topic.
await app.Services.GetRequiredService<ICapPublisher>().PublishAsync("WriteVehicleRealtime",
    new WriteVehicleRealtimeRequest { OwnerId = 1, ProjectId = 2, Channel = "gate-1", License = "粤B12345", Time = DateTime.Now });
WriteVehicleRealtimeRequest received = await app.Services.GetRequiredService<TaskCompletionSource<WriteVehicleRealtimeRequest>>().Task.WaitAsync(TimeSpan.FromSeconds(30));
Console.WriteLine("Received on WriteVehicleRealtime: " + JsonSerializer.Serialize(received, json));
await app.StopAsync();

/// <summary>
/// The app's vehicle-gate subscriber: hands each passage on and reports it stored.
/// </summary>
class VehicleSubscriber : BaseVehicleSubscriberService
{
    private readonly TaskCompletionSource<WriteVehicleRealtimeRequest> received;

    public VehicleSubscriber(IServiceProvider provider, TaskCompletionSource<WriteVehicleRealtimeRequest> received) : base(provider)
    {
        this.received = received;
    }

    protected override Task<bool> WriteAsync(WriteVehicleRealtimeRequest request)
    {
        received.TrySetResult(request);
        return Task.FromResult(true);
    }

    protected override Task<bool> ChangeStatusAsync(KeyValue<string, int> request)
    {
        return Task.FromResult(true);
    }
}

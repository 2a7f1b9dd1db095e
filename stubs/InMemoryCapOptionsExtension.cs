// Stand-in for the message broker: an in-memory CAP transport, not a real broker.
using DotNetCore.CAP;
using DotNetCore.CAP.Transport;
using Microsoft.Extensions.DependencyInjection;

namespace VelraTro.IoT.Client.Stubs;

/// <summary>
/// Registers the in-memory broker, its transport and its consumers in the app's services.
/// </summary>
public class InMemoryCapOptionsExtension : ICapOptionsExtension
{
    public void AddServices(IServiceCollection services)
    {
        services.AddSingleton(new CapMessageQueueMakerService("InMemory"));
        services.AddSingleton<InMemoryBroker>();
        services.AddSingleton<ITransport, InMemoryTransport>();
        services.AddSingleton<IConsumerClientFactory, InMemoryConsumerClientFactory>();
    }
}

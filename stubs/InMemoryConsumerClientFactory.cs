// Stand-in for the message broker: an in-memory CAP transport, not a real broker.
using System.Threading.Tasks;
using DotNetCore.CAP.Transport;

namespace VelraTro.IoT.Client.Stubs;

/// <summary>
/// Creates a consumer on one group's queue of the app's in-memory broker.
/// </summary>
public class InMemoryConsumerClientFactory : IConsumerClientFactory
{
    private readonly InMemoryBroker broker;

    public InMemoryConsumerClientFactory(InMemoryBroker broker)
    {
        this.broker = broker;
    }

    public Task<IConsumerClient> CreateAsync(string groupName, byte groupConcurrent)
    {
        return Task.FromResult<IConsumerClient>(new InMemoryConsumerClient(broker.Group(groupName)));
    }
}

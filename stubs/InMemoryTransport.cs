// Stand-in for the message broker: an in-memory CAP transport, not a real broker.
using System.Threading.Tasks;
using DotNetCore.CAP;
using DotNetCore.CAP.Messages;
using DotNetCore.CAP.Transport;

namespace VelraTro.IoT.Client.Stubs;

/// <summary>
/// Sends CAP's published messages to the app's in-memory broker.
/// </summary>
public class InMemoryTransport : ITransport
{
    private readonly InMemoryBroker broker;

    public InMemoryTransport(InMemoryBroker broker)
    {
        this.broker = broker;
    }

    public BrokerAddress BrokerAddress => new BrokerAddress("InMemory", string.Empty);

    public Task<OperateResult> SendAsync(TransportMessage message)
    {
        broker.Send(message);
        return Task.FromResult(OperateResult.Success);
    }
}

// Stand-in for the message broker: an in-memory CAP transport, not a real broker.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DotNetCore.CAP.Messages;
using DotNetCore.CAP.Transport;

namespace VelraTro.IoT.Client.Stubs;

/// <summary>
/// Hands the messages of one group's queue to CAP. A committed message is done with; a rejected one
/// goes back in the queue to be delivered again.
/// </summary>
public class InMemoryConsumerClient : IConsumerClient
{
    private readonly InMemoryBroker.GroupQueue group;

    public InMemoryConsumerClient(InMemoryBroker.GroupQueue group)
    {
        this.group = group;
    }

    public BrokerAddress BrokerAddress => new BrokerAddress("InMemory", string.Empty);

    public Func<TransportMessage, object, Task> OnMessageCallback { get; set; }

    public Action<LogMessageEventArgs> OnLogCallback { get; set; }

    /// <summary>
    /// Binds the topics to the group at once, as a broker declares a queue, so that a message sent
    /// before the group listens waits in its queue.
    /// </summary>
    public async Task<ICollection<string>> FetchTopicsAsync(IEnumerable<string> topicNames)
    {
        List<string> topics = topicNames.ToList();
        await SubscribeAsync(topics);
        return topics;
    }

    public Task SubscribeAsync(IEnumerable<string> topics)
    {
        foreach (string topic in topics) group.Topics[topic] = true;
        return Task.CompletedTask;
    }

    public async Task ListeningAsync(TimeSpan timeout, CancellationToken cancellationToken)
    {
        await foreach (TransportMessage message in group.Queue.Reader.ReadAllAsync(cancellationToken))
        {
            await OnMessageCallback(message, message);
        }
    }

    public Task CommitAsync(object sender)
    {
        return Task.CompletedTask;
    }

    public Task RejectAsync(object sender)
    {
        group.Queue.Writer.TryWrite((TransportMessage)sender);
        return Task.CompletedTask;
    }

    public ValueTask DisposeAsync()
    {
        return ValueTask.CompletedTask;
    }
}

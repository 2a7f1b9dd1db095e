// Stand-in for the message broker: an in-memory CAP transport, not a real broker.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Channels;
using DotNetCore.CAP.Messages;

namespace VelraTro.IoT.Client.Stubs;

/// <summary>
/// The broker of one app: each consumer group has one queue, and a message sent on a topic is put
/// in the queue of every group that subscribed that topic.
/// </summary>
public class InMemoryBroker
{
    private readonly ConcurrentDictionary<string, GroupQueue> groups = new();

    public GroupQueue Group(string name)
    {
        return groups.GetOrAdd(name, _ => new GroupQueue(name));
    }

    public void Send(TransportMessage message)
    {
        string topic = message.GetName();
        foreach (GroupQueue group in groups.Values)
        {
            if (group.Topics.ContainsKey(topic))
            {
                // Each group gets its own headers, marked with its name as CAP expects of a transport.
                var headers = new Dictionary<string, string>(message.Headers) { [Headers.Group] = group.Name };
                group.Queue.Writer.TryWrite(new TransportMessage(headers, message.Body));
            }
        }
    }

    public class GroupQueue
    {
        public GroupQueue(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public ConcurrentDictionary<string, bool> Topics { get; } = new();

        public Channel<TransportMessage> Queue { get; } = Channel.CreateUnbounded<TransportMessage>();
    }
}

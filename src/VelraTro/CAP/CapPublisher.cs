/*
 * Adapts the program's publisher interface to DotNetCore.CAP, passing the target's Name as topic
 * and the data as given; a null target throws NullReferenceException.
 */
using System.Threading.Tasks;
using VelraTro.CAP.Models;

namespace VelraTro.CAP;

/// <summary>
/// Publishes through DotNetCore.CAP under the target's topic.
/// </summary>
public class CapPublisher : ICapPublisher
{
    private readonly DotNetCore.CAP.ICapPublisher _publisher;

    public CapPublisher(DotNetCore.CAP.ICapPublisher publisher)
    {
        _publisher = publisher;
    }

    public Task PublishAsync(Target target, object data)
    {
        return _publisher.PublishAsync(target.Name, data);
    }
}

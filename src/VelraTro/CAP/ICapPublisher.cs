using System.Threading.Tasks;
using VelraTro.CAP.Models;

namespace VelraTro.CAP;

/// <summary>
/// Publishes a message on a CAP topic.
/// </summary>
public interface ICapPublisher
{
    Task PublishAsync(Target target, object data);
}

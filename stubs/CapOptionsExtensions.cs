// Stand-in for the message broker: an in-memory CAP transport, not a real broker.
using DotNetCore.CAP;

namespace VelraTro.IoT.Client.Stubs;

public static class CapOptionsExtensions
{
    /// <summary>
    /// Carries CAP's messages through an in-memory broker that lives in the app's services.
    /// </summary>
    public static CapOptions UseInMemoryBroker(this CapOptions options)
    {
        options.RegisterExtension(new InMemoryCapOptionsExtension());
        return options;
    }
}

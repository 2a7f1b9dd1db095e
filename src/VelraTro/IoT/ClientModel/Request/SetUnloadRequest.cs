/*
 * Adds a collection method and a provider name to the device fields.
 */
namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Unloading-platform set-up
/// </summary>
public class SetUnloadRequest : DeviceInfo
{
    public CollectMethod CollectMethod { get; set; }

    public string ProviderName { get; set; }
}

namespace VelraTro.IoT.ClientModel;

/// <summary>
/// How a device's data is collected.
/// </summary>
public enum CollectMethod
{
    ModBus,
    BLE
}

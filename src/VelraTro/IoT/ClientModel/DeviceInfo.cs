namespace VelraTro.IoT.ClientModel;

/// <summary>
/// The maker of a device or of a device part.
/// </summary>
public class DeviceInfo
{
    public string Producer { get; set; }

    public string ProducerCode { get; set; }

    public string Model { get; set; }

    public string Version { get; set; }
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Tower-crane set-up; its parts inherit the tower's maker fields.
/// </summary>
public class SetTowerRequest : DeviceInfo
{
    public DeviceInfo Sensor { get; set; }

    public DeviceInfo Face { get; set; }

    public DeviceInfo WireRope { get; set; }
}

namespace VelraTro.IoT.ClientModel;

/// <summary>
/// One basket of a lifter.
/// </summary>
public class LifterBasket
{
    public DeviceInfo Sensor { get; set; }

    public DeviceInfo Face { get; set; }
}

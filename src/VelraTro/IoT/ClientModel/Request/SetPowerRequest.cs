namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Power-box set-up
/// </summary>
public class SetPowerRequest : DeviceInfo
{
    public CollectMethod CollectMethod { get; set; }
}

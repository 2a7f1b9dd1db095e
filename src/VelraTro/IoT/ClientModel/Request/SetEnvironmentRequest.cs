namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Environment device set-up
/// </summary>
public class SetEnvironmentRequest : DeviceInfo
{
}

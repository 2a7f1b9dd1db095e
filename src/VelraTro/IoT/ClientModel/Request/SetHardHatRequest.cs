namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Hard-hat set-up
/// </summary>
public class SetHardHatRequest : DeviceInfo
{
}

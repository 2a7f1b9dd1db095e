namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Screw-nut device set-up
/// </summary>
public class SetScrewNutRequest : DeviceInfo
{
}

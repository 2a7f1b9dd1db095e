namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// AI device set-up
/// </summary>
public class SetAIRequest : DeviceInfo
{
}

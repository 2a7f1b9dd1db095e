namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Enables a device
/// </summary>
public class SetEnableRequest : BaseRequest
{
}

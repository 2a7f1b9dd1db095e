namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Disables a device
/// </summary>
public class SetDisableRequest : BaseRequest
{
}

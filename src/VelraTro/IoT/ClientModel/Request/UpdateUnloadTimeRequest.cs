namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Unloading-platform status
/// </summary>
public class UpdateUnloadTimeRequest
{
}

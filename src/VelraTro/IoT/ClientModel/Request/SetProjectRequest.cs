namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Project settings
/// </summary>
public class SetProjectRequest
{
}

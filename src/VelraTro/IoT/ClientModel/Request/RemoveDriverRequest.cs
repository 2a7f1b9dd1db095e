namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Driver removed from a tower or lifter
/// </summary>
public class RemoveDriverRequest
{
}

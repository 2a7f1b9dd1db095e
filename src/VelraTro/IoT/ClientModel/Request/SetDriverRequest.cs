namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Driver set on a tower or lifter
/// </summary>
public class SetDriverRequest
{
}

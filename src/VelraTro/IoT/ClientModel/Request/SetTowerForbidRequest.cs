namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Tower-crane run rules
/// </summary>
public class SetTowerForbidRequest
{
}

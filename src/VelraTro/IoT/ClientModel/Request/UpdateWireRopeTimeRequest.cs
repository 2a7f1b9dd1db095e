namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Wire-rope status
/// </summary>
public class UpdateWireRopeTimeRequest
{
}

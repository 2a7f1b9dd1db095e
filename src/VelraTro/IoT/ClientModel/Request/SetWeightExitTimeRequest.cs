namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Weighbridge exit time
/// </summary>
public class SetWeightExitTimeRequest
{
}

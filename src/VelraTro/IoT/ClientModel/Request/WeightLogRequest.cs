namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Weighbridge log
/// </summary>
public class WeightLogRequest
{
}

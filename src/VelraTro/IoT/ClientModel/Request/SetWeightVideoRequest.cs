namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Weighbridge passage video
/// </summary>
public class SetWeightVideoRequest
{
}

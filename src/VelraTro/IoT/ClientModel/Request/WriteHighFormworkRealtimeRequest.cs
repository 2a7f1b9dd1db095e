namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// High-formwork realtime data
/// </summary>
public class WriteHighFormworkRealtimeRequest
{
}

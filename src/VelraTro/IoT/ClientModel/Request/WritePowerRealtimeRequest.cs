namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Power-box realtime data
/// </summary>
public class WritePowerRealtimeRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Environment realtime data
/// </summary>
public class WriteEnvironmentRealtimeRequest
{
}

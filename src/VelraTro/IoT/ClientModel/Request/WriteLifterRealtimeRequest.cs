namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Lifter realtime data
/// </summary>
public class WriteLifterRealtimeRequest
{
}

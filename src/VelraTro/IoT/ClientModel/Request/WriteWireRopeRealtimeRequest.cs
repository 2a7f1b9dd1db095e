namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Wire-rope realtime data
/// </summary>
public class WriteWireRopeRealtimeRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// AI realtime data
/// </summary>
public class WriteAIRealtimeRequest
{
}

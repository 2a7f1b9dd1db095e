namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Unloading-platform realtime data
/// </summary>
public class WriteUnloadRealtimeRequest
{
}

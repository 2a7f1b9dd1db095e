namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Tower-crane realtime data
/// </summary>
public class WriteTowerRealtimeRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Single screw-nut realtime data
/// </summary>
public class WriteScrewNutItemRealtimeRequest
{
}

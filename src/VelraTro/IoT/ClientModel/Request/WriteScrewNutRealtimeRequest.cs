namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Screw-nut device realtime data
/// </summary>
public class WriteScrewNutRealtimeRequest
{
}

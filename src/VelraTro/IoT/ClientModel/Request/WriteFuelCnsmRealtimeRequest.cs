namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Fuel-consumption realtime data
/// </summary>
public class WriteFuelCnsmRealtimeRequest
{
}

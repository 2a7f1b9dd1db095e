namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Hard-hat realtime data
/// </summary>
public class WriteHardHatRealtimeRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Lifter alarm
/// </summary>
public class WriteLifterAlarmLogRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Environment alarm
/// </summary>
public class WriteEnvironmentAlarmLogRequest
{
}

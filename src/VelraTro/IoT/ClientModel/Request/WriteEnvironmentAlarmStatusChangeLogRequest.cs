namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Environment alarm status change
/// </summary>
public class WriteEnvironmentAlarmStatusChangeLogRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Power-box alarm status change
/// </summary>
public class WritePowerAlarmStatusChangeLogRequest
{
}

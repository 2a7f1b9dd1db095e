namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Power-box alarm
/// </summary>
public class WritePowerAlarmLogRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Tower-crane alarm
/// </summary>
public class WriteTowerAlarmLogRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Tower-crane alarm status change
/// </summary>
public class WriteTowerAlarmStatusChangeLogRequest
{
}

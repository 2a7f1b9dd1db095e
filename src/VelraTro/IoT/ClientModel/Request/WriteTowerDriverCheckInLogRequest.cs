namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Tower-crane driver check-in
/// </summary>
public class WriteTowerDriverCheckInLogRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Lifter driver check-in
/// </summary>
public class WriteLifterDriverCheckInLogRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Lifter work cycle
/// </summary>
public class WriteLifterWorkLogRequest
{
}

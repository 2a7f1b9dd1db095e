namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Tower-crane work cycle
/// </summary>
public class WriteTowerWorkLogRequest
{
}

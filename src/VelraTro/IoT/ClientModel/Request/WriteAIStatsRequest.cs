namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// AI statistics
/// </summary>
public class WriteAIStatsRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Voice message sent to a hard hat
/// </summary>
public class SendHardHatVoiceRequest
{
}

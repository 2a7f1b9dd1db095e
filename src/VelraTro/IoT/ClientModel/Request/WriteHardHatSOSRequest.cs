namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Hard-hat SOS call
/// </summary>
public class WriteHardHatSOSRequest
{
}

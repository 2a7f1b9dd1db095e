namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// High-formwork settings
/// </summary>
public class SetHighFormworkRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// High-formwork type
/// </summary>
public class SetHighFormworkTypeRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Truck shipping entry or exit printed
/// </summary>
public class ChangeTruckShippingPrintedRequest
{
}

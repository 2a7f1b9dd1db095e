namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Truck shipping record
/// </summary>
public class TruckShippingRequest
{
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Truck shipping status change
/// </summary>
public class ChangeTruckShippingStatusRequest
{
}

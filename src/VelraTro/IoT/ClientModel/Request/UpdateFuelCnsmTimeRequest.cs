namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Fuel-consumption device status
/// </summary>
public class UpdateFuelCnsmTimeRequest
{
}

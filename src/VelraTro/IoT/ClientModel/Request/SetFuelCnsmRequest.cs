namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Fuel-consumption device set-up
/// </summary>
public class SetFuelCnsmRequest : DeviceInfo
{
    public CollectMethod CollectMethod { get; set; }

    public string ProviderName { get; set; }
}

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Hard-hat update rate
/// </summary>
public class SetHardHatUpdateRateRequest
{
    /// <summary>
    /// Seconds
    /// </summary>
    public int UpdateRate { get; set; }
}

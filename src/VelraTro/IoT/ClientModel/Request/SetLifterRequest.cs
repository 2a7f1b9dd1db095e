using System.Collections.Generic;

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Lifter set-up; each basket's parts inherit the lifter's maker fields.
/// </summary>
public class SetLifterRequest : DeviceInfo
{
    public List<LifterBasket> Baskets { get; set; }
}

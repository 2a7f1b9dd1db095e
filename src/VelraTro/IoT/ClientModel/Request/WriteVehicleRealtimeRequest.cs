/*
 * Gate passage by license; head and body picture fields become saved paths, and an unset one stays
 * null.
 */
using System;

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Vehicle-gate passage
/// </summary>
public class WriteVehicleRealtimeRequest : BaseRequest
{
    public string License { get; set; }

    public DateTime Time { get; set; }

    public string VehicleHead { get; set; }

    public string VehicleBody { get; set; }
}

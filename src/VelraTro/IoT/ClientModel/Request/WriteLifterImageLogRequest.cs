/*
 * Lifter snapshot whose ImageUrl the subscriber replaces with its saved path.
 */
using System;

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Lifter snapshot
/// </summary>
public class WriteLifterImageLogRequest : BaseRequest
{
    public DateTime Time { get; set; }

    public string ImageUrl { get; set; }
}

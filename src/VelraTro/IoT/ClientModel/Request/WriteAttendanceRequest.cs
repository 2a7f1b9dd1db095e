/*
 * Attendance record whose DataPath, a data URI or address, the subscriber replaces with its saved
 * picture path.
 */
using System;

namespace VelraTro.IoT.ClientModel.Request;

/// <summary>
/// Attendance realtime data
/// </summary>
public class WriteAttendanceRequest : BaseRequest
{
    public string IDNum { get; set; }

    public DateTime AttendTime { get; set; }

    public string DataPath { get; set; }

    public int DataType { get; set; }
}

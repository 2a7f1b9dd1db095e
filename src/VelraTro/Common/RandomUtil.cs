using System;

namespace VelraTro.Common;

/// <summary>
/// Random values.
/// </summary>
public static class RandomUtil
{
    /// <summary>
    /// A unique id, e.g. for a file name.
    /// </summary>
    public static string GenerateOrderId()
    {
        return DateTime.Now.ToString("yyyyMMddHHmmssfff") + Guid.NewGuid().ToString("N");
    }
}

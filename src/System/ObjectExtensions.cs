using System.Collections;

namespace System;

/// <summary>
/// object 扩展
/// </summary>
public static class ObjectExtensions
{
    /// <summary>
    /// False for null, a blank string and an empty collection.
    /// </summary>
    public static bool HasVal(this object value)
    {
        return value switch
        {
            null => false,
            string text => !string.IsNullOrWhiteSpace(text),
            ICollection collection => collection.Count > 0,
            _ => true
        };
    }
}

using System;

namespace VelraTro;

/// <summary>
/// Thrown when a subscriber could not handle its message, so that CAP retries it.
/// </summary>
public class FailException : Exception
{
    public FailException(string message) : base(message)
    {
    }
}

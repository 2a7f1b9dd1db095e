using System;

namespace VelraTro;

/// <summary>
/// Marks a handler that runs in a transaction.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class UseTransactionAttribute : Attribute
{
}

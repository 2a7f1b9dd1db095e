namespace VelraTro.Model;

/// <summary>
/// Marks a service for registration.
/// </summary>
public interface IDependency
{
}

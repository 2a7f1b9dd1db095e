namespace VelraTro.Services;

/// <summary>
/// Marks a CAP subscriber service.
/// </summary>
public interface IBaseSubscriberService
{
}

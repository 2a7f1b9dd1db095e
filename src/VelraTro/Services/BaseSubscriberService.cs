using System;

namespace VelraTro.Services;

/// <summary>
/// Base of the subscriber services: holds the app's services for the handlers.
/// </summary>
public abstract class BaseSubscriberService : IBaseSubscriberService
{
    protected BaseSubscriberService(IServiceProvider provider)
    {
        ServiceProvider = provider;
    }

    protected IServiceProvider ServiceProvider { get; }
}

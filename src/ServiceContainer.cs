using System;
using System.Collections.Generic;

/// <summary>
/// Holds the client's services by type. AllServices lists them in binding order, which is the
/// order the client falls back to for services its order lists do not name.
/// </summary>
public class ServiceContainer : IServiceLocator
{
    private Dictionary<Type, object> services = new Dictionary<Type, object>();
    private List<object> allServices = new List<object>();

    /// <summary>
    /// One object bound under two types is listed once, at its first binding.
    /// </summary>
    public void BindService<T>(T service)
    {
        services[typeof(T)] = service;
        if (!allServices.Contains(service))
        {
            allServices.Add(service);
        }
    }

    /// <summary>
    /// Null when nothing is bound to the type.
    /// </summary>
    public object GetService(Type type)
    {
        object service;
        services.TryGetValue(type, out service);
        return service;
    }

    public IEnumerable<object> AllServices
    {
        get { return allServices; }
    }
}

/*
 * The registry that ApplicationManager.Initialize creates: services are kept by type and by name,
 * and every Add returns the service it was given.
 */
using System;
using System.Collections.Generic;

public class ServiceLocator : IServiceLocator
{
    /// <summary>
    /// The two maps are independent, so one service can appear under a type, under a name, or both.
    /// </summary>
    protected Dictionary<Type, IService> _servicesByType = new Dictionary<Type, IService>();
    protected Dictionary<string, IService> _servicesByName = new Dictionary<string, IService>();

    /// <summary>
    /// The key is T, not the service's runtime type. Adding again under the same key replaces the
    /// earlier entry.
    /// </summary>
    public IService Add<T>(IService service) where T : IService
    {
        _servicesByType[typeof(T)] = service;
        return service;
    }

    public IService Add(string name, IService service)
    {
        _servicesByName[name] = service;
        return service;
    }

    public IService Add<T>(string name, IService service) where T : IService
    {
        Add<T>(service);
        return Add(name, service);
    }

    public IService Get<T>() where T : IService
    {
        return Get(typeof(T));
    }

    public IService Get(Type type)
    {
        IService service = null;
        // A null type or an unknown type gives null rather than an exception.
        if (type != null) _servicesByType.TryGetValue(type, out service);
        return service;
    }

    public IService Get(string name)
    {
        IService service = null;
        // An unknown name gives null, but a null name makes TryGetValue throw
        // ArgumentNullException.
        _servicesByName.TryGetValue(name, out service);
        return service;
    }

    public void Remove(string name)
    {
        _servicesByName.Remove(name);
    }

    public void Remove(IService service)
    {
        // The keys are copied first, because removing entries while enumerating the dictionary
        // would break the enumeration. Every type and every name mapped to this same instance is
        // removed.
        foreach (Type type in new List<Type>(_servicesByType.Keys))
            if (_servicesByType[type] == service) _servicesByType.Remove(type);
        foreach (string name in new List<string>(_servicesByName.Keys))
            if (_servicesByName[name] == service) _servicesByName.Remove(name);
    }

    public void Clear()
    {
        _servicesByType.Clear();
        _servicesByName.Clear();
    }
}

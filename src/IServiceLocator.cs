/*
 * Contract for a registry of services, stored and fetched by generic type, by Type object or by
 * name, and removable by name, by instance or all at once. Every Get overload returns the base
 * IService, so callers cast the result to the interface they asked for.
 */
using UnityEngine;
using System;

/// <summary>
///	Locator of services. This Interface stock services, maintain it and demand it.
///	This interface is used by the {ApplicationManager} (A static class dedicate for it)
/// </summary>
public interface IServiceLocator
{
    /// <summary>
    /// Add the specified service.
    /// </summary>
    /// <typeparam name="T">The specified type parameter.</typeparam>
    /// <param name="service">Service.</param>
    IService Add<T>(IService service) where T : IService;

    /// <summary>
    /// Get the specified service
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    IService Get<T>() where T : IService;

    /// <summary>
    /// Get the specified service by given a type
    /// </summary>
    /// <param name="type">Type.</param>
    IService Get(Type type);

    /// <summary>
    /// Add the specified service.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="service">Service.</param>
    IService Add(string name, IService service);

    /// <summary>
    /// Get the specified service by it's name.
    /// </summary>
    /// <param name="name">Name.</param>
    IService Get(string name);

    /// <summary>
    /// Add the specified service by it's name.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="service">Service.</param>
    IService Add<T>(string name, IService service) where T : IService;

    /// <summary>
    /// Remove the service.
    /// </summary>
    /// <param name="name">Name.</param>
    void Remove(string name);
    /// <summary>
    /// Removes a registered service given the instance itself rather than its name.
    /// </summary>
    void Remove(IService service);

    /// <summary>
    /// Clear alls the services.
    /// </summary>
    void Clear();
}

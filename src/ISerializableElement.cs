/*
 * Contract for objects that write themselves to a string and restore themselves from one.
 */
using UnityEngine;

public interface ISerializableElement
{
    /// <summary>
    /// Return the xml string of this instance
    /// </summary>
    /// <returns></returns>
    string Serialize();

    /// <summary>
    /// UnSerialize this instance by a given string
    /// </summary>
    void UnSerialize(string str);
}

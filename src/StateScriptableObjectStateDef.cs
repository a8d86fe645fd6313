/*
 * XML definition of one state, adding an ID, an optional Template type name and an optional
 * Extends base ID to ScriptableDef. StateScriptableObjectDef.InheritState sets Extended once the
 * inheritance is resolved.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlType("State")]
public class StateScriptableObjectStateDef : XMLScript.ScriptableDef
{
    public bool Extended;

    public StateScriptableObjectStateDef()
    {
        Debug.Log("Creo un StateScriptableObjectStateDef");
    }

    [XmlAttribute("ID")]
    public string ID { get; set; }

    [XmlAttribute("Template")]
    public string Template { get; set; }

    [XmlAttribute("Extends")]
    public string Extends { get; set; }
}

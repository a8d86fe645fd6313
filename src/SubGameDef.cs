/*
 * Root XML type for a sub-game; it is a StateScriptableObjectDef with nothing added.
 */
using System.Xml.Serialization;

[XmlRoot("SubGame")]
public class SubGameDef : StateScriptableObjectDef
{
}

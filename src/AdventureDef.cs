/*
 * Holds an adventure definition read from XML: inventory settings plus a tree of scriptable
 * elements, each with an ID, a type name and a definition file. Initialize walks the tree
 * depth-first and puts every element into ByID, so later lookups by ID need no tree search.
 * Instantiate runs that indexing and then builds the runtime AdventureLogic from this definition.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("Adventure")]
public class AdventureDef
{
    public List<AdventureElementDef> AdventureScriptableElements;

    [XmlAttribute("EnableInventory")]
    public string EnableInventory = "false";

    [XmlAttribute("InventoryItemsTexturePath")]
    public string InventoryItemsTexturePath = string.Empty;

    [XmlIgnore]
    public Dictionary<string, AdventureElementDef> ByID = new Dictionary<string, AdventureElementDef>();

    public void Initialize()
    {
        foreach (AdventureElementDef element in AdventureScriptableElements)
            element.AddToByID(this);
    }

    public AdventureLogic Instantiate()
    {
        Initialize();
        return new AdventureLogic(this);
    }
}

[XmlType("AdventureScriptableElement")]
public class AdventureElementDef
{
    [XmlAttribute("ID")]
    public string ID;

    [XmlAttribute("Type")]
    public string Type;

    [XmlAttribute("File")]
    public string DefinitionFileString;

    [XmlAttribute("ActiveOnParentState")]
    public string ActiveOnParentStateString = string.Empty;

    [XmlElement("AdventureScriptableElement")]
    public List<AdventureElementDef> Elements { get; set; }

    public void AddToByID(AdventureDef adventureDef)
    {
        adventureDef.ByID[ID] = this;
        foreach (AdventureElementDef element in Elements)
            element.AddToByID(adventureDef);
    }
}

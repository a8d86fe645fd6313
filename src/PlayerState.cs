/*
 * Saves and restores game progress as one XML string in PlayerPrefs under "STATES". Serialize
 * collects active timelines, timeline state, inventory, element states, station rotation, the
 * current state class and player speed into flat string fields, and Save writes the result as XML.
 * Load reads the XML back, and Unserialize pushes each field into the live game singletons in a
 * fixed order, ending with a state change and a speed restore.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using UnityEngine;

[XmlRoot("PlayerState")]
public class PlayerState {
    [XmlAttribute("ActiveTimeLines")]
    public string ActiveTimeLines;

    [XmlAttribute("CurrentTimeLineState")]
    public string CurrentTimeLineState;

    [XmlAttribute("CurrentInventoryState")]
    public string CurrentInventoryState;

    [XmlAttribute("CurrentAdventureElementsState")]
    public string CurrentAdventureElementsState;

    [XmlAttribute("PlayerSpeed")]
    public float PlayerSpeed;

    [XmlAttribute("StationRotation")]
    public string LastStationRotation = "0,0,0";

    [XmlAttribute("StateClassName")]
    public string StateClassName="State_Space";

	public static void Save(){
		PlayerState ps= PlayerState.Serialize();
		
		TextWriter textWriter = new StringWriter();
        XmlSerializer serializer = new XmlSerializer(typeof(PlayerState));
        serializer.Serialize(textWriter, ps);
		Debug.LogWarning(textWriter.ToString());
        PlayerPrefs.SetString("STATES", textWriter.ToString());
	}
	public static void Load(){
		// An unset key returns an empty string, and deserializing an empty string throws.
		string str= PlayerPrefs.GetString("STATES");
		Debug.LogWarning(str);
		TextReader textReader = new StringReader(str);
        XmlSerializer deserializer = new XmlSerializer(typeof(PlayerState));
        PlayerState ps=deserializer.Deserialize(textReader) as PlayerState;
        Unserialize(ps);
	}

    public static PlayerState Serialize() {
        PlayerState toRet=new PlayerState();
        string TimeLineActiveSums=string.Empty;
                
        // Only timelines flagged true are kept, joined by commas: active A and C give "A,C".
        foreach (string tlid in TimeOdissey.Self.timeLineTree.TimeLinesActive.Keys){
            if(TimeOdissey.Self.timeLineTree.TimeLinesActive[tlid]==false){continue;}
            TimeLineActiveSums+=tlid+",";
        }
        toRet.ActiveTimeLines= TimeLineActiveSums.TrimEnd(',');
        toRet.CurrentTimeLineState=State_SpaceToTime.currentStateID;

        
        
        toRet.CurrentInventoryState=AdventureLogic.Self.LogicInventory.Serialize();

        string elementStatesSum=string.Empty;
        // Each element is stored as "id:state", and the pairs are joined by commas.
        foreach (string guidID in AdventureLogic.Self.ActiveScriptableElements.Keys){
            string currentState=AdventureLogic.Self.GetStateIDOfElement(guidID );
            elementStatesSum+=guidID+":"+currentState +",";
        }
        toRet.CurrentAdventureElementsState=elementStatesSum.TrimEnd(',');
        Vector3 euler=State_Space.LAST_STARBASE_ROTATION.eulerAngles;
        toRet.LastStationRotation=string.Empty+euler.z;

        // Only the short type name is stored; Unserialize resolves it with Type.GetType.
        toRet.StateClassName=TimeOdissey.Self.StateManager.Current.GetType().Name;

        toRet.PlayerSpeed =TimeOdisseyState._speed;

        return toRet;

    }
    public  static void Unserialize(PlayerState  pstate) {

        string[] timeLineStates = pstate.ActiveTimeLines.Split(',');
        foreach (string tlid in timeLineStates){
            // Empty entries, such as the one an empty string splits into, are skipped.
            if (tlid==string.Empty){
                continue;
            }
            TimeOdissey.Self.ActivateTimeLine(tlid);
        }

        State_SpaceToTime.SetCurrentsByStateID(pstate.CurrentTimeLineState );

        AdventureLogic.Self.LogicInventory.Unserialize(pstate.CurrentInventoryState);

        string[] adventureElements = pstate.CurrentAdventureElementsState.Split(',');
        foreach (string pair in adventureElements) {
            if (pair == string.Empty) {
                continue;
            }
            // Every non-empty pair needs a ':'; a pair without one throws on index 1.
            string guid=pair.Split(':')[0];
            string currentState= pair.Split(':')[1];
            
            AdventureLogic.Self.ChangeStateOfElement(guid, currentState);
        }

        State_Space.LAST_STARBASE_ROTATION = Quaternion.Euler(0, 180, float.Parse(pstate.LastStationRotation));
        // The rebuilt rotation is also applied directly to the object named "p1".
        GameObject.Find("p1").transform.localRotation = State_Space.LAST_STARBASE_ROTATION;

        // The saved state class is entered only after timelines, inventory and elements are
        // restored.
        TimeOdissey.Self.StateManager.Change( Type.GetType(pstate.StateClassName));
        TimeOdisseyState._speed = pstate.PlayerSpeed;
        AnimatePlayer.Speed = TimeOdisseyState._speed;
    }

    /// <summary>
    /// Applies a fixed sample state without reading PlayerPrefs; fields not set here keep their
    /// initializer values.
    /// </summary>
    public static void Test() {
        Unserialize(new PlayerState() {
            ActiveTimeLines = "A,B,C",
            CurrentTimeLineState = "B5",
            CurrentInventoryState = "SCENEITEM_tesserino,SCENEITEM_gossip,SCENEITEM_cesoie,SCENEITEM_rametto,SCENEITEM_cioccolato",
            CurrentAdventureElementsState = "SCENEITEM_tesserino:InInventory,SCENEITEM_cesoie:InInventory,SCENEITEM_rametto:InInventory,SCENEITEM_cacca:pickable,SCENEITEM_cioccolato:InInventory"
        });
    }
}

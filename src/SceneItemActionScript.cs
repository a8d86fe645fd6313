/*
 * Accessible action entry for a selected item. When confirmed, it writes an event made of the item
 * ID and the action string, then tells its SceneItemSelectedScript which action was chosen.
 */
using UnityEngine;


public class SceneItemActionScript : AcessibleItemScript {
    
    public string ActionString;
    public string ItemID;
    public SceneItemSelectedScript SelectedScript;

    public void Start() {
        base.Start();
    }

    // Update is called once per frame
    public void Update() {
        base.Update();
    }

    public override void OnAccessibilityKeyOk() {
        base.OnAccessibilityKeyOk();
        Debug.Log("ADD EVENT -" + ItemID + "-" + ActionString);
        _eventManager.WriteEvent(ItemID, ActionString);
        SelectedScript.ActionSelected(ActionString);
    }
}

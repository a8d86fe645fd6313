/*
 * Runtime logic for one scene element. It binds lazily to the scene object whose name equals its
 * definition ID and attaches SceneItemScript once that object is found. Each update recomputes
 * Active from the element's ActiveOnParentStateString against the current timeline state ID. It
 * also holds an action list parsed from a '/'-separated string, and a one-pair serialized form of
 * its state.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// Singolo elemento che prendiamo in considerazione nelle room
/// </summary>
public class SceneItem: SubGameElement {
    // ============== PROPRIETIES

    public GameObject gameObject;

    /// <summary>
    /// True se Attualmente deve essere considerato, False se deve essere considerato
    /// solo perchè è attivo il suo logic, ma il suo GMO è disattivato
    /// </summary>
    public bool Active;

    /// <summary>
    /// Action names; SetActions always replaces the whole list rather than appending.
    /// </summary>
    protected List<string> _actions = new List<string>();

    public SceneItem(string file) : base(file) {

    }
    public override void Initialize() {
        base.Initialize();
        SyncWithSceneItemGameObject();
    }
    public override void Update() {
        base.Update();
        SyncWithSceneItemGameObject();
        if (AdventureLogic.Self == null) {
            Debug.Log("AdventureLogic.Self==null"); return;
        }

        // Active when the list is "*" or when the comma-separated list holds the current state ID
        // exactly, e.g. "A1,A10" with current "A10".
        if (AdventureLogic.Self.Def.ByID[this.Def.ID].ActiveOnParentStateString == "*" ||
            Array.IndexOf(AdventureLogic.Self.Def.ByID[this.Def.ID].ActiveOnParentStateString.Split(','), State_SpaceToTime.currentStateID) >= 0
            ) {
            Active = true;
        } else {
            Active = false;
        }
    }

    protected void SyncWithSceneItemGameObject() {
        // Once bound, the object is kept, so the script is attached only once.
        if (gameObject != null) {
            return;
        }
        gameObject = GameObject.Find(Def.ID);
        if (gameObject != null) {
            gameObject.AddComponent<SceneItemScript>();
        }
    }

    public GameObject GetMyGameObject() {
        return GameObject.Find(Def.ID);
    }

    public void SetActions(string paramsString) {
        // An empty string or "NULL" clears the actions; otherwise "A/B" becomes [A, B].
        if (paramsString == string.Empty || paramsString == "NULL") {
            _actions = new List<string>();
            return;
        }
        string[] actions = paramsString.Split('/');
        _actions = new List<string>();
        foreach (string s in actions) {
            _actions.Add(s);
        }

        Debug.Log(paramsString);
    }

    public List<string> GetActions() {
        return _actions;
    }

    /// <summary>
    /// The form is ID:stateID; Unserialize takes only the state part.
    /// </summary>
    public string Serialize() {
        return Def.ID + ":" + Logic.CurrentStateID;
    }

    public void Unserialize(string str) {
        AdventureLogic.Self.ChangeStateOfElement(Def.ID, str);
    }
}

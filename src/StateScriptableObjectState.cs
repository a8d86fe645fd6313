/*
 * One runtime state. Initialize creates its definition's script, if there is one, bound to this
 * state; Destroy destroys that script before the base teardown; its string form is the state ID.
 */
using XMLScript;
using UnityEngine;

public class StateScriptableObjectState : State, IScriptable
{
    public StateScriptableObjectStateDef Def;
    public Script ScriptInstance;
    public StateScriptableObjectLogic Parent;

    public override void Initialize()
    {
        base.Initialize();
        if (Def.Script != null)
            ScriptInstance = Def.Script.Instantiate(this);
    }

    public override void Destroy()
    {
        Debug.Log("Distruggo lo stato attuale dell'oggetto e relativo script");
        if (ScriptInstance != null)
            ScriptInstance.Destroy();
        base.Destroy();
    }

    public override string ToString()
    {
        return Def.ID;
    }
}

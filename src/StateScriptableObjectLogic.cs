/*
 * Runs one state machine built from a StateScriptableObjectDef. Each state change destroys the
 * current state, makes a new state object from the target definition and writes a START event for
 * it. Initialize needs Def to be set; it starts in FirstState, or in the definition's FirstState
 * when no FirstState was set.
 */
using System;
using UnityEngine;

public class StateScriptableObjectLogic : Stateable
{
    public StateScriptableObjectDef Def;
    public string FirstState;
    public object Parent;
    public string CurrentStateID;

    public VariableManager Variables = new VariableManager(); 

    /// <summary>
    /// Shared by all instances and used only in the log line, counting Initialize calls.
    /// </summary>
    protected static int COUNT = 0;

    public void Initialize()
    {
        Debug.Log("N ELEMENTS=" + (COUNT));
        COUNT++;

        base.Initialize();

        if (FirstState == null)
            FirstState = Def.FirstState;

        ChangeState(FirstState);
    }

    public void CreateStateFromDef(StateScriptableObjectStateDef stateDef)
    {
        Type StateType = typeof(StateScriptableObjectState);

        if (!string.IsNullOrEmpty(stateDef.Template))
        {
            // Template names the type to create in place of the default
            // StateScriptableObjectState.
            StateType = System.Type.GetType(stateDef.Template);
        }

        StateScriptableObjectState state = Activator.CreateInstance(StateType) as StateScriptableObjectState;
        state.Def = stateDef;
        state.Parent = this;
        Debug.Log("CREO NUOVO STATO " + stateDef.ID);
        StateManager.Change(state);
    }

    public void ChangeState(object id)
    {
        if (StateManager.Current != null)
            StateManager.Current.Destroy();

        // Turning id into a string lets callers pass any object; an ID that is not in Def.ByID
        // throws.
        string SID = string.Empty + id;
        CurrentStateID = SID;
        StateScriptableObjectStateDef state = Def.ByID[SID];
        CreateStateFromDef(state);

        Debug.Log("FIRE START");
        IEventManager eventManager = ApplicationManager.Services.Get<IEventManager>() as IEventManager;
        eventManager.WriteEvent(StateManager.Current, "START");
    }

    public void Destroy()
    {
        StateManager.Destroy();
    }
    
    public void Update()
    {
        StateManager.Update();
    }
}

/*
 * Runs an adventure as a process and a registered service, owning its definition, the running
 * scriptable elements keyed by ID and, when enabled, the inventory logic and view. StartElement
 * creates an element's process by reflection from its type name and file, runs it, then starts its
 * children; ChangeElement stops everything and starts a new element tree. Each Update ticks the
 * inventory view and the state logic of every active element, and state changes and queries go
 * through that element's StateScriptableObjectLogic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XMLScript;

public class AdventureLogic : Process, IService
{
    public static AdventureLogic Self;
    public static string ProcessName = "Adventure";

    public AdventureDef Def;
    public Dictionary<string, IScriptabeLogicContainer> ActiveScriptableElements = new Dictionary<string, IScriptabeLogicContainer>();
    /// <summary>
    /// Maps element ID to the ID of the state it was in when SaveStateOfElements last ran;
    /// RestoreSavedState hands that ID back as the first state.
    /// </summary>
    protected Dictionary<string, string> SavedStateByElements = new Dictionary<string, string>();

    public SubGameInventory LogicInventory;
    public ViewSubGameInventory ViewInventory;

    public VariableManager Variables = new VariableManager();

    public AdventureLogic(AdventureDef def)
    {
        Self = this;
        ApplicationManager.Services.Add(ProcessName, this);
        Def = def;

        // ToLower makes the test case-insensitive, so "True" or "TRUE" also enables the inventory.
        if (Def.EnableInventory.ToLower() == "true")
        {
            LogicInventory = new SubGameInventory();
            LogicInventory.Adventure = this; 
            ViewInventory = new ViewSubGameInventory();
            ViewInventory.Logic = LogicInventory;
        }
    }

    public void StartElement(string ID)
    {
        if (!Def.ByID.ContainsKey(ID))
        {
            Debug.LogError("Element " + ID + " not found!");

            return;
        }

        AdventureElementDef element = Def.ByID[ID];

        Type T = System.Type.GetType(element.Type);

        Debug.Log("***" + ID + "   " + T);
        // The type named in the definition needs a constructor that takes the definition file
        // string, as SubGame and SubGameElement have.
        IProcess el = Activator.CreateInstance(T, new object[] { element.DefinitionFileString }) as IProcess;
        ActiveScriptableElements[element.ID] = (IScriptabeLogicContainer) el;
        // Only for SubGameElement is the loaded state definition's ID overwritten with the
        // adventure element's ID.
        if (el is SubGameElement)
            ((SubGameElement)el).Def.ID = element.ID;
        el.Initialize();
        ApplicationManager.Run(el);
    
        // Children start only after their parent is initialized and running, depth-first and in
        // list order.
        foreach (AdventureElementDef child in element.Elements)
            StartElement(child.ID);
    }

    protected void RestoreSavedState(string ID, IScriptabeLogicContainer newLogicContainer)
    {
        StateScriptableObjectLogic logic = newLogicContainer.GetScriptableLogic();

        if (SavedStateByElements.ContainsKey(ID))
            logic.FirstState = SavedStateByElements[ID];
    }

    public void SaveStateOfElements()
    {
        foreach (string ID in ActiveScriptableElements.Keys)
        {
            try
            {
                IScriptabeLogicContainer viewContainer = ActiveScriptableElements[ID];

                // The cast needs a StateScriptableObjectState; an element with no current state or
                // another state type throws, and the empty catch skips it and keeps any earlier
                // saved entry.
                StateScriptableObjectState state = (StateScriptableObjectState) viewContainer.GetScriptableLogic().StateManager.Current;

                SavedStateByElements[ID] = state.Def.ID;
            }
            catch (Exception)
            {
            }
        }
    }

    public override void Update()
    {
        base.Update();

        if (ViewInventory != null)
            ViewInventory.Update();

        foreach (string ID in ActiveScriptableElements.Keys)
        {
            IScriptabeLogicContainer viewContainer = ActiveScriptableElements[ID];
            viewContainer.GetScriptableLogic().Update();
        }
    }

    public void Clear()
    {
        ClearScripts();

        if (ViewInventory != null)
            ViewInventory.Destroy();

        ViewInventory = null;

        ApplicationManager.Services.Remove(ProcessName);
        ApplicationManager.Stop(this);
    }

    protected void ClearScripts()
    {
        // Every running element process is stopped before the dictionary is emptied, and then the
        // script manager clears all its scripts.
        foreach (IProcess el in ActiveScriptableElements.Values)
        {
            ApplicationManager.Stop(el);
        }
        ActiveScriptableElements.Clear();

        IScriptManager scriptManager = ApplicationManager.Services.Get<IScriptManager>() as IScriptManager;    
        scriptManager.ClearAll();
    }

    public void ChangeStateOfElement(string elementID, string StateID)
    {
        // Takes the inventory view off its camera parent before the state change;
        // ViewSubGameInventory.Update attaches it to Camera.main again on the next frame.
        if (ViewInventory != null)
            ViewInventory.gameObject.transform.parent = null;

        try
        {
            ActiveScriptableElements[elementID].GetScriptableLogic().ChangeState(StateID);
        }
        catch (Exception ex)
        {
            Debug.LogError("ERRORE(" + elementID + "|" + StateID + ")  " + ex);
        }
    }

    public IState GetStateOfElement(string elementID)
    {
        try
        {
            return ActiveScriptableElements[elementID].GetScriptableLogic().StateManager.Current;
        }
        catch (Exception ex)
        {
            Debug.LogError("ERRORE  " + ex);
        }

        return null;
    }

    public string GetStateIDOfElement(string elementID)
    {
        try
        {
            return ActiveScriptableElements[elementID].GetScriptableLogic().CurrentStateID;
        }
        catch (Exception ex)
        {
            Debug.LogError("ERRORE  " + ex);
        }

        return null;
    }

    public void ChangeElement(string elementID)
    {
        try
        {
            // Same camera detach as in ChangeStateOfElement; then all running elements and scripts
            // are cleared before the new tree starts, and any exception is logged instead of
            // thrown.
            if (ViewInventory != null)
                ViewInventory.gameObject.transform.parent = null;
            ClearScripts();

            StartElement(elementID);
        }
        catch (Exception ex)
        {
            Debug.Log("ERROR(" + elementID + "): "  + ex);
        }
    }
}

/*
 * A process that wraps a state machine loaded from a file, with no view and no service entry.
 * Initialize indexes the definition before the logic enters its first state; Destroy runs the base
 * teardown first and then destroys the logic's state manager.
 */
using XMLScript;
using UnityEngine;

public class SubGameElement : Process, IScriptabeLogicContainer, IService
{
    public StateScriptableObjectDef Def;
    public SubGameElementLogic Logic;
    public object Parent;

    public SubGameElement(string file)
    {
        IDataLoader loader = ApplicationManager.Services.Get<IDataLoader>() as IDataLoader;
        Def = loader.Load<StateScriptableObjectDef>(file);

        Logic = new SubGameElementLogic(this);
        Logic.Def = Def;
    }

    public override void Initialize()
    {
        Def.Initialize();

        Logic.Initialize();
        base.Initialize();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Destroy()
    {
        base.Destroy();

        Logic.Destroy();
    }

    public StateScriptableObjectLogic GetScriptableLogic()
    {
        return Logic;
    }

    public override string ToString()
    {
        return "scriptable element che inizia con " + Def.FirstState;
    }
}

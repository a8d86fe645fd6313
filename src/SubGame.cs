/*
 * A process that loads a SubGameDef from a file through the data loader, pairs it with a
 * SubGameLogic and a SubGameView, and is registered as the "SG" service while it exists.
 * Initialize indexes the definition before the logic enters its first state, then initializes the
 * view; Destroy tears down the logic and view before removing the service entry.
 */
using UnityEngine;

public class SubGame : Process, IScriptabeLogicContainer, IService
{
    public static string SERVICE_NAME = "SG";
    public string FirstState;

    public SubGameDef Def;
    public SubGameLogic Logic;
    public SubGameView View;
    public object Parent;

    public SubGame(string file)
    {
        ApplicationManager.Services.Add(SERVICE_NAME, this);

        IDataLoader loader = ApplicationManager.Services.Get<IDataLoader>() as IDataLoader;
        Def = loader.Load<SubGameDef>(file);

        Logic = new SubGameLogic(this);
        View = new SubGameView(this);
        Logic.Def = Def;
        View.Logic = Logic;
    }

    public override void Initialize()
    {
        // Has to run before Logic.Initialize, which looks up the first state in Def.ByID.
        Def.Initialize();

        Logic.Initialize();
        View.Initialize(); 
  
        base.Initialize();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Destroy()
    {
        Logic.Destroy();
        View.Destroy();

        base.Destroy();

        ApplicationManager.Services.Remove(SERVICE_NAME);
    }

    public StateScriptableObjectLogic GetScriptableLogic()
    {
        return Logic;
    }
}

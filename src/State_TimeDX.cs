/*
 * Travels forward in time: on top of the State_SpaceToTime behavior, it spawns the TimeParticlesDX
 * prefab on Initialize and destroys it on Destroy. It turns the time map -10 degrees per second,
 * which GetTime reads as one hour later about every 1.5 seconds.
 */
using System;
using UnityEngine;
public class State_TimeDX :  State_SpaceToTime{
    private GameObject clock;
    public State_TimeDX (){}
    public override void Initialize(){
        base.Initialize();
        var fs = ApplicationManager.Services.Get<IGameObjectFactory>() as IGameObjectFactory;
        clock = fs.CreateFromPrefab(UnityEngine.Resources.Load("Templates/TimeParticlesDX"));
        
    }
    public override void Destroy(){
        base.Destroy();
        UnityEngine.Object.Destroy(clock);
    }
    public override void Update(){
        base.Update();
        
        _timeMap.transform.Rotate(0, 0, -10 * Time.deltaTime);
        
        Debug.Log("-->" + GetStateID() + ">" + TimeOdissey.Self.timeLineTree.HasNext(GetStateID()) + "<" + TimeOdissey.Self.timeLineTree.HasPrev(GetStateID()));
    }
}

/*
 * Backward counterpart of State_TimeDX: it spawns TimeParticlesSX and turns the time map +10
 * degrees per second, so GetTime drops one hour about every 1.5 seconds.
 */
using System;
using UnityEngine;
   
public class State_TimeSX :  State_SpaceToTime{
    private GameObject clock;
    public State_TimeSX (){}
    public override void Initialize(){
        base.Initialize();
        var fs = ApplicationManager.Services.Get<IGameObjectFactory>() as IGameObjectFactory;
         clock = fs.CreateFromPrefab(UnityEngine.Resources.Load("Templates/TimeParticlesSX"));
    }
    public override void Destroy(){
        base.Destroy();
        UnityEngine.Object.Destroy(clock);
    }
    public override void Update(){
        base.Update();
        _timeMap.transform.Rotate(0, 0, 10 * Time.deltaTime);
        Debug.Log("-->" + GetStateID());
    }
}

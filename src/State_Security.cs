/*
 * Runs the "security" scene with the cesso scene's speed handling: speed held to ±105, reset to -1
 * below x = -23 and to 1 above x = 23, then limited to ±100. It differs in the player start, the
 * camera base point and the order of the edge checks.
 */
using System;
using UnityEngine;
   
public class State_Security :  State_Space{
    protected int side=0;
    protected GameObject _gameObject;

    protected Quaternion _lastSide1r;
    protected Vector3 _lastSide1p;

    public State_Security (){}
    public override void Initialize()
    {
        base.Initialize();
        RenderSettings.fogDensity = 0.008f;
        _gameObject = GameObject.Find("security");
        CommonUtils.RecursiveGameObjectActivate(_gameObject,true);
        CommonUtils.RecursiveGameObjectActivate(TimeOdisseyState._starBase, false);
        TimeOdisseyState._starBase.transform.rotation = Quaternion.Euler(0, 180, 0);
        _player.transform.localPosition = new Vector3(0f, -33.53207f, -640.3202f);
    }
    protected override void RotateStation(){
        if(Input.GetKey(KeyCode.LeftArrow)){
            // Both keys held in one frame apply both steps; from 0 they leave -0.0075, because the
            // Right step is computed from the already lowered -0.15.
            TimeOdisseyState._speed -= Mathf.Abs((TimeOdisseyState._speed - 3f) / 20);
        }
        if(Input.GetKey(KeyCode.RightArrow)){
            TimeOdisseyState._speed += Mathf.Abs((TimeOdisseyState._speed + 3f) / 20);
        }
        TimeOdisseyState._speed = Mathf.Clamp(TimeOdisseyState._speed, -105, 105);
        if (_gameObject.transform.localPosition.x < -23)
        {
            TimeOdisseyState._speed = -1f;
        }
        if (_gameObject.transform.localPosition.x > 23)
        {
            TimeOdisseyState._speed = 1f;
        }
        // The edge resets give ±1, so this second clamp only trims the range from ±105 to ±100.
        TimeOdisseyState._speed = Mathf.Clamp(TimeOdisseyState._speed, -100, 100);
        float dripping_strenght= Mathf.Sqrt(Mathf.Abs(TimeOdisseyState._speed));
        float time2 = Time.time * (dripping_strenght/1.4f);
        float multiplier2 = 35; // start earthquaking only few seconds before station start
        
        Camera.main.transform.rotation = Quaternion.Euler(0 + (dripping_strenght > multiplier2 ? Mathf.Sin(time2 / 1f) * 1 : 0), 0 + TimeOdisseyState._speed / 19f,
            0 + TimeOdisseyState._speed / 20f + (dripping_strenght > multiplier2 ? Mathf.Sin(time2/ 2f) * 3 : 0));
        // At speed 100 the camera moves -3.33 in x, -1 in y and +8.47 in z from its base point (0,
        // -20.53, -711.64).
        Camera.main.transform.position = new Vector3(0 + -TimeOdisseyState._speed / 30 + (dripping_strenght > multiplier2 ? Mathf.Sin(time2 * 2) * 0.4f : 0),
            -20.52966f-Mathf.Abs(TimeOdisseyState._speed / 100) + (dripping_strenght > multiplier2 ? Mathf.Sin(time2/ 2) * 0.3f : 0), 
            -711.6364f+Mathf.Abs(TimeOdisseyState._speed / 11.8f) + (dripping_strenght > multiplier2 ? Mathf.Sin(time2) * 0.3f : 0)
            );
        // The orbit comes after the edge checks, so they test the position left by the previous
        // call.
        _gameObject.transform.RotateAround(new Vector3(-3.381531f,557.5073f,69.08054f), Vector3.forward, -TimeOdisseyState._speed * Time.deltaTime / 5);
        float acceleration=30f;
        if(!Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.RightArrow)){
            acceleration = 20f;
        }
        TimeOdisseyState._speed = Mathf.Clamp(TimeOdisseyState._speed, -1500, 1500);
        // Decay never reaches zero exactly: 1 with no key becomes 0.95, then 0.9025.
        TimeOdisseyState._speed+=(0 - TimeOdisseyState._speed) / acceleration;
        AnimatePlayer.Speed = TimeOdisseyState._speed;
        SoundManager.Speed = TimeOdisseyState._speed;
        ArrowDownScript.Speed = TimeOdisseyState._speed;
    }
    public override void ChangeStateTo(Type type){
        base.ChangeStateTo(type);
    }
}

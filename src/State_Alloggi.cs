/*
 * Room state for the quarters. It replaces the space station with the room model at start, and it
 * spins the room instead of the station. Input, damping and the speed broadcast work as in
 * State_Space, but speed is capped at ±705 before damping. As a result, the ±1400 band that
 * State_Space.Update uses for the time effect is never reached, and this state starts no time jump
 * of its own.
 */
using System;

using UnityEngine;

public class State_Alloggi : State_Space {
    #region Vars definition
    protected int side;
    protected GameObject _gameObject;
    protected Quaternion _lastSide1r;
    protected Vector3 _lastSide1p;
    #endregion 

    #region Constructors & initializers
    public override void Initialize() {
        base.Initialize();
        RenderSettings.fogDensity = 0.008f;
        
        // These lines run after base.Initialize, which hid every room and showed the station, so
        // they override that for this room only.
        _gameObject = GameObject.Find( "alloggi" );
        
        CommonUtils.RecursiveGameObjectActivate( _gameObject , true );
        CommonUtils.RecursiveGameObjectActivate( _starBase , false );

        _starBase.transform.rotation = Quaternion.Euler( 0f , 180.0f , 0f );
        _player.transform.localPosition = new Vector3(-1.801327f, 37.52705f, -1472f);
    }

    protected override void RotateStation() {
        if ( Input.GetKey( KeyCode.LeftArrow ) ) {
            _speed -= Mathf.Abs( ( _speed - 3 ) / 20 );
        }
        if ( Input.GetKey( KeyCode.RightArrow ) ) {
            _speed += Mathf.Abs( ( _speed + 3 ) / 20 );
        }
        // Holding a key peaks near 705 × 29/30 ≈ 681.5 after damping, and √705 ≈ 26.6 stays under
        // the threshold of 35, so the camera sines are never added here.
        _speed = Mathf.Clamp( _speed, -705f , 705f );

        // The room turns at speed degrees per second about Z, ten times the station rate used in
        // State_Space.
        _gameObject.transform.Rotate( 0 , 0 , _speed * Time.deltaTime / 1f );

        float absSpeed   = Mathf.Sqrt( Mathf.Abs( _speed ) );
        float f = Time.time * ( absSpeed / 1.4f );
        float m = 35f;


        Camera.main.transform.rotation = Quaternion.Euler( 0 + (absSpeed > m ? Mathf.Sin( f / 1f ) * 1f : 0f) , _speed / 19 , 0 + _speed / 20 + (absSpeed > m ? Mathf.Sin( f / 2f ) * 3f : 0f) );
        // Same camera formula as in space, but the Z base of −1582 frames the room instead of the
        // station.
        Camera.main.transform.position = new Vector3(-_speed / 30 + (absSpeed > m ? Mathf.Sin( f * 2f ) * 0.4f : 0f) , 60.31933f - Mathf.Abs( _speed / 100 ) + (absSpeed > m ? Mathf.Sin( f / 2f ) * 0.3f : 0f) , -1582.155f + Mathf.Abs( _speed / 11.8f ) + (absSpeed > m ? Mathf.Sin( f ) * 0.3f : 0f) );

        float sppedTollerace = 30;
        if ( !Input.GetKey( KeyCode.RightArrow ) && !Input.GetKey( KeyCode.LeftArrow ) ) {
            sppedTollerace = 20;
        }
        _speed = Mathf.Clamp( _speed, -1500, 1500 );
        _speed += ( 0 - _speed ) / sppedTollerace;

        // Aggiorna sfondo
        AnimatePlayer.Speed = _speed;
        SoundManager.Speed = _speed;
        ArrowDownScript.Speed = _speed;
    }    

    #endregion 

    #region Services
    public override void ChangeStateTo(Type type) {
        base.ChangeStateTo( type );
    }
    #endregion

    #region Other methods
    #endregion
}

/*
 * Base game state for flying the station in space; room states derive from it. Initialize wires
 * scene objects, parks the time map out of view and hides all rooms. Update restores the saved
 * station rotation on the first active frame, then calls RotateStation, which turns arrow-key
 * input into station spin and camera motion and pushes speed to the player animation, sound and
 * arrow scripts. Sustained speed beyond ±1400 fills _timeFxDelay, which tints the time-effect
 * panel and, at 200, switches to State_TimeDX or State_TimeSX depending on the sign of speed.
 */
using System;
using UnityEngine;

public class State_Space : TimeOdisseyState {
    #region Vars definition
    protected bool _lateInitialize;
    protected GameObject _player;
    protected GameObject _arrowUp;
    /// <summary>
    /// Saved on every RotateStation call. Identity means nothing has been saved, so the first
    /// Update leaves the station rotation as it is.
    /// </summary>
    public static Quaternion LAST_STARBASE_ROTATION = Quaternion.identity;
    #endregion 

    #region Constructors & initializers
    public override void Initialize() {
        base.Initialize();
        // Sets the adventure's Main element to the current timeline state ID.
        AdventureLogic.Self.ChangeStateOfElement( "Main" , State_SpaceToTime.currentStateID );
        
        _arrowUp = GameObject.Find( "ArrowUp_Time" );
        _starBase = GameObject.Find("p1");
        _player = GameObject.Find("Player");

        _player.transform.localPosition = new Vector3(-1.801327f, 42.86673f, 68.04497f);

        // Moves the time map far off, out of view, while in space.
        GameObject.Find( "TimeMap" ).transform.localPosition = new Vector3(2000f,2000f,2000f);
        RenderSettings.fogDensity = 0.007f;
 
        GameObject[] stations = GameObject.FindGameObjectsWithTag("Station");
        foreach ( GameObject go in stations ) {
            OverDrawDecorator od = go.GetComponent<OverDrawDecorator>();
            if ( od != null ) {
                od.Reset();
            }
        }

        ////// Space
        if ( this is State_Space ) {
            // The type test holds for this class and every subclass, so any room state first hides
            // all rooms and shows the station. Subclasses then re-enable their own room after
            // calling base.Initialize.
            CommonUtils.RecursiveGameObjectActivate( GameObject.Find( "sgabuzzino" ) , false );
            CommonUtils.RecursiveGameObjectActivate( GameObject.Find( "alloggi" ) , false );
            CommonUtils.RecursiveGameObjectActivate( GameObject.Find( "security" ) , false );
            CommonUtils.RecursiveGameObjectActivate( GameObject.Find( "cesso" ) , false );
            CommonUtils.RecursiveGameObjectActivate( GameObject.Find( "laboratorio" ), false );
            CommonUtils.RecursiveGameObjectActivate( _starBase , true );
        }
    }

    public override void Update() {
        _arrowUp.renderer.enabled = false;
        // While accessibility is inactive the frame stops here: player animation speed is zeroed,
        // and neither speed nor the time effect changes.
        if ( !AccessibilityManager.Active ) { 
            AnimatePlayer.Speed = 0;
            return; 
        }
        // The saved rotation is restored once, on the first active frame, not in Initialize.
        if ( !_lateInitialize ){
            if ( LAST_STARBASE_ROTATION != Quaternion.identity ) {
                _starBase.transform.rotation = Quaternion.Euler( LAST_STARBASE_ROTATION.eulerAngles.x , LAST_STARBASE_ROTATION.eulerAngles.y, LAST_STARBASE_ROTATION.eulerAngles.z );
            }
            _lateInitialize = true;
        }
        base.Update();
        RotateStation();

        // Holding a key drives speed to the clamp: 1500 damped by 29/30 gives 1450, which is above
        // 1400. On release it drops to 1450 × 19/20 = 1377.5, and the delay then drains by 10 per
        // frame.
        if ( Mathf.Abs( _speed ) > 1400 ) {
            // Negative speed with no next node for the current state pushes speed further and
            // resets the delay to 0 every frame. The delay therefore never passes 1, and no jump
            // happens in that direction.
            if ( _speed < 0 && !TimeOdissey.Self.timeLineTree.HasNext( State_SpaceToTime.currentStateID ) ) {
                _speed -= 10;
                _timeFxDelay = 0f;
            }
            if ( _timeFxDelay < 500f ) {
                _timeFxDelay += 1;
            }
        }
        else if ( _timeFxDelay > 0f ) {
            _timeFxDelay -= 10;
        }
        // Panel alpha is delay/500, so 200 frames in the band give 0.4, the point where
        // RotateStation changes state.
        GameObject.Find( "TimeFxPanel" ).renderer.material.SetColor( "_TintColor" , new Color( 1f , 1f , 1f , _timeFxDelay / 500f ) );
        GameObject.Find( "Inventory" ).transform.localRotation = Quaternion.Euler( 0f , 0f , 0f );
    }	
	
	protected virtual void RotateStation() {
        // Spins the station by a tenth of speed, in degrees per second about Z, using last frame's
        // speed.
        _starBase.transform.Rotate( 0,0, _speed / 10 * Time.deltaTime );

        float speeding = 20;
        if ( Input.GetKey( KeyCode.LeftArrow ) ) {
            // Left lowers speed by |speed − 3|/20 and right raises it by |speed + 3|/20. From 0
            // either step is 0.15, and while speed moves with the held key it grows about 5% per
            // frame.
            _speed -= Mathf.Abs( (_speed - 3) / speeding );
        }
        if ( Input.GetKey( KeyCode.RightArrow ) ) {
            _speed += Mathf.Abs( ( _speed + 3) / speeding );
        }
            
        float absSpeed = Mathf.Sqrt(Mathf.Abs(_speed));
        float f = Time.time * (absSpeed / 1.4f);
        // √|speed| > 35 means |speed| above 1225; only then are the sine wobbles added to the
        // camera.
        float m = 35f;
        
        Camera.main.transform.rotation = Quaternion.Euler( 0 + (absSpeed > m ? Mathf.Sin( f / 1f ) * 1f : 0f), _speed / 19, 0 + _speed / 20 + (absSpeed > m ? Mathf.Sin(f / 2f) * 3f : 0f));
        Camera.main.transform.position = new Vector3(-_speed / 30 + (absSpeed > m ? Mathf.Sin( f * 2f ) * 0.4f : 0f), 60.31933f - Mathf.Abs(_speed / 100) + (absSpeed > m ? Mathf.Sin( f / 2f) * 0.3f : 0f), -59.42081f + Mathf.Abs( _speed / 11.8f ) + (absSpeed > m ? Mathf.Sin(f) * 0.3f : 0f));

        // Each frame removes 1/30 of speed while a key is held and 1/20 without one, so releasing
        // the keys returns speed toward 0 faster. With a key held, the 5% gain outweighs the 1/30
        // loss, so speed rises until the ±1500 clamp.
        float sppedTollerace = 30;
        if ( !Input.GetKey(KeyCode.RightArrow) && !Input.GetKey(KeyCode.LeftArrow) ) {
            sppedTollerace = 20;
        }
        _speed = Mathf.Clamp( _speed, -1500, 1500 );
        _speed += ( 0 - _speed ) / sppedTollerace;

        // Aggiorna sfondo
        AnimatePlayer.Speed = _speed;
        SoundManager.Speed = _speed;
        ArrowDownScript.Speed = _speed;
        
        // Reached after 200 frames beyond ±1400; the sign of speed picks the direction state.
        if ( _timeFxDelay >= 200 ) {
            if ( _speed > 0 ) {
                TimeOdissey.Self.StateManager.Change<State_TimeDX>();
            }
            else {
                TimeOdissey.Self.StateManager.Change<State_TimeSX>();                
            }
        }

        LAST_STARBASE_ROTATION = _starBase.transform.rotation;
	}

    #endregion

    #region Services
    /// <summary>
    /// Switches the state machine to the given type; TimeOdissey.ChangeRoomState calls this through
    /// the current state.
    /// </summary>
    public virtual void ChangeStateTo( Type type ) {
        TimeOdissey.Self.StateManager.Change( type );
    }
    #endregion

    #region Other methods
    #endregion
}

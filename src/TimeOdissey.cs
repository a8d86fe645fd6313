/*
 * Subgame that runs the time-travel adventure and exposes the calls scripts use. The constructor
 * stores the instance behind Self. Initialize builds the timeline tree and its view and enters
 * State_Space. Update then drives the state manager, the view and the base subgame before checking
 * for the ending. Services load sub-scenes, show balloons, dialogues and images, activate
 * timelines and switch room or main states. The one tracked sub-scene is destroyed on replacement
 * and in Destroy.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

using XMLScript;

public class TimeOdissey : SubGame {
    #region Vars definition
    protected static TimeOdissey _instance = null;
    
    public TimeLineTree timeLineTree;
    public TimeLineTreeView timeLineTreeView;

    public AdventureDef adventureDefRef;
    public AdventureLogic adventureLogicRef;
    
    // Manager of scene
    protected GameObject _lastSubScene;
    protected string _lastSubSceneFileName;
    
    public IStateManager StateManager = new StateManager();
    protected string _lastState;

    #endregion

    #region Constructors & initializers
    public TimeOdissey( string file ) : base( file ) {
        // The last constructed instance is the one Self returns.
        _instance = this;
    }

    public static TimeOdissey Self {
        get { return _instance; }
        set { _instance = value; }
    }

    public override void Initialize() {
        base.Initialize();
        timeLineTree = new TimeLineTree( Def as StateScriptableObjectDef );
        // The view is created before State_Space is entered because its constructor makes the
        // TimeMap object that State_Space.Initialize looks up.
        timeLineTreeView = new TimeLineTreeView();
        timeLineTreeView.Logic = timeLineTree;
        
        StateManager.Change<State_Space>();
    }

    public override void Update() {
        StateManager.Update();
         timeLineTreeView.Update();
        
        base.Update();

        // Reaching state A11 ends the game. If the alterEgo scene item is in state "3" the level
        // end_2 loads, otherwise end_1; both paths first clear the application and reset the
        // timeline state to A0.
        if ( State_SpaceToTime.currentStateID == "A11" ) {
            SceneItem scenItem = AdventureLogic.Self.ActiveScriptableElements["SCENEITEM_alterEgo"] as SceneItem;
            if ( scenItem.GetScriptableLogic().CurrentStateID != "3" ) {
                ApplicationManager.Clear();
                State_SpaceToTime.currentStateID = "A0";
                Application.LoadLevel( "end_1" );
            }
            else {
                ApplicationManager.Clear();
                State_SpaceToTime.currentStateID = "A0";
                Application.LoadLevel( "end_2" );
            }
        }
    }

    public override void Destroy() {
        base.Destroy();
        if ( _lastSubScene != null ) {
            GameObject.Destroy( _lastSubScene );
        }
        _lastSubScene = null;
        _lastSubSceneFileName = null;
    }
    #endregion

    #region Services
	/// <summary>
	/// Keeps at most one sub-scene. Passing the same file name again does nothing; otherwise the
	/// previous instance is destroyed before the prefab at fileName is created and remembered.
	/// </summary>
	public void ChangeScene( string fileName ) {
        // Not change!
        if ( _lastSubSceneFileName == fileName ) { return; }
        // Destroy last scene
        if ( _lastSubScene != null ) {
            GameObject.Destroy( _lastSubScene );
        }
        GameObjectFactory goFactory = ApplicationManager.Services.Get<IGameObjectFactory>() as GameObjectFactory;
        _lastSubScene = goFactory.CreateFromPrefabByPath( fileName );
        _lastSubSceneFileName = fileName;       
        Debug.Log( "---->" + fileName + "  LOADED" );
	}
	
    public void TimeBackwardTo( string stateID ) {
	}
	
    public void TimeForwardTo( string stateID ) {
		
	}

    public void ShowBaloon( GameObject fromGameObject , string text ) {
        IGameObjectFactory goFactory = ApplicationManager.Services.Get<IGameObjectFactory>() as IGameObjectFactory;
        
        GameObject baloonGO = goFactory.CreateFromPrefab( Resources.Load("ETivities/Common/Baloon") );
        // The balloon is parented to the source object at its origin.
        baloonGO.transform.parent = fromGameObject.transform;
        baloonGO.transform.localPosition = Vector3.zero ;
        eTivitiesBaloonScript baloonScript = baloonGO.GetComponent( typeof( eTivitiesBaloonScript ) ) as eTivitiesBaloonScript;
        baloonScript.Text = text;
    }

    public void StartDialogue( string dialogueFilName ) {
        IDataLoader dataLoader = ApplicationManager.Services.Get<IDataLoader>() as IDataLoader;
        DialogueDef dialogueDef = dataLoader.Load<DialogueDef>( dialogueFilName );
        Dialogue.CreateFromDef( dialogueDef );
    }
	
    public void Say( string phrase ) {
        // Wraps one line of text in a single-phrase dialogue spoken by Player.
        DialogueDef dialogueDef = new DialogueDef();
        dialogueDef.Phrases = new List<PhraseDef>();

        PhraseDef phraseDef = new PhraseDef();
        phraseDef.Owner = "Player";
        phraseDef.Text = phrase;

        dialogueDef.Phrases.Add( phraseDef );
        Dialogue.CreateFromDef( dialogueDef );
    }
	
    public void ActivateTimeLine( string timeLineID ) {
        timeLineTree.TimeLinesActive[timeLineID] = true;
        // Flags the view so that its next Update restyles lines for the new active set.
        TimeLineTreeView.ToUpdate = true;
    }
	
    public void ShowImage( string fileName ) {
        // Create a image plane
        Texture imageTexture = Resources.Load( "Textures/Images/" + fileName ) as Texture;
        GameObject imageGameObject = (GameObject)GameObject.Instantiate( Resources.Load( "Templates/ImagePlane" ) );
        // The local position is read before parenting and restored after it, so the prefab's
        // offset becomes relative to the camera.
        Vector3 localPosition = imageGameObject.transform.localPosition;
        imageGameObject.transform.parent = Camera.main.transform;
        imageGameObject.transform.localPosition = localPosition;
        ImagePlaneScript imageScript = imageGameObject.AddComponent<ImagePlaneScript>();
        imageScript.texture = imageTexture;
    }

    public void ChangeRoomState( string RoomName ) {
        // The current state must be State_Space or a subclass, otherwise the cast throws. RoomName
        // is resolved as a type name.
        State_Space state = ( State_Space )StateManager.Current;
        state.ChangeStateTo( System.Type.GetType( RoomName ) );
    }
    
    public  void ChangeMainState( string mainStateID ) {
        State_SpaceToTime.SetCurrentsByStateID( mainStateID );
    }
    #endregion
}

/*
 * Unity component that boots the scripting runtime, starts the adventure at its Main element and
 * handles save loading. Start registers the locator, runs the script manager with the alias file
 * and loads the adventure. LateUpdate loads the player state once if the main menu asked for it,
 * and F1 and F2 trigger a state test or a reload.
 */
using UnityEngine;

using XMLScript;

public class TimeOdisseyEntryPoint : MonoBehaviour {
    #region Vars definition
    protected bool _loaded;
    protected AdventureLogic _currentAdventure;
    #endregion

    #region Constructors & initializers
    public void Start() {
        /////
        // Create Adventure and begin
        ///// 
        ScriptManager.Locator.AddExternalLocator( new ScriptApplicationManagerLocator() );
        ApplicationManager.Run( new ScriptManager( "Assets/Resources/Alias.xml" ) );
        LoadEtivity( "Assets/Resources/TimeOdisseyAdventure.xml" , "Main" );
    }

    public void LateUpdate() {
        // _loaded limits this to one load per component lifetime.
        if ( MainMenuScript.NEW_OR_LOAD && !_loaded) {
            PlayerState.Load();
            _loaded = true;
        }
        if ( Input.GetKeyUp( KeyCode.F1) ) {
            PlayerState.Test();
        }
        if ( Input.GetKeyUp( KeyCode.F2 ) ) {
            PlayerState.Load();
        }
    }
    #endregion

    #region Services
    protected void LoadEtivity( string AdventureDefFileName , string FirstElement ) {
        // If an adventure is already held, the call only clears it; loading happens only on a call
        // made when none is held.
        if ( _currentAdventure != null ) {
            _currentAdventure.Clear();
            _currentAdventure = null;
        }
        else {
            IDataLoader dataLoader = ApplicationManager.Services.Get<IDataLoader>() as IDataLoader;
            AdventureDef adventureDef = dataLoader.Load<AdventureDef>( AdventureDefFileName );
            AdventureLogic adventureLogic = adventureDef.Instantiate();
            adventureLogic.StartElement( FirstElement );
            ApplicationManager.Run( adventureLogic );
            _currentAdventure = adventureLogic;
        }
    }
    #endregion

    #region Other methods
    #endregion
}

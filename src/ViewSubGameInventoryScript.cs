/*
 * Inventory-slot behaviour for an item card, built on SceneItemSelectedScript. On start it shrinks
 * the object, records its resting position, binds to the SceneItem named like the object and adds
 * a child holder. Each frame it plays a short drop-in wobble, then eases back into the inventory.
 * Choosing a "USA" action toggles a dragging mode in which the card follows the indicator until
 * Return or Space drops it, writing a DROP_ event against the current accessibility focus.
 */
using System;

using UnityEngine;

///<summary>
/// Class is a Script Component attatched to any GameObject exposed to represent an item in game.
/// The Script manage a behaviour with all kind of interaction classes
/// </summary>
public class ViewSubGameInventoryScript : SceneItemSelectedScript {
    /// <summary>
    /// SubGameInventoryLogic
    /// </summary>
	public SubGameInventory LogicInventory;
    public SubGameItem LogicItem;
    protected Vector3 originalScale;

    public Vector3 originalLocalPos;
    protected GameObject goText;
    protected TextMesh text;
    protected float _time;
    protected bool _dragging;
    protected float _draggingTime;
    
    protected Vector3 _screenPoint;
    protected Vector3 _offset;
    protected GameObject GOInventoryRef, GOSegnalinoRef;
	protected bool _animated;
	protected string _lastTextureName = string.Empty;


    public void Start() {
        base.Start();

        GOSegnalinoRef = GameObject.Find("AccessibileCurrentIndicator");
        GOInventoryRef = GameObject.Find("Inventory");

        Side = -1;
        _signY = -1;

        // Every card gets a fixed scale of 1/333, stored as its baseline.
        this.originalScale = gameObject.transform.localScale = Vector3.one / 333f;
        originalLocalPos = gameObject.transform.localPosition;

        Item = AdventureLogic.Self.ActiveScriptableElements[gameObject.name] as SceneItem;

        ThisItemGameObject = new GameObject();
        ThisItemGameObject.transform.parent = gameObject.transform;
        ThisItemGameObject.transform.localPosition = Vector3.zero;
        ThisItemGameObject.transform.localScale = new Vector3(.1f, -.1f, .1f);
        ThisItemGameObject.transform.localRotation = Quaternion.Euler(90f, 0, 0);

        ItemTimeSync();

    }

    // Update is called once per frame
    public void Update() {
        base.Update(); //Per la selction
        _time += Time.deltaTime;
        
        // For the first second the card moves down by a decaying sine. After that, unless it is
        // being dragged, it is re-parented to the inventory and eased to its recorded X and Z at a
        // fixed Y.
        if (_time < 1f) {
            gameObject.transform.localPosition += Vector3.down * (Mathf.Sin(_time * 10f) * (1f - _time) / 15f)/400f;
        } else if (!_dragging) {
            if (gameObject.transform.parent != GOInventoryRef.transform) {
                gameObject.transform.parent = GOInventoryRef.transform;
            }
            gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, new Vector3(originalLocalPos.x,-0.0004424228f,originalLocalPos.z), 10f * Time.deltaTime);
         
        }

        if (_dragging) {
           
            string str = "" + _accessibilityManager.GetFocus();

            // When the focus text reads "null", the indicator is moved to a fixed local position.
            if(str=="null"){

            GOSegnalinoRef.transform.localPosition=new Vector3(0.01174824f ,-0.01876831f,0.07067871f);

            }


            // While dragging, the card rides under the indicator, eased to 10 units along +X.
            if (gameObject.transform.parent != GOSegnalinoRef.transform) {
                    gameObject.transform.parent = GOSegnalinoRef.transform;
            }
            
            gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, Vector3.zero - Vector3.left * 10f, 10f * Time.deltaTime);
            
            // The drop ends dragging, returns the card to the focus list and writes an event
            // naming the focus as the target, with "DROP_" plus this object's ToString.
            if ((Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space)) ) {
                _dragging = false;
                AddToFocusManager();
                Debug.Log("WriteEvent(" + _accessibilityManager.GetFocus() + ",DROP_" + ToString() + ")");
                _eventManager.WriteEvent("" + _accessibilityManager.GetFocus(), "DROP_" + ToString());
            }
        }

		if (TimeOdissey.Self.StateManager.Current is State_SpaceToTime) {
			ItemTimeSync();
		}
    }

	/// <summary>
	/// The texture name is the object name plus the time ID, e.g. "item" and 3 give "item3". A
	/// missing texture keeps the current one and is retried on the next call.
	/// </summary>
	public void ItemTimeSync(){
		string newID=gameObject.name+State_SpaceToTime.lastTimeID;
		if (_lastTextureName ==newID){
			return;
		}
		Texture2D tex= Resources.Load("Textures/Items/ItemsInTime/"+newID) as Texture2D;

		if (tex!=null){
			renderer.material.mainTexture=tex;
			_lastTextureName=newID;
		}
	}

    public override void OnAccessibilityKeyOk() {
        base.OnAccessibilityKeyOk();
        _dragging = false;
    }

    public override void ActionSelected(string ActionString) {
        base.ActionSelected(ActionString);

        // Only actions containing "USA" toggle dragging. The action menu container is destroyed
        // and this card leaves the focus list while it is carried.
        if (!ActionString.Contains("USA")) {
            return;
        }
       
        _dragging = !_dragging;

        if (_thisItemActionsContainer) {
            GameObject.Destroy(_thisItemActionsContainer);
        }
        RemoveFromFocusManager();
    }

    /// <summary>
    /// Ends dragging without writing any event.
    /// </summary>
    public void DropOn(GameObject goTarget) {
        _dragging = false;
    }
}

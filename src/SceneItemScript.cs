/*
 * Component on each rendered scene object that binds to the SceneItem whose ID matches the
 * object's name. Each frame it mirrors the item's Active flag onto the object and its children.
 * When the player stands inside the TARGET collider, it spawns an item card under a placeholder
 * with a bounce and draws connector curves to it in OnGUI. When the player leaves, it slides the
 * card away and destroys it. Binding also puts items whose state contains "inventory" into the
 * inventory.
 */
using System;

using UnityEngine;

/// <summary>
/// Script da atasre a tutti gli oggetti desiderati che vengono renderizzati come 3D oggetti per l'utente
/// </summary>
public class SceneItemScript : MonoBehaviour {
	// ============== LOCAL

    protected SceneItem _item; // Logica che gestisce l'oggetto

    protected IEventManager _eventManager; // Gestore degli eventi quando ci selezionano

    protected GameObject _playerRef; //_playerRef riferimento al player per il focus


    /// <summary>
    /// True while the player is inside TARGET's bounds; it gates the card's bounce and the curves.
    /// </summary>
    protected bool _acessibilityAdded; //flag acessibilità

    protected GameObject _currentItemPlaceHolderRef;
    protected GameObject _thisItemGameObject;
    /// <summary>
    /// Objetto target sul quale viene messo il collider per il controllo sull'azione 
    /// Se null = gameObject
    /// </summary>
    public GameObject TARGET;
    /// <summary>
    /// Seconds since the player entered; the bounce runs until this reaches 1.2.
    /// </summary>
    protected float _bounceStep;
    /// <summary>
    /// Last Active value applied to the hierarchy; starting true means an inactive item is switched
    /// off on its first bound frame.
    /// </summary>
    protected bool _actived = true;

    // =================== PUBLIC

    public void Start() {
        // TARGET is reset to this object at Start, replacing any value set earlier.
        TARGET = gameObject;
        _eventManager = ApplicationManager.Services.Get<IEventManager>() as IEventManager;
        _playerRef = GameObject.Find("Player");
        _currentItemPlaceHolderRef = GameObject.Find("CurrenItemPH");

        SyncWithLogicSceneItem();
    }

    protected void SyncWithLogicSceneItem() {
        // Objects with no matching active element stay unbound, and Update retries every frame.
        if (!AdventureLogic.Self.ActiveScriptableElements.ContainsKey(gameObject.name)) {
            return;
        }
        _item = AdventureLogic.Self.ActiveScriptableElements[gameObject.name] as SceneItem;
        // The check ignores case, so a state such as "InInventory" adds the item to the inventory
        // on binding.
        if (_item != null && AdventureLogic.Self.GetStateIDOfElement(_item.Def.ID).ToLower().Contains("inventory")) {
            AdventureLogic.Self.LogicInventory.AddItemByName(_item.Def.ID);
        }
    }

    public void Update() {
        if (_item == null) {
            SyncWithLogicSceneItem();
        }

        if (_item == null) return;

        // An inventory view component on this object forces its item active whatever the timeline
        // state.
        if (GetComponent<ViewSubGameInventoryScript>() != null) {
            _item.Active = true;
        }

        // Activation is applied only on a change, and a card already shown is removed when the
        // item turns inactive.
        if (_actived != _item.Active) {
            Debug.LogWarning("*******************" + gameObject + "|" + _item.Active + " " + AdventureLogic.Self.GetStateIDOfElement(_item.Def.ID));
            CommonUtils.RecursiveGameObjectActivateNoFilter(gameObject, _item.Active);
            if (_thisItemGameObject != null && !_item.Active) {
                HideItemActive();
            }
            _actived = _item.Active;
        }

        if (!_item.Active) return;

        // Uses TARGET's collider bounds, so TARGET needs a collider.
        bool playerInBoundsNow = TARGET.collider.bounds.Contains(_playerRef.transform.position);


        if (playerInBoundsNow) {
            // The card is created on the frame the player enters, not on every frame inside.
            if (!_acessibilityAdded) {
                ShowItemActive();
            }
            _acessibilityAdded = true;
        } else {
            if (_acessibilityAdded) {

            }
            _acessibilityAdded = false;
        }

        if (_acessibilityAdded) {

            // The card eases toward a point whose Y is cos(10·t²) times about 2, so it bounces
            // faster over time and stops after 1.2 s.
            if (_bounceStep < 1.2f) {
                //parte il rimbalzo solo nella prima entrata del rettangolo
                _thisItemGameObject.transform.localPosition = Vector3.Lerp(_thisItemGameObject.transform.localPosition, Vector3.zero + Vector3.up * Mathf.Cos(_bounceStep * (_bounceStep * 10)) * (2 - (_bounceStep / 100)), 10f * Time.deltaTime);

            }
            _bounceStep += Time.deltaTime;
        } else {
            // Leaving resets the bounce and eases the card 30 units down; once below -29.9 it is
            // destroyed.
            _bounceStep = 0;
            if (_thisItemGameObject != null) {

                _thisItemGameObject.transform.localPosition = Vector3.Lerp(_thisItemGameObject.transform.localPosition, Vector3.zero - Vector3.up * 30, 5f * Time.deltaTime);
                if (_thisItemGameObject.transform.localPosition.y < -29.9f) {
                    HideItemActive();
                }
            }
        }
    }

    public void ShowItemActive() {
        if (_thisItemGameObject == null) {
            // The card's texture is loaded from Textures/Items/ by this object's name; the card is
            // created once and reused until hidden.
            _thisItemGameObject = Instantiate(Resources.Load("Templates/ItemActive")) as GameObject;
            _thisItemGameObject.renderer.material.mainTexture = Resources.Load("Textures/Items/" + gameObject.name) as Texture;
            SceneItemSelectedScript sp = _thisItemGameObject.AddComponent<SceneItemSelectedScript>();
            sp.Item = _item;
            sp.ThisItemGameObject = _thisItemGameObject;
        }

        // Each time it is shown, the card is re-parented and reset to the placeholder's origin.
        _thisItemGameObject.transform.parent = _currentItemPlaceHolderRef.transform;
        _thisItemGameObject.transform.localPosition = Vector3.zero;
        _thisItemGameObject.transform.localScale = Vector3.one;
        _thisItemGameObject.transform.localRotation = Quaternion.Euler(90, 200, 0);
    }

    public void HideItemActive() {
        // Also clears the in-bounds flag, so the next frame inside bounds creates a new card.
        _acessibilityAdded = false;
        if (_thisItemGameObject == null) {
            return;
        }
        Destroy(_thisItemGameObject);
        _thisItemGameObject = null;
    }


    public void OnGUI() {
        if (_thisItemGameObject == null) {
            return;
        }
        if (_acessibilityAdded) {
            Vector2 center = Camera.main.WorldToScreenPoint(TARGET.transform.position);
            // Screen Y is flipped because GUI coordinates start at the top.
            center.y = Screen.height - center.y;
            Vector2 dest = Camera.main.WorldToScreenPoint(_thisItemGameObject.transform.position);
            dest.y = Screen.height - dest.y;
            dest -= Vector2.right * 35;
            dest += Vector2.up * 30;
            // Draws eight curves at four offsets around dest, with radius 1 and 2 and widths 0.5
            // and 1, to form a thicker black connector.
            for (int s = 0; s < 2; s++) {
                for (int i = 0; i < 4; i++) {
                    Drawing.DrawBezierLine(center,
                        center + (Vector2.right * 70),
                        dest + Vector2.right * Mathf.Cos(i * 90 * Mathf.Deg2Rad) * (1 + s) + Vector2.up * Mathf.Sin(i * 90 * Mathf.Deg2Rad) * (1 + s),
                        dest - Vector2.right * 70,
                    Color.black,
                        0.5f * (s + 1), true, 20);
                }
            }
        }
    }
    /// <summary>
    /// Disabling the object, including through the activation mirroring in Update, removes the
    /// card.
    /// </summary>
    private void OnDisable() {
        HideItemActive();
    }
}

/*
 * Base for accessible scene items. Each frame it looks up the shared indicator object by name if
 * not yet cached, and while this item is current it eases that indicator toward a point just left
 * of the item.
 */
using UnityEngine;


public class AcessibleItemScript : AccessibleScript {
    /// <summary>
    /// Static, so one indicator is shared by every instance; it is found once and then reused.
    /// </summary>
    public  static GameObject Segnalino;
    
    protected IEventManager _eventManager = ApplicationManager.Services.Get<IEventManager>() as IEventManager;
    protected IAccessibilityManager _accessibilityManager = ApplicationManager.Services.Get<IAccessibilityManager>() as IAccessibilityManager;

    public void Start() {
        base.Start();
    }

    protected void InitializeSegnalino() {
        if (Segnalino == null) {
            Segnalino = GameObject.Find("AccessibileCurrentIndicator");
        }
    }

    public void Update() {
        base.Update();
        InitializeSegnalino();
        if (IsCurrent) {
            Segnalino.transform.position = Vector3.Lerp(Segnalino.transform.position,
                gameObject.transform.position + (Vector3.left / 200f),
                10f * Time.deltaTime);
        }
    }
}

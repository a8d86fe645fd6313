using UnityEngine;

/// <summary>
/// Logica della porta nel gioco stazione
/// </summary>
public class SceneItem_door_sicurezza : SceneItem {
    public SceneItem_door_sicurezza(string file) : base(file) {
    }

    /// <summary>
    /// Esegue l'animazione, lo script PORTA.OPEN nell'editor alla fine sblocca la navicella
    /// </summary>
    public void OpenDoor() {
        if (GameObject.Find("SCENEITEM_camera_off").renderer.enabled) {
            if (!GameObject.Find("vaso_foliage_dynamic").renderer.enabled) {
                TimeOdissey.Self.Say("Una telecamera e' rotta, ma l'altra puo' ancora vedermi");
                return;
            }
            TimeOdissey.Self.ChangeRoomState("State_Security");

        } else {
            TimeOdissey.Self.Say("Le telecamere sono in funzione, non posso entrare!");
        }
    }
}

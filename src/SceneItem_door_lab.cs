using UnityEngine;

/// <summary>
/// Logica della porta nel gioco stazione
/// </summary>
public class SceneItem_door_lab : SceneItem {
    public SceneItem_door_lab(string file) : base(file) {
    }

    /// <summary>
    /// Esegue l'animazione, lo script PORTA.OPEN nell'editor alla fine sblocca la navicella
    /// </summary>
    public void OpenDoor() {
        if (State_SpaceToTime.currentStateID == "A10") {
            TimeOdissey.Self.ChangeRoomState("State_Laboratorio");
        } else {
            TimeOdissey.Self.Say("Il codice di questa chiave è valido solo dal 11 al 18 Aprile");
        }
    }
}

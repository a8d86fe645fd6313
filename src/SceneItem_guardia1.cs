using UnityEngine;

/// <summary>
/// Del Guardia della StarBAse, da usarsi solo all'interno della stazione
/// </summary>
public class SceneItem_guardia1 : SceneItem {
    public SceneItem_guardia1(string file) : base(file) {

    }

    /// <summary>
    /// Attivato dagli script quando il giocatore ha qualcosa per placare la rabbia del gurdia
    /// </summary>
    public void Calm() {
        AnimateGuardia1.Calm = true;
    }
}

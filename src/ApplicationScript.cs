/**
 * 
 * ApplicationScript
 *	
 * @brief avvia almeno l'applicazione come Monobehaviour
 */

using UnityEngine;

public class ApplicationScript : MonoBehaviour {
	
	/**
	 * Awake 
	 * 
	 *	Avvia l'applicazione	
	 */
	public void Awake () {
		// inizializza l' applicazione
		ApplicationManager.Initialize();
	}
	
	/**
	 * LateUpdate 
	 * 
	 *	Aggiorna l'applicazione
	 */
	public void LateUpdate () {
		// aggiorna l' applicazione
		ApplicationManager.Update();			
	}
}

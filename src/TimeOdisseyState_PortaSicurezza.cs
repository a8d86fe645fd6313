/*
 * Hint state: on a HINT event, if SCENEITEM_vaso is not in state "3", the line depends on holding
 * SCENEITEM_rametto; in state "3", a fixed line is said instead.
 */
using UnityEngine;

public class TimeOdisseyState_PortaSicurezza : StateScriptableObjectState {
	
	/// <summary>
	/// Fetched at construction, so services must be initialized first.
	/// </summary>
	protected IEventManager eventMngr = ApplicationManager.Services.Get<IEventManager>() as IEventManager;
	
	public override void Update() {
		base.Update();
		
		if(eventMngr.ReadEvent("HINT", "HINT")) {
	 		if(AdventureLogic.Self.GetStateIDOfElement("SCENEITEM_vaso") != "3") {
		 		if(AdventureLogic.Self.LogicInventory.HasItem("SCENEITEM_rametto")) {
					TimeOdissey.Self.Say("Molto interessante questo rametto.. potrei... potrei... mmm...");
				} else {
					TimeOdissey.Self.Say("Nell'altra linea temporale oggi l'elettricista stava aggiustando la telecamera. In questa dovrei aver via libera..");
				}		 		
	 		} else {
				TimeOdissey.Self.Say("La pianta dovrebbe essere cresciuta a sufficienza per nascondermi dalla telecamera");
			}
		}
	}
}

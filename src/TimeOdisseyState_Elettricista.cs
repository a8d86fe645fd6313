/*
 * Hint state: on a HINT event, it chooses a line from the SCENEITEM_elettricista state and, when
 * that state is "2", from whether SCENEITEM_coltellino is in the inventory.
 */
using UnityEngine;

public class TimeOdisseyState_Elettricista : StateScriptableObjectState {

	/// <summary>
	/// Fetched at construction, so the service locator must already hold the event manager.
	/// </summary>
	protected IEventManager eventMngr = ApplicationManager.Services.Get<IEventManager>() as IEventManager;
	
	public override void Update() {
		base.Update();
		
		if(eventMngr.ReadEvent("HINT", "HINT")) {
	 		if(AdventureLogic.Self.GetStateIDOfElement("SCENEITEM_elettricista") == "2") {
	 			if(!AdventureLogic.Self.LogicInventory.HasItem("SCENEITEM_coltellino")) {
					TimeOdissey.Self.Say("Potrei tornare a ieri e raccogliere il coltellino svizzero dal magazzino.. In questo modo l'elettricista non potra' aggiustare la telecamera!");
	 			} else {
					TimeOdissey.Self.Say("In teoria raccogliendo il coltellino svizzero, domani la telecamera sara' ancora rotta");
	 			}
	 		} else {
	 			TimeOdissey.Self.Say("Sono su una nuova linea temporale... conviene esplorarla bene!");
	 		}
	 	}
	}
}

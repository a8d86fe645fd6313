/*
 * Hint state: on a HINT event, it chooses a line from the SCENEITEM_guardia state. In state "2" it
 * checks the inventory for SCENEITEM_tesserino, in state "1a" it checks for
 * SCENEITEM_alloggi_spider, and any other state gives a generic line.
 */
using UnityEngine;

public class TimeOdisseyState_GuardToScary : StateScriptableObjectState {
	
	protected IEventManager eventMngr = ApplicationManager.Services.Get<IEventManager>() as IEventManager;
	
	public override void Update() {
		base.Update();
		
		if(eventMngr.ReadEvent("HINT", "HINT")) {
	 		if(AdventureLogic.Self.GetStateIDOfElement("SCENEITEM_guardia") == "2") {
	 			if(!AdventureLogic.Self.LogicInventory.HasItem("SCENEITEM_tesserino")) {
					TimeOdissey.Self.Say("Potrei raccogliere il tesserino della guardia!");
	 			} else {
					TimeOdissey.Self.Say("Raccogliendo il tesserino della guardia devo aver creato una nuova linea temporale da esplorare!");
	 			}
	 		} else if(AdventureLogic.Self.GetStateIDOfElement("SCENEITEM_guardia") != "1a") {
	 			TimeOdissey.Self.Say("Farei volentieri un bel giro della stazione");
	 		} else {
		 		if(AdventureLogic.Self.LogicInventory.HasItem("SCENEITEM_alloggi_spider")) {
					TimeOdissey.Self.Say("Interessante la faccenda del ragno di gomma..");
				} else {
					TimeOdissey.Self.Say("Ieri era il primo aprile, dovrei esplorarlo meglio");
				}		 		
	 		}
	 	}
	}
}

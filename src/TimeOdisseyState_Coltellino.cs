/*
 * Hint state: on a HINT event, it says one of two lines depending on whether
 * SCENEITEM_elettricista is in state "2".
 */
using UnityEngine;

public class TimeOdisseyState_Coltellino : StateScriptableObjectState {

	/// <summary>
	/// Looked up when the state is constructed, so ApplicationManager must already be initialized.
	/// </summary>
	protected IEventManager eventMngr = ApplicationManager.Services.Get<IEventManager>() as IEventManager;

	public override void Update() {
		base.Update();
		
		if(eventMngr.ReadEvent("HINT", "HINT")) {
			if(AdventureLogic.Self.GetStateIDOfElement("SCENEITEM_elettricista") == "2") {
				TimeOdissey.Self.Say("MMM... magazzino?");
			} else {
				TimeOdissey.Self.Say("Anche qui... pare... non ci sia nulla, vediam domani..");
			}
		}
	}
}

/*
 * Hint logic for the opening state, run on every update. Once SCENEITEM_rametto is held, a HINT
 * event gets a line chosen by the SCENEITEM_vaso state. Otherwise, unless
 * MainMenuScript.NEW_OR_LOAD is set, a timer says an opening line after 4 seconds, and a HINT
 * event gets a line chosen by whether SCENEITEM_alloggi_spider is held.
 */
using UnityEngine;

public class FirstTimeState : StateScriptableObjectState {

	protected float _time;
	/// <summary>
	/// Static, so the opening line is said once per run, shared by all instances.
	/// </summary>
	private static bool flag = false;
	protected IEventManager eventMngr = ApplicationManager.Services.Get<IEventManager>() as IEventManager;

	public override void Initialize() {
		base.Initialize();
	}

	public override void Update() {
		base.Update();
	
		if(AdventureLogic.Self.LogicInventory.HasItem("SCENEITEM_rametto")) {
			if(eventMngr.ReadEvent("HINT", "HINT")) {
				if(AdventureLogic.Self.GetStateIDOfElement("SCENEITEM_vaso") != "3")  {
					TimeOdissey.Self.Say("Potrei piantare il seme nel vaso..");
				} else {
					TimeOdissey.Self.Say("Hem... dovrei tornare al 5 Aprile della linea temporale gialla..");			
				}
			}
		} else if(!MainMenuScript.NEW_OR_LOAD) {
			_time += Time.deltaTime;

			if(_time > 4f && !flag) {
				TimeOdissey.Self.Say("HA FUNZIONATO!!! appena in tempo! Ora devo solo capire a 'quando' sono.. e trovare un modo per sventare la minaccia aliena!");
				flag = true;
			}
			
			if(eventMngr.ReadEvent("HINT", "HINT")) {
		 		if(AdventureLogic.Self.LogicInventory.HasItem("SCENEITEM_alloggi_spider")) {
					TimeOdissey.Self.Say("Ok, sono pronto per esplorare Il Domani!!");
				} else {
					TimeOdissey.Self.Say("Qualcosa mi dice che potrei esplorare la stazione e raccogliere oggetti");
				}		 		
		 	}
		}
	}
}

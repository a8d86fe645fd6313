using UnityEngine;

public class WebPlayerTextAssetLoader : MonoBehaviour {

	public static WebPlayerTextAssetLoader Self;
	
	public TextAsset 	Alias_xml;
	public TextAsset 	TimeOdisseyAdventure;
	public TextAsset 	TimeOdissey;
	public TextAsset 	Alloggi_clock;
	public TextAsset 	Alloggi_spider;
	public TextAsset 	Alloggi_guardia1;
	public TextAsset 	tesserino_guardia;
	
	// Use this for initialization
	void Awake() {
		Self = this;
	}
	
	// Update is called once per frame
	void Update () {
	}
}

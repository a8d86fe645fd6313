using UnityEngine;

public class TestText : MonoBehaviour {
	
	private void Start () {
		
		TextMesh textMesh =  gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
		
	}
	
	private void Update () {		
		
	}
}

/*
 * Toggle-style button that shows a highlighted look while rolled over or while Value is true. It
 * does this by shifting the material's texture offset and switching the label colour between black
 * and white.
 */
using UnityEngine;

public class OptionsButtonScript : StandardButtonScript {
	
	protected bool _value = false;
	public bool Value{
		set{
			_value=value;
			UpdateUV();
		}
	}
	protected TextMesh _textMesh;
	
	public string Text{
		set{
			_textMesh.text = value;
		}
	}
	
	 override public void Start () {
		base.Start();
		// Requires a child named "Text" with a TextMesh, and the Text setter depends on this
		// lookup having run.
		GameObject goText = gameObject.transform.Find("Text").gameObject;	
		_textMesh = goText.GetComponent(typeof(TextMesh)) as TextMesh;
	}
	
	 override public void Update () {		
		base.Update();
	}
	
	
	override public void OnRollOver() {
		_rolling=true;
		UpdateUV();
	}

	override public void OnRollOut() {
		_rolling=false;
		UpdateUV();
	}	
	
	
	protected void UpdateUV() {
		try{
			if( _rolling||_value )
			{
				gameObject.renderer.material.SetTextureOffset("_MainTex",new Vector2(1,1.5f));
				_textMesh.renderer.material.color = Color.black;
			}
			else
			{
				gameObject.renderer.material.SetTextureOffset ("_MainTex",new Vector2(1,1));
				_textMesh.renderer.material.color = Color.white;	
			}
		}catch(System.Exception exception)
		{			
			Debug.Log(">>>ERROR:"+exception.Message);			
		}
	}	
	
}

/*
 * Shows one string with a single TextMesh whose font comes from Resources and whose material
 * reuses the font's atlas with a text shader. Setting Text or Size reapplies alignment, text and
 * character size together, while FontName swaps the font and atlas at once.
 */
using UnityEngine;

public class GUI3DText : GUI3DGadget, IGUIGadget, IGUIText
{
    protected TextMesh _textMesh;
    protected MeshRenderer _meshRenderer;
    protected string _text = string.Empty;
    protected float _size = 1f;
    protected string _fontName = "GUI/Fonts/Mat/verdanab";
    protected string _align = "center";

    public GUI3DText()
		: base()
    {
        _textMesh = _gameObject.AddComponent(typeof(TextMesh)) as TextMesh;
        Font jFont = Resources.Load(_fontName) as Font;
        _textMesh.font = jFont;
        UpdateAlign();
        Material jMaterial = new Material(Shader.Find("GUI/Text Shader no ztest"));
        jMaterial.mainTexture = _textMesh.font.material.mainTexture;
        _meshRenderer = _gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
        _meshRenderer.material = jMaterial;
        _gameObject.AddComponent(typeof(BoxCollider));
    }

    public string Text {
    	get { return _text; }
    	set { _text = value; UpdateText(); }
    }

    public float Size {
    	get { return _size; }
    	set { _size = value; UpdateText(); }
    }

    public string FontName {
    	get { return _fontName; }
    	// The renderer's material keeps its shader and only takes the new font's atlas texture.
    	set { _fontName = value; _textMesh.font = Resources.Load(_fontName) as Font; _meshRenderer.material.mainTexture = _textMesh.font.material.mainTexture; }
    }

    public string Align {
    	get { return _align; }
    	// The value is only stored; the new alignment reaches the TextMesh on the next Text or
    	// Size assignment.
    	set { _align = value; }
    }

    protected void UpdateAlign()
    {
        // Values other than "center" and "left" leave the anchor and alignment as they were.
        if(_align=="center"){
	        _textMesh.anchor = TextAnchor.MiddleCenter;
	        _textMesh.alignment = TextAlignment.Center;
		}
        if(_align=="left"){
	        _textMesh.anchor = TextAnchor.MiddleLeft;
	        _textMesh.alignment = TextAlignment.Left;
        }
    }
    protected void UpdateText()
    {
	    UpdateAlign();
		_textMesh.text = _text;
        _textMesh.characterSize = _size;
    }
}

using UnityEngine;
using System.Collections.Generic;

public class GUI3DTextComposed : GUI3DGadget, IGUIGadget, IGUIText, IGUITextComposed
{
    public Dictionary <string, GameObject> PlaceHolders = new Dictionary<string, GameObject>();

    protected TextMesh _textMesh;
    protected MeshRenderer _meshRenderer;
    protected string _text = string.Empty;
    protected float _size = 1f;
    protected string _fontName = "GUI/Fonts/Mat/verdanab";
    protected string _align = "center";

    public GUI3DTextComposed()
		: base()
    {
        _gameObject.name = "TextContainer";
        _gameObject.AddComponent(typeof(BoxCollider));

        UpdateText();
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
    	set { _fontName = value; UpdateText(); }
    }

    public string Align {
    	get { return _align; }
    	set { _align = value; }
    }

    protected void UpdateText()
    {
        Build();
    }

    // make a separate text object to show each single character
    // this is mainit to handle the white character outline, wich is not possibile with some fornt, and add the ease to add more complex image
    // that is a text is made of [buttons][images][words]
    // buttons and indermediate spaces are potential place holders for buttons (an array of place holders)
    // words are assembled by creating each single character as a separate text (this is to apply an image over separated words of the same text)
    protected void Build()
    {
        IGameObjectFactory jGameObjectFactory = ApplicationManager.Services.Get<IGameObjectFactory>() as IGameObjectFactory;

        // the characters and place holders of an earlier text go
        for(int i = _gameObject.transform.childCount - 1; i >= 0; i--){
            Object.Destroy(_gameObject.transform.GetChild(i).gameObject);
        }
        PlaceHolders.Clear();
        Font jFont = Resources.Load(_fontName) as Font;
        Material jMaterial = new Material(Shader.Find("GUI/Text Shader no ztest"));

        Vector2 jPosition = Vector2.zero;
        BoxCollider jLastBoxCollider = null;

        bool autoStepping = false;
        int jStep = -1;

        char[] jChars = _text.ToCharArray();
        foreach(char c in jChars){
            jStep++;
            if(autoStepping){
                autoStepping = false;
                continue;
            }
            if(c=='#' && jStep+1<jChars.Length){
                jPosition.x+=2;
                GameObject jPlaceHolder = jGameObjectFactory.CreateEmpty();
                jPlaceHolder.name = "#"+jChars[jStep+1];
                jPlaceHolder.transform.parent = _gameObject.transform;
                jPlaceHolder.transform.position = new Vector3(jPosition.x,jPosition.y,0);
                PlaceHolders[jPlaceHolder.name] = jPlaceHolder;
                jPosition.x+=40;
                autoStepping = true;
                continue;
            }
            if(c=='\t'){
                continue;
            }
            if(c==' '){
                jPosition.x+=2.1f*_size;
                continue;
            }
            if(c=='\n'){
                jPosition.y-=4.65f*_size;
                jPosition.x=0;
                jLastBoxCollider=null;
                continue;
            }
            if(c=='\r'){
                continue;
            }

            GameObject jCharacter = jGameObjectFactory.CreateEmpty();
            jCharacter.name = "_"+c;

            TextMesh jTextMesh = jCharacter.AddComponent(typeof(TextMesh)) as TextMesh;
            jTextMesh.anchor = TextAnchor.MiddleCenter;
            jTextMesh.font = jFont;
            jTextMesh.characterSize = _size*2.2f;
            jMaterial.color = Color.black;
            jMaterial.mainTexture = jTextMesh.font.material.mainTexture;
            MeshRenderer jMeshRenderer = jCharacter.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
            jMeshRenderer.material = jMaterial;
            jTextMesh.text = string.Empty+c;

            BoxCollider jBoxCollider = jCharacter.AddComponent(typeof(BoxCollider)) as BoxCollider;
            jPosition.x+=jBoxCollider.size.x/2+0.2f;
            if(jLastBoxCollider != null){
                jPosition.x+=jLastBoxCollider.size.x/2+0.2f;
            }
            Object.Destroy(jLastBoxCollider);
            jLastBoxCollider = jBoxCollider;

            jCharacter.transform.parent = _gameObject.transform;
            jCharacter.transform.position = new Vector3(jPosition.x,jPosition.y,0);
        }
    }

}

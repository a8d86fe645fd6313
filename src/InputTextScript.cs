/*
 * Draws an immediate-mode text area over the object's screen position on every GUI pass. An Enter
 * keystroke is stripped out and raises InputText, and TransformToLabel switches to a read-only
 * label. The style and background texture are static and are built by the first instance to start.
 */
using UnityEngine;
using MVCScript;

public class InputTextScript: TouchButton
{
    protected bool _returnDown=false;
    protected bool _transformedToLabel = false;
	public string InputString = string.Empty;
	public static GUIStyle myStyle;
    private static Texture2D bgTexture;

    public override void Start()
    {

		if (myStyle == null)
		{
	        myStyle = new GUIStyle();
	        myStyle.font = Resources.Load("GUI/Fonts/Mat/verdana") as Font;
	        myStyle.normal = GUIStyle.none.normal;
	        myStyle.onNormal = GUIStyle.none.onNormal;
	        myStyle.onActive = GUIStyle.none.onActive;
	        myStyle.wordWrap = true;

			ITextureLoader jTextureManager = ApplicationManager.Services.Get<ITextureLoader>() as ITextureLoader;
	        bgTexture = jTextureManager.Load("GUI/Textures/textField") as Texture2D;
		}

        Transform jChildContainer = gameObject.transform.FindChild("Content-Text");
        if(jChildContainer != null)
        {
			jChildContainer.Translate(0f,10,0);
        }
    }

    /// <summary>
    /// This override is empty, so no base per-frame behaviour runs for this button.
    /// </summary>
    public override void Update()
    {
    }

    public event MouseEvent InputText;


    private void OnGUI()
    {
        Vector2 jPos = (Vector2) Camera.main.WorldToScreenPoint(gameObject.transform.position);
        int jWidth = 300;
        int jHeight = 20 + (int)(transform.localScale.y*1);
	    // Screen points count y from the bottom and GUI rects from the top, hence Screen.height -
	    // y; the 300-wide box is centered on x and starts 2 pixels below the point.
	    Rect jPos1 = new Rect(jPos.x-(jWidth/2), (Screen.height-jPos.y)+2, jWidth, jHeight);
		// The background extends 5 pixels past the field on every side.
		Rect jPos2 = new Rect(jPos1.x-5, jPos1.y-5, jPos1.width+10, jPos1.height+10);

		GUI.DrawTexture(jPos2, bgTexture);
        if(!_transformedToLabel)
        {
            InputString = GUI.TextArea(jPos1, InputString, 255, myStyle);
            // Enter puts a newline into the text area; all newlines are removed before InputText
            // fires with null arguments.
            if(InputString.Contains("\n"))
            {
                Debug.Log("AAAAAAAA");
                InputString = InputString.Replace("\n", string.Empty);
                if(InputText!=null)
                    InputText(this, null);
            }
        }
        else
        {
            GUI.Label(jPos1, InputString, myStyle);
        }
    }

    public void TransformToLabel()
    {
        _transformedToLabel = true;
    }
}

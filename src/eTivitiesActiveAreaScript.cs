/*
 * An invisible clickable area that shows a label near itself and reports clicks as events. Update
 * turns the object's position into screen coordinates. OnGUI gives the area focus when the pointer
 * first moves over it and, while IsCurrent holds, draws a background texture and the label at that
 * point. Releasing the mouse writes an OnClick event named after the object. The style and the
 * texture are static and loaded by whichever instance starts first.
 */
using UnityEngine;

public class eTivitiesActiveAreaScript : HiddenButtonScript
{
    protected bool _wasOver;
    public string Label = string.Empty;
    protected Vector2 _screenCoords = Vector2.zero;
    public static GUIStyle myStyle;
    public static Texture bgTexture;

    public override void Start()
    {
        base.Start();
        if (myStyle == null)
        {
            myStyle = new GUIStyle();
            myStyle.font = Resources.Load("GUI/Fonts/Mat/verdanab") as Font;
            myStyle.normal = GUIStyle.none.normal;
            myStyle.onNormal = GUIStyle.none.onNormal;
            myStyle.onActive = GUIStyle.none.onActive;
        }

        if (bgTexture == null)
        {
            ITextureLoader loader = ApplicationManager.Services.Get<ITextureLoader>() as ITextureLoader;
            bgTexture = loader.Load("ETivities/SelvoDor/Textures/GUI/textFieldBG");
        }
    }

    public override void Update()
    {
        base.Update();

        if (Camera.main == null)
            return;

        _screenCoords = Camera.main.WorldToScreenPoint(gameObject.transform.position); 
    }

    public void OnGUI()
    {
        if (_InputManager.IsOver(gameObject))
        {
            // _wasOver makes SetFocus run once each time the pointer enters, not on every GUI pass
            // while it stays over.
            if (!_wasOver)
            {
                AccessibilityManager.Self.SetFocus(this);
                _wasOver = true;
            }
        }
        else
        {
            _wasOver = false;
        }

        if (!IsCurrent)
            return;

        // GUI y grows downward while screen y grows upward, so y is flipped after subtracting 60.
        // A point at y=100 on a 768-high screen gives 768-(100-60)=728, which the clamp keeps
        // because 768-40=728. The x clamp keeps the 220-wide rect on screen.
        Rect r = new Rect(_screenCoords.x, (Screen.height - (_screenCoords.y - 60)), 220, 40);

        r.x = Mathf.Clamp(r.x, 0, Screen.width - r.width);
        r.y = Mathf.Clamp(r.y, 0, Screen.height - r.height);

        GUI.DrawTexture(new Rect(r.x - 22, r.y - 18, bgTexture.width, bgTexture.height), bgTexture);
        GUI.Label(r, Label, myStyle);
    }

    public override void hMouseUp()
    {
        try
        {
            Debug.LogWarning(gameObject.name + "->OnClick");
            _EventManager.WriteEvent(gameObject.name, "OnClick");
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning("SE: " + ex.Message);
        }
    }
}

/*
 * A visible button that, after the base button handling, reports a mouse release as an OnClick
 * event named after its object. Start gets the input and event services and loads one font style
 * and one background texture, which all instances share. Update keeps the object's screen position
 * up to date.
 */
using System;
using UnityEngine;

public class eTivitiesActiveAreaVisibleScript : StandardButtonScript
{
    protected IInputManager _inputManager;
    protected IEventManager _eventManager;

    public string Label = string.Empty;
    protected Vector2 _screenCoords = Vector2.zero;
    public static GUIStyle myStyle;
    public static Texture bgTexture;

    public override void Start()
    {
        base.Start();

        _inputManager = ApplicationManager.Services.Get<IInputManager>() as IInputManager;
        _eventManager = ApplicationManager.Services.Get<IEventManager>() as IEventManager;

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

    public override void hMouseUp()
    {
        base.hMouseUp();

        try
        {
            Debug.LogWarning(gameObject.name + "->OnClick");
            // Failures while writing the event, such as a missing event service, are logged as
            // warnings instead of thrown.
            _eventManager.WriteEvent(gameObject.name, "OnClick");
        }
        catch (Exception ex)
        {
            Debug.LogWarning("SE: " + ex.Message);
        }
    }
}

/*
 * Base sprite for buttons that starts every button with the shared "label" texture, which callers
 * may replace after construction.
 */
using EventSystem;
using UnityEngine;

public class ButtonBase : Sprite
{
    public ButtonBase()
    {

        MainTexture = GUILibrary.Self.LoadTexture("label");
    }
}

/*
 * On-screen joystick made of a square base sprite with a background ball, an icon and a light knob
 * centered on it. Pressing the stick takes focus. While it keeps focus and the left button is
 * held, each Update moves the light toward the cursor, clamps it inside a circle and passes the
 * offset to the virtual Exec, which subclasses override. Releasing the button returns focus to the
 * 3D scene, and on the following frame the lost focus clears the pressed state. Child positions
 * are synced on the first Update because X and Y may be set after construction.
 */
using System;
using UnityEngine;

public class View_Stick : Sprite
{
    protected Sprite _BackGround;

    protected Sprite _Icon;
    protected Sprite _Light;

    protected bool _Initialized;
    protected bool _Pressed;


    public FocusManager.FocusTarget FocusTarget;

    public View_Stick(string iconName)
    {
        MainTexture = GUILibrary.Self.LoadTexture("ballbg");

        _BackGround = new Sprite();
        _BackGround.MainTexture = GUILibrary.Self.LoadTexture("ball");
        _BackGround.CenterX = _BackGround.MainTexture.width / 2;
        _BackGround.CenterY = _BackGround.MainTexture.height / 2;
        this._BackGround.X = this.CenterX;
        this._BackGround.Y = this.CenterY;

        this._Icon = new Sprite();
        this._Icon.MainTexture = GUILibrary.Self.LoadTexture("ball" + iconName);
        // The icon uses the background texture's size for its center, so it is placed as if it
        // were the same size as the background.
        this._Icon.CenterX = _BackGround.MainTexture.width / 2;
        this._Icon.CenterY = _BackGround.MainTexture.height / 2;

        this._Light = new Sprite();
        this._Light.MainTexture = GUILibrary.Self.LoadTexture("balllight");
        this._Light.CenterX = _Light.MainTexture.width / 2;
        this._Light.CenterY = _Light.MainTexture.height / 2;
    }

    /// <summary>
    /// Puts the background, icon and light at the middle of the base texture. For example, a base
    /// at X=100 with a 200-pixel texture puts them at X=200.
    /// </summary>
    public void SyncAcquiredChild()
    {
        //The stick ball and his background are squared, so only one variable is necessary.
        _BackGround.X = _Icon.X = X + MainTexture.width / 2f;
        _BackGround.Y = _Icon.Y = Y + MainTexture.height / 2f;
        _Light.X = this._BackGround.X;
        _Light.Y = this._BackGround.Y;
    }

    public override void Update()
    {
        // Runs once, after the owner has had a chance to position the stick.
        if (!_Initialized)
        {
            this.SyncAcquiredChild();
            _Initialized = true;
        }

        if (_Pressed)
        {
            // If another widget has taken focus, the stick stops tracking, and the light stays
            // where it was last placed.
            if (FocusManager.Self.HasFocus(FocusTarget))
            {
                if (Input.GetMouseButton(0))
                {
                    this.MoveLight();
                }
                else
                {
                    // Focus goes back to the scene, but _Pressed stays true for this frame. The
                    // next Update sees the lost focus and clears it.
                    FocusManager.Self.SetFocus(FocusManager.FocusTarget.Scene3D);
                }
            }
            else
            {
                _Pressed = false;
            }
        }

        base.Update();
    }

    protected void MoveLight()
    {
        if (!_Pressed)
            return;

        _Light.X = Input.mousePosition.x;
        // Input.mousePosition measures y from the bottom of the screen, so it is flipped to the
        // top-down coordinates the sprites use.
        _Light.Y = Screen.height - Input.mousePosition.y;

        // Offset of the cursor from the stick's center, in pixels.
        float dy = _Light.Y - (Y + MainTexture.height / 2f);
        float dx = _Light.X - (X + MainTexture.width / 2f);
        float AngleInRads = Mathf.Atan2(dy, dx);
        double dist = Math.Sqrt(dx * dx + dy * dy);

        // Converts the angle from radians to degrees. The background is turned a further quarter
        // turn.
        _Light.Angle = AngleInRads * 57.29578f;
        _BackGround.Angle = _Light.Angle + 90;

        // The knob's reach is half the base width minus 20. A 200-pixel base gives a radius of 80.
        float maxdist = MainTexture.width / 2f - 20;

        // If the cursor is beyond the reach, the light is pinned to the circle along the same
        // angle. For example, a cursor 150 pixels right of center with a reach of 80 gives dx=80,
        // dy=0 and dist=80.
        if (dist > maxdist)
        {
            _Light.X = X + MainTexture.width / 2f + Mathf.Cos(AngleInRads) * maxdist;
            _Light.Y = Y + MainTexture.height / 2f + Mathf.Sin(AngleInRads) * maxdist;

            dx = Mathf.Cos(AngleInRads) * maxdist;
            dy = Mathf.Sin(AngleInRads) * maxdist;

            dist = maxdist;
        }

        //Aspect scale
        float dscale = (4 / (4 + (float)dist / 8.0f));
        this._Light.ScaleY = this._Light.ScaleX = dscale;

        //Distance offset
        this._Light.ScaleX -= (float)(0.001f * dist);

        // Receives the offset and distance after clamping, so dist is never more than the reach.
        Exec(dx, dy, (float)dist);
    }

    /// <summary>
    /// Does nothing in the base class. Subclasses override it to act on the stick's deflection.
    /// </summary>
    protected virtual void Exec(float dx, float dy, float dist)
    {

    }

    /// <summary>
    /// Claims focus for this stick's target, which Update then checks every frame.
    /// </summary>
    protected override void OnMouseDown()
    {
        FocusManager.Self.SetFocus(FocusTarget);
        _Pressed = true;
    }
    protected override void OnMouseUp()
    {
        _Pressed = false;
    }

    /// <summary>
    /// Copies the stick's visibility to its three sprites before the base update.
    /// </summary>
    public override void UpdateVisibility()
    {
        _Light.Visible = _Visible;
        _Icon.Visible = _Visible;
        _BackGround.Visible = _Visible;

        base.UpdateVisibility();
    }
}

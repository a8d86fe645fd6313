/*
 * Seat slider that links a chair button to the main camera's field of view. When the chair is not
 * being dragged, each Update reads the FOV and places the chair to match. While it is dragged, the
 * chair follows the cursor and writes the FOV back. Clamping keeps the chair's X between 30 and
 * 70, which maps to an FOV from 60 down to 20, and sets its Y along a slope so it moves
 * diagonally.
 */
using EventSystem;
using System;
using UnityEngine;

public class View_PCBar : Sprite
{
    protected Sprite _BackGround;

    protected ButtonSimple _Chair;

    protected Image _PC;

    protected bool _Pressed;
    protected bool _BallPressing;

    public FocusManager.FocusTarget FocusTarget;
    protected bool _Initialized;

    public View_PCBar()
    {
        MainTexture = GUILibrary.Self.LoadTexture("empty");
        _PC = new Image("icoPc");
        _PC.CenterY = _PC.MainTexture.width / 2 - 10;
        _PC.CenterX = _PC.MainTexture.height / 2;
        _PC.Y = 20f;
        _PC.X = 70;

        AddChild(_PC);

        _Chair = new ButtonSimple();
        _Chair.MainTexture = GUILibrary.Self.LoadTexture("icoSedia");
        _Chair.CenterY = _Chair.MainTexture.width / 2 + 10;
        _Chair.CenterX = _Chair.MainTexture.height / 2;
        _Chair.Y = 50f;
        _Chair.X = 40;
        _Chair.AddEventListener(Constants.EVENT_MOUSE_PRESS, hChairDown);
        _Chair.AddEventListener(Constants.EVENT_MOUSE_UP, hGenericUp);

        AddChild(_Chair);
    }

    public override void Update()
    {
        if (!_Initialized)
        {
            _Pressed = true;
            _Initialized = true;
        }

        if (!_Visible) return;

        if (_BallPressing)
        {
            FocusManager.Self.SetFocus(FocusTarget);
            // Cursor x plus 25 minus _WorldMatrix.m03. For example, with m03=100 and the cursor at
            // 150 this gives 75, which clamps to 70 and sets the FOV to 20.
            _Chair.X = 25 + Input.mousePosition.x - _WorldMatrix.m03;
            BallClamp();
            if (!Input.GetMouseButton(0))
            {
                FocusManager.Self.SetFocus(FocusManager.FocusTarget.Scene3D);
                _BallPressing = false;
            }
        }
        else
        {
            // Reading every frame keeps the chair in step with FOV changes made elsewhere. Because
            // ReadFOV clamps and writes back, an FOV of 80 becomes X=10, then X=30, and the FOV is
            // set to 60.
            this.ReadFOV();
        }


        base.Update();
    }

    protected override void OnMouseDown()
    {
        if (!_Visible) return;

        FocusManager.Self.SetFocus(FocusTarget);
        _Pressed = true;
    }



    public void hChairDown(object sender, EventArgs args)
    {
        if (!_Visible) return;
        _BallPressing = true;
    }

    /// <summary>
    /// The drag is cleared before the visibility check, so a hidden bar still stops dragging.
    /// </summary>
    public void hGenericUp(object sender, EventArgs args)
    {
        _BallPressing = false;
        if (!_Visible) return;
        FocusManager.Self.SetFocus(FocusManager.FocusTarget.Scene3D);
    }

    protected void BallClamp()
    {
        if (_Chair.X < 30)
            _Chair.X = 30;
        if (_Chair.X > 70)
            _Chair.X = 70;

        // Raises the chair as it moves right: X=30 gives Y≈54.1 and X=70 gives Y≈39.5.
        _Chair.Y = -(_Chair.X / 2.75f) + 65;

        this.WriteFOV();
    }

    protected void WriteFOV()
    {
        // FOV = 90 − X, the inverse of ReadFOV, so X=30 gives 60 and X=70 gives 20.
        Camera.main.fov = 70 - _Chair.X + 20;
    }

    protected void ReadFOV()
    {
        _Chair.X = 70 - Camera.main.fov + 20;
        this.BallClamp();
    }
}

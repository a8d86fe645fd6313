/*
 * Horizontal slider made of a background track, a draggable ball, and step buttons at each end.
 * The ball's X is kept between 0 and the bar width. A drag starts when the ball dispatches
 * MOUSE_DOWN; each Update then moves the ball to the cursor and takes focus, and once the left
 * button is released it ends the drag and returns focus to the 3D scene. The step buttons move the
 * ball one pixel per MOUSE_PRESS and give focus back on MOUSE_UP. GetValue and SetValue convert
 * the ball position to and from a 0..1 fraction of the width.
 */
using EventSystem;
using System;
using UnityEngine;

public class View_HorizontalBar : Sprite
{
    protected Sprite _BackGround;
    protected ButtonSimple _SubBt;
    protected ButtonSimple _AddBt;

    protected Sprite _ScBall;

    protected bool _Pressed;
    protected bool _BallPressing;


    public FocusManager.FocusTarget FocusTarget;
    protected bool _Initialized;
    /// <summary>
    /// The constructor always overwrites this default.
    /// </summary>
    protected int _BarWidth = 400;
    public View_HorizontalBar(int width)
    {
        _BarWidth = width;
        MainTexture = GUILibrary.Self.LoadTexture("scbg");
        _ScBall = new Sprite();
        _ScBall.MainTexture = GUILibrary.Self.LoadTexture("scball");
        _ScBall.CenterX = _ScBall.MainTexture.width / 2;
        _ScBall.CenterY = 0;
        _ScBall.Y = -3f;
        // These events come from the ball sprite's own dispatcher, so they fire only for clicks on
        // the ball, not on the track.
        _ScBall.AddEventListener(Constants.EVENT_MOUSE_DOWN, ScBallDown);
        _ScBall.AddEventListener(Constants.EVENT_MOUSE_UP, ScBallUp);
        AddChild(_ScBall);

        _SubBt = new ButtonSimple();
        _SubBt.MainTexture = GUILibrary.Self.LoadTexture("btsub");
        _SubBt.CenterX = _SubBt.MainTexture.width / 2 + 10;
        _SubBt.CenterY = _SubBt.MainTexture.height / 2;
        _SubBt.Y = 15f;
        _SubBt.X = -8;
        _SubBt.AddEventListener(Constants.EVENT_MOUSE_PRESS, hSubDown);
        _SubBt.AddEventListener(Constants.EVENT_MOUSE_UP, hGenericUp);
        AddChild(_SubBt);

        _AddBt = new ButtonSimple();
        _AddBt.MainTexture = GUILibrary.Self.LoadTexture("btadd");
        _AddBt.CenterX = _AddBt.MainTexture.width / 2 - 10;
        _AddBt.CenterY = _AddBt.MainTexture.height / 2;
        _AddBt.Y = 15f;
        _AddBt.X = 8;
        _AddBt.AddEventListener(Constants.EVENT_MOUSE_PRESS, hAddDown);
        _AddBt.AddEventListener(Constants.EVENT_MOUSE_UP, hGenericUp);
        AddChild(_AddBt);


        // Moves the add button to the right end of the bar, replacing the X of 8 set above.
        _AddBt.X = _BarWidth;
    }

    public override void Update()
    {
        if (!_Initialized)
        {
            _Pressed = true;
            _Initialized = true;
        }

        // A hidden bar skips both drag handling and the base update.
        if (!_Visible) return;

        if (_BallPressing)
        {
            FocusManager.Self.SetFocus(FocusTarget);
            // Cursor x minus _WorldMatrix.m03. For example, with m03=100 and the cursor at 250,
            // the ball goes to 150 before clamping.
            _ScBall.X = Input.mousePosition.x - _WorldMatrix.m03;
            BallClamp();
            // The release is checked after moving, so the ball keeps the position from the last
            // frame of the drag.
            if (!Input.GetMouseButton(0))
            {
                FocusManager.Self.SetFocus(FocusManager.FocusTarget.Scene3D);
                _BallPressing = false;
            }
        }
       

        base.Update();
    }

    /// <summary>
    /// Swaps the two button textures and mirrors each button by negating its width. X is then
    /// shifted by the old width to compensate: a 30-pixel button at X=8 ends with Width -30 and X
    /// 38.
    /// </summary>
    public void Flip()
    {

        _SubBt.MainTexture = GUILibrary.Self.LoadTexture("btadd");
        _SubBt.Width *= -1;
        _SubBt.X -= _SubBt.Width;
        _AddBt.MainTexture = GUILibrary.Self.LoadTexture("btsub");
        _AddBt.Width *= -1;
        _AddBt.X -= _AddBt.Width;
    }

    protected override void OnMouseDown()
    {
        if (!_Visible) return;

        FocusManager.Self.SetFocus(FocusTarget);
        _Pressed = true;
    }

    public void ScBallDown(object sender, EventArgs args)
    {
        if (!_Visible) return;
        _BallPressing = true;
    }

    public void ScBallUp(object sender, EventArgs args)
    {
        if (!_Visible) return;
        _BallPressing = false;
    }

    public void hSubDown(object sender, EventArgs args)
    {
        if (!_Visible) return;
        // One pixel per press. On a 400-pixel bar that is 0.0025 of the value.
        _ScBall.X -= 1;
        BallClamp();
    }

    public void hAddDown(object sender, EventArgs args)
    {
        if (!_Visible) return;
        _ScBall.X += 1;
        BallClamp();
    }

    public void hGenericUp(object sender, EventArgs args)
    {
        if (!_Visible) return;
        FocusManager.Self.SetFocus(FocusManager.FocusTarget.Scene3D);
    }

    /// <summary>
    /// Keeps the ball inside 0.._BarWidth. Dragging and both step handlers call this.
    /// </summary>
    protected void BallClamp()
    {
        if (_ScBall.X < 0)
            _ScBall.X = 0;
        if (_ScBall.X > _BarWidth)
            _ScBall.X = _BarWidth;
    }

    public float GetValue()
    {
        // A ball at 100 on a 400-pixel bar returns 0.25.
        return _ScBall.X / _BarWidth;
    }

    public void SetValue(float val)
    {
        // Not clamped: a value above 1 places the ball past the end until the next drag or step
        // clamps it.
        _ScBall.X = val * _BarWidth;
    }
}

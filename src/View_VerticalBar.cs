/*
 * Vertical slider with two step buttons, a draggable ball and an overlay image. The ball's Y is
 * kept between 0 and the bar height. Dragging, focus handling and the one-pixel steps work the
 * same way as in the horizontal bar, but on the Y axis. GetValue returns the ball's Y as a
 * fraction of the height. There is no setter.
 */
using EventSystem;
using System;
using UnityEngine;

public class View_VerticalBar : Sprite
{
    protected Sprite _BackGround;
    protected ButtonSimple _SubBt;
    protected ButtonSimple _AddBt;

    protected Sprite _ScBall;

    protected bool _Pressed;
    protected bool _BallPressing;

    public FocusManager.FocusTarget FocusTarget;
    protected bool _Initialized;
    protected int _BarHeight = 100;
    public View_VerticalBar(int height)
    {
        _BarHeight = height;
        MainTexture = GUILibrary.Self.LoadTexture("scbgv");
        _SubBt = new ButtonSimple();
        _SubBt.MainTexture = GUILibrary.Self.LoadTexture("btdown");
        // The width is used for CenterY and the height for CenterX, which matches only for square
        // textures.
        _SubBt.CenterY = _SubBt.MainTexture.width / 2 + 10;
        _SubBt.CenterX = _SubBt.MainTexture.height / 2;
        _SubBt.Y = 20f;
        _SubBt.X = 20;
        _SubBt.AddEventListener(Constants.EVENT_MOUSE_PRESS, hSubDown);
        _SubBt.AddEventListener(Constants.EVENT_MOUSE_UP, hGenericUp);
        AddChild(_SubBt);

        _AddBt = new ButtonSimple();
        _AddBt.MainTexture = GUILibrary.Self.LoadTexture("btup");
        _AddBt.CenterY = _AddBt.MainTexture.width / 2 - 10;
        _AddBt.CenterX = _AddBt.MainTexture.height / 2;
        _AddBt.X = 20;
        _AddBt.AddEventListener(Constants.EVENT_MOUSE_PRESS, hAddDown);
        _AddBt.AddEventListener(Constants.EVENT_MOUSE_UP, hGenericUp);
        AddChild(_AddBt);

        // Puts the "btup" add button at Y equal to the bar height. The "btdown" sub button stays
        // at Y=20.
        _AddBt.Y = _BarHeight;

        _ScBall = new Sprite();
        _ScBall.MainTexture = GUILibrary.Self.LoadTexture("scball");
        _ScBall.CenterX = _ScBall.MainTexture.width / 2;
        _ScBall.CenterY = 0f;
        _ScBall.X = 20;
        _ScBall.AddEventListener(Constants.EVENT_MOUSE_DOWN, ScBallDown);
        _ScBall.AddEventListener(Constants.EVENT_MOUSE_UP, ScBallUp);
        AddChild(_ScBall);

        // The overlay image is added as the last child, after the ball.
        Image _FarNear = new Image("scbgvo");
        AddChild(_FarNear);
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
            // The screen y is flipped to a top-down value and _WorldMatrix.m13 is subtracted. For
            // example, a screen height of 600, a cursor y of 400 and m13=50 give 150 before
            // clamping.
            _ScBall.Y = Screen.height - Input.mousePosition.y - _WorldMatrix.m13;
            BallClamp();
            if (!Input.GetMouseButton(0))
            {
                FocusManager.Self.SetFocus(FocusManager.FocusTarget.Scene3D);
                _BallPressing = false;
            }
        }

        base.Update();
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
        // The sub button lowers Y by one pixel and the add button raises it, both within
        // 0.._BarHeight.
        _ScBall.Y -= 1;
        BallClamp();
    }

    public void hAddDown(object sender, EventArgs args)
    {
        if (!_Visible) return;
        _ScBall.Y += 1;
        BallClamp();
    }

    public void hGenericUp(object sender, EventArgs args)
    {
        if (!_Visible) return;
        FocusManager.Self.SetFocus(FocusManager.FocusTarget.Scene3D);
    }

    protected void BallClamp()
    {
        if (_ScBall.Y < 0)
            _ScBall.Y = 0;
        if (_ScBall.Y > _BarHeight)
            _ScBall.Y = _BarHeight;
    }

    public float GetValue()
    {
        // A ball at Y=25 on a 100-pixel bar returns 0.25.
        return _ScBall.Y / _BarHeight;
    }
}

/*
 * Joystick that uses the "move" icon. Each Update resets the shared static VerticalAxis to 0
 * before running the base stick logic.
 */
using UnityEngine;

public class View_StickMove : View_Stick
{
    public View_StickMove() : base("move")
    {

    }

    public static float VerticalAxis = 0.0f;


    public override void Update()
    {
        VerticalAxis = 0.0f;

        base.Update();
    }

    public override void Draw()
    {
        base.Draw();
    }


}

/*
 * Container sprite that holds a 400-pixel horizontal bar placed at (100, 10). Its Update runs the
 * base sprite update and then updates the bar directly.
 */
using EventSystem;
using UnityEngine;

public class View_TimeLine : Sprite
{
    public View_HorizontalBar _timeLine;
    public View_TimeLine()
    {
        _timeLine = new View_HorizontalBar(400);
        _timeLine.X = 100;
        _timeLine.Y = 10;

        AddChild(_timeLine);
    }

    public override void Update()
    {
        base.Update();
        _timeLine.Update();
    }

   
}

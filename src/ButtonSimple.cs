/*
 * Button that grows to 110% size while the pointer is over it and returns to normal size on exit,
 * then passes each event to the base sprite.
 */
using EventSystem;

public class ButtonSimple : ButtonBase
{
    public ButtonSimple()
    {
    }
    protected override void OnMouseEnter()
    {
        this.ScaleX = this.ScaleY = 1.1f;
        base.OnMouseEnter();
    }
    protected override void OnMouseExit()
    {
        this.ScaleX = this.ScaleY = 1.0f;
        base.OnMouseExit();
    }
}

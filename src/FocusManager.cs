/// <summary>
/// Well, current focus (clicked) 2d gui gadget
/// </summary>
public class FocusManager
{
    public enum FocusTarget
    {
        Scene3D = 0,
        CV = 1,
        StickTurn = 2,
        StickMove = 3,
        StickMag = 4,
        StickMagBar = 5
    }

    /// <summary>
    /// An unset enum field is 0, which is Scene3D, so a new manager starts with the 3D scene
    /// focused.
    /// </summary>
    protected FocusTarget CurrentFocus;

    public FocusManager()
    {
    }

    protected static FocusManager _Instance = null;

    /// <summary>
    /// Lazily created single instance that every widget reads and writes.
    /// </summary>
    public static FocusManager Self
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new FocusManager();
            }

            return _Instance;
        }
    }

    /// <summary>
    /// Only one target holds focus at a time. Setting a new target replaces the old one, and that
    /// is how a widget detects that it has lost focus.
    /// </summary>
    public void SetFocus(FocusTarget target)
    {
        CurrentFocus = target;
    }

    public bool HasFocus(FocusTarget target)
    {
        return CurrentFocus == target;
    }

    public override string ToString()
    {
        // Concatenating with an empty string gives the enum name, for example "StickMove".
        return string.Empty + CurrentFocus;
    }
}

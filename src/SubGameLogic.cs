/// <summary>
/// Keeps the SubGame passed to the constructor in a protected field that subclasses can use.
/// </summary>
public class SubGameLogic : StateScriptableObjectLogic
{
    protected SubGame _parentSubGame;

    public SubGameLogic(SubGame parent)
    {
        _parentSubGame = parent;      
    }
}

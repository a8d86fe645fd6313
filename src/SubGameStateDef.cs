/// <summary>
/// Declares a state definition type that derives from StateScriptableObjectStateDef and adds no
/// members.
/// </summary>
public class SubGameStateDef : StateScriptableObjectStateDef
{    
}

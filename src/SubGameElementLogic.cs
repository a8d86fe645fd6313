/*
 * State logic for a SubGameElement; it keeps the owning element both in a protected field and in a
 * public Parent field.
 */
using UnityEngine;

public class SubGameElementLogic : StateScriptableObjectLogic
{
    protected SubGameElement _parentSubGame;
    public SubGameElement Parent; 

    public SubGameElementLogic(SubGameElement parent)
    {
        _parentSubGame = parent;
        Parent = parent;
    }
}

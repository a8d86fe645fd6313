/*
 * Adds a link to another droppable and an empty DropDo hook for subclasses.
 */
using UnityEngine;

public class DroppableButtonScript : StandardButtonScript
{
    public DroppableButtonScript OtherDroppedScript;

    public virtual void DropDo(DroppableButtonScript otherDragScript)
    {
    }
}

/*
 * Stage GUI manager whose initialization attaches a View_StickManager component to its game
 * object. Its update only defers to the base manager.
 */
using UnityEngine;

public class GUIManagerStage : GUIManager
{
    public GUIManagerStage()
    {
    }
    protected override void Initialize()
    {
        gameObject.AddComponent(typeof(View_StickManager));
    }
    public override void Update()
    {
        base.Update();
    }
}

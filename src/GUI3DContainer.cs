/*
 * 3D gadget that adds nothing to GUI3DGadget except declaring IGUIContainer.
 */
using UnityEngine;

public class GUI3DContainer : GUI3DGadget, IGUIContainer
{
    public GUI3DContainer()
        : base()
    {
    }
}

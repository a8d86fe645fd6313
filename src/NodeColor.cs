/*
 * Holds per-node edge colours keyed by node ID, and the texture used when timeline lines are
 * restyled.
 */
using UnityEngine;
using System.Collections.Generic;

public class NodeColor {	
    public static Dictionary<string,NodeColor> Colors = new Dictionary<string,NodeColor>();
    public static Texture MainTexture = Resources.Load( "Textures/TimeArrow" ) as Texture;

    public Color End;
    public Color Start;
}

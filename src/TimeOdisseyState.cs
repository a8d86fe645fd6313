/*
 * Base state whose static fields, such as _speed and _starBase, are shared by all derived states.
 */
using UnityEngine;
   
public class TimeOdisseyState :  State{
    public static float _speed = 0;
    protected static float _acceleration = 0;
    protected static float _timeFxDelay = 0;
    public TimeOdisseyState(){}
    protected static GameObject _starBase=null;
}

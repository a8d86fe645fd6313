/*
 * Empty TimeOdisseyState subclass with only a parameterless constructor.
 */
using UnityEngine;
   
public class State_Time :  TimeOdisseyState{
   public State_Time(){}

}

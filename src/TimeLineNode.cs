/*
 * A graph node that links a state to the states reached forward and backward from it.
 */
using System.Collections.Generic;


public class TimeLineNode
{
    public StateScriptableObjectStateDef StateDef;
	public List<TimeLineNode> Next = new List<TimeLineNode>();
	public List<TimeLineNode> Prev = new List<TimeLineNode>();
}

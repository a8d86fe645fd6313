/*
 * Builds a graph of time-line nodes from a state definition set, starting at state "A5". It
 * follows each condition's OnTrue text for TimeForwardTo(ID) and TimeBackwardTo(ID) calls. Nodes
 * are cached per state, so a state reached twice shares one node and cycles end. ByID then answers
 * queries by state ID, where an ID's first character names its time line.
 */
using System;
using System.Collections.Generic;


public class TimeLineTree : LogicElement
{
    public TimeLineNode Root = null;
	/// <summary>
	/// ProcessedStates guards the recursion. ByID is filled only after a node's links are done.
	/// </summary>
	public Dictionary<StateScriptableObjectStateDef, TimeLineNode> ProcessedStates = new Dictionary<StateScriptableObjectStateDef, TimeLineNode>();
	public Dictionary<string, TimeLineNode> ByID = new Dictionary<string, TimeLineNode>();
	
	public Dictionary<string, bool> TimeLinesActive = new Dictionary<string, bool>();
	
	
	public TimeLineTree()
	{
		
	}
	
    public TimeLineTree(StateScriptableObjectDef def)
	{
		GenerateTimeLineTreeFromStates(def);
	}

	
	
	protected void GenerateTimeLineTreeFromStates(StateScriptableObjectDef def)
	{
	    // The build starts at A5, with only time line A marked active.
	    string defaultStateID = "A5";
		StateScriptableObjectStateDef defaultState = def.ByID[defaultStateID];
		
		TimeLinesActive["A"] = true;
		TimeLinesActive["B"] = false;
		TimeLinesActive["C"] = false;
		TimeLinesActive["D"] = false;
		
		Root = FindChildStates(def, defaultState);
	}

   
    protected TimeLineNode FindChildStates(StateScriptableObjectDef def, StateScriptableObjectStateDef parentState)
	{
		if(ProcessedStates.ContainsKey(parentState))
		{
			return ProcessedStates[parentState];
		}
		
		TimeLineNode node = new TimeLineNode();
		node.StateDef = parentState;
		
		// The node is registered before recursing, so a link back to this state returns this node
		// instead of looping forever.
		ProcessedStates[parentState] = node;
		
	    if(parentState.Script == null)
	    {
		   return node;
	    }
		
		foreach(XMLScript.ScriptConditionDef cond in parentState.Script.Conditions)
		{
			string pref1 = "TimeForwardTo(";
			string pref2 = "TimeBackwardTo(";
			
			if(cond.OnTrue == null) continue;
			
			bool hasPref1 = cond.OnTrue.Contains(pref1);
			bool hasPref2 = cond.OnTrue.Contains(pref2);
			
			if(hasPref1 || hasPref2)
			{
			    string pref = string.Empty;
				if(hasPref1) pref = pref1;
				// If both markers appear, pref2 decides the extracted ID, and that one target is
				// still added to both Next and Prev.
				if(hasPref2) pref = pref2;
				
			    // Example: "TimeForwardTo( B3 )" yields " B3 ", which is trimmed to "B3". Only the
			    // first occurrence of the marker in the text is read.
			    int startIndex = cond.OnTrue.IndexOf(pref) + pref.Length;
			    int endIndex = cond.OnTrue.IndexOf(")", startIndex);
			    string stateID = cond.OnTrue.Substring(startIndex, endIndex - startIndex);
				
				StateScriptableObjectStateDef gotoState = def.ByID[stateID.Trim()];
				
				if(gotoState != null)
				{
				    if(hasPref1)
					   node.Next.Add( FindChildStates(def,gotoState) );
					
					if(hasPref2)
					   node.Prev.Add( FindChildStates(def,gotoState) );
				}
			}
		}
		
		// A state without a Script returns early above and never enters ByID, so the queries below
		// report false for it.
		ByID[node.StateDef.ID] = node;
		
		return node;
	}
	
	
	public bool HasTimeLineFork(string nodeID)
	{
		if(!ByID.ContainsKey(nodeID)) return false;
		
		// Example: node "A5" with a Prev node "B2" returns true, since "B2" lacks "A". Contains
		// checks the whole ID, not just its first character.
		string TimeID = string.Empty + nodeID.ToCharArray()[0];
		TimeLineNode node = ByID[nodeID];
		
		foreach(TimeLineNode itPrev in node.Prev)
		{
			if(!itPrev.StateDef.ID.Contains(TimeID))
			  return true;
		} 
		
		return false;
	}
	
	public bool HasTimeLineJoin(string nodeID)
	{
		if(!ByID.ContainsKey(nodeID)) return false;
		
		string TimeID = string.Empty + nodeID.ToCharArray()[0];
		TimeLineNode node = ByID[nodeID];
		
		foreach(TimeLineNode itNext in node.Next)
		{
			if(!itNext.StateDef.ID.Contains(TimeID))
			  return true;
		} 
		
		return false;
	}
	
	public bool HasNext(string nodeID)
	{
		if(!ByID.ContainsKey(nodeID)) return false;
		
		TimeLineNode node = ByID[nodeID];
		
		if(node.Next == null) return false;
		if(node.Next.Count == 0) return false;
		
		return true;
	}
	
	public bool HasNextButNotInSameTimeLine(string nodeID)
	{
		if(!HasNext(nodeID)) return false;
		
		string TimeID = string.Empty + nodeID.ToCharArray()[0];
		
		TimeLineNode node = ByID[nodeID];
		
		// Only the first Next entry is checked.
		if(node.Next[0].StateDef.ID.Contains(TimeID)) return false; 
	 
		return true;
	}
	
	public bool HasPrev(string nodeID)
	{
		if(!ByID.ContainsKey(nodeID)) return false;
		
		TimeLineNode node = ByID[nodeID];
		
		if(node.Prev == null) return false;
		if(node.Prev.Count == 0) return false;
		
		return true;
	}
}

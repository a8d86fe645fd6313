/*
 * Grid layout of the timeline map using the same walk as TimeLineTreeView: it starts at the root,
 * gives each state a node prefab under its placeholder and draws a line halfway to each Prev/Next
 * neighbour. It differs in three ways. The grid is a skewed flat grid of instantiated hex
 * templates at scale 2. Lines are thin, opaque and coloured only for timelines A and B. No colours
 * are recorded and nothing is restyled afterward.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using XMLScript;

public class TimeLineTreeViewOLD : ViewElement {
    #region Vars definition
    protected IGameObjectFactory goFactory;
    protected Dictionary<string, GameObject> _basePlaceHolders = new Dictionary<string, GameObject>();
    #endregion

    #region Constructors & initializers
    public TimeLineTreeViewOLD() {
        goFactory = ApplicationManager.Services.Get<IGameObjectFactory>() as IGameObjectFactory;

        // Create all plane where place timeLines
        GameObject mainGameObject = goFactory.CreateEmpty();
        mainGameObject.name = "TimeMap";

        UnityEngine.Object hex = Resources.Load("Templates/hex");
        // x and y run from −15 to 14, giving 30 × 30 placeholders; x = 1, y = 5 gives key "B5".
        for (int x = -15; x < 15; x++) {
            for (int y = -15; y < 15; y++) {
                // Create base place holder for timeline nodes
                GameObject placeHolder = (GameObject)GameObject.Instantiate( hex );
                placeHolder.transform.parent = mainGameObject.transform;
                // Each y step moves 0.6 along X and 0.345 along Z, and each x step moves −0.7
                // along Z and sinks by |x|/8. The rows therefore lean, and the outer letters sit
                // lower.
                placeHolder.transform.position = new Vector3(y * 0.6f , -Mathf.Abs( 0 - x )/8 , x * -0.7f + y*0.345f);
                string timeID = ( ( ( char )( x + 65 ) ).ToString() + y ).ToUpper();
                placeHolder.name = timeID + "_base";

                _basePlaceHolders[timeID] = placeHolder;
            }
        }

        mainGameObject.transform.localScale = Vector3.one * 2;
    }
    
    protected override void ProcessLogicElement() {
        base.ProcessLogicElement();
		
        TimeLineTree logic = ( TimeLineTree )Logic;
        CreateNodePlaceHolder( logic.Root );	
    }

	protected void CreateNodePlaceHolder( TimeLineNode logicNode ) {
        string ID = logicNode.StateDef.ID;
        // An existing node ends the walk, which keeps mutual Prev/Next links from recursing
        // forever.
        if ( GameObject.Find ( ID + "_node" ) != null ) { return; }

        string timeLine = ID.Substring( 0 , 1 );
        
        GameObject node = goFactory.CreateFromPrefab( Resources.Load("Templates/timelinenode") );
        node.transform.parent = _basePlaceHolders[ID].transform;
		node.transform.localPosition = Vector3.zero + Vector3.up/10;
        node.name = ID + "_node";
		node.renderer.material.color = GetColor( timeLine );
        
        // Create for all previous node...
        ProcessNodes( node , logicNode.Prev );
        // .. and for all next node ...
        ProcessNodes( node , logicNode.Next );
	}
	
    protected void ProcessNodes( GameObject parentGO , List<TimeLineNode> nodeList ) {
        foreach ( TimeLineNode node in nodeList ) {
            CreateNodePlaceHolder( node );
			
            // Create LINE
            GameObject line = goFactory.CreateEmpty();
            line.transform.parent = parentGO.transform;
            line.transform.localPosition = Vector3.zero;
            
			GameObject go = GameObject.Find( node.StateDef.ID + "_node" );
			// Halfway vector in world space, used as the line's local end point.
			Vector3 f = ( go.transform.position - line.transform.position ) / 2;
			
            LineRenderer lineRenderer = line.AddComponent( typeof( LineRenderer )) as LineRenderer;
            lineRenderer.SetPosition( 0 , Vector3.zero );
            lineRenderer.SetPosition( 1 , f );
			lineRenderer.SetWidth( 0.2f , 0.2f );
            lineRenderer.material = Resources.Load( "Materials/TimeLine" ) as Material;
            lineRenderer.useWorldSpace = false;
			
            // Both colours come from the first letter only, and the end colour is the average, so
            // an A→B edge fades from red to (0.5, 0.5, 0, 1).
            Color startColor = GetColor( parentGO.name.Substring( 0 , 1 ) );
            Color endColor = GetColor( node.StateDef.ID.Substring( 0 , 1 ) );  
			lineRenderer.SetColors( startColor , (endColor + startColor) / 2 );
        }
    }

    /// <summary>
    /// Opaque red for A and green for B; any other letter yields the default transparent black.
    /// </summary>
    protected Color GetColor( string timeLineID ) {
        Color c = new Color();

        switch ( timeLineID ) {
        case "A":
            c = new Color( 1f , 0f , 0f , 1f );
        break;
        case "B":
            c = new Color( 0f , 1f , 0f , 1f );
        break;
        }

        return c;
    }
    #endregion

    #region Services
    #endregion

    #region Other methods
    #endregion
}

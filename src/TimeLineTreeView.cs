/*
 * Builds and restyles the 3D map of the timeline tree. The constructor lays out one named
 * placeholder per timeline letter and step number under a TimeMap object aligned with the station.
 * ProcessLogicElement walks the tree from its root, placing a node prefab under each state's
 * placeholder and a half-length coloured line toward each previous and next node. Each drawn edge
 * records its colours in NodeColor.Colors. When ToUpdate is set, Update restyles the lines of
 * those nodes according to which timelines are active.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using XMLScript;

public class TimeLineTreeView : ViewElement {
    #region Vars definition
    protected IGameObjectFactory goFactory;
    protected Dictionary<string, GameObject> _basePlaceHolders = new Dictionary<string, GameObject>();
    #endregion

    #region Constructors & initializers
    public TimeLineTreeView() {
        goFactory = ApplicationManager.Services.Get<IGameObjectFactory>() as IGameObjectFactory;

        // Create all plane where place timeLines
        GameObject mainGameObject = goFactory.CreateEmpty();
        mainGameObject.name = "TimeMap";

        UnityEngine.Object hex = Resources.Load("Templates/hex");
        for (int x = -15; x < 16; x++) {
            for (int y = -16; y < 16; y++) {
                // Create base place holder for timeline nodes
                GameObject placeHolder = goFactory.CreateEmpty();
                placeHolder.transform.parent = mainGameObject.transform;
                // The step number y sets the angle y/3.3 radians on a circle of radius 10 in the
                // XY plane, and each letter x gets its own Z slice at x × 2.
                placeHolder.transform.position = new Vector3( Mathf.Sin( y / 3.3f)*10 , Mathf.Cos( y / 3.3f )*-10 ,x * 2);
                // x + 65 maps x = 0 to 'A' and x = 3 to 'D', and y is appended, so x = 1, y = −2
                // gives key "B-2".
                string timeID = ( ( ( char )( x + 65 ) ).ToString() + y ).ToUpper();
                placeHolder.name = timeID + "_base";

                _basePlaceHolders[timeID] = placeHolder;
            }
        }

        // Aligns the map with the station object p1 and scales it by 53, so one layout unit is 53
        // world units.
        mainGameObject.transform.localPosition = GameObject.Find( "p1" ).transform.localPosition;
        mainGameObject.transform.localScale = Vector3.one*53;
    }
    
    /// <summary>
    /// Set by TimeOdissey.ActivateTimeLine. Update does one restyling pass while this is true and
    /// then clears it.
    /// </summary>
    public static bool ToUpdate = true;
    
    protected override void ProcessLogicElement() {
        base.ProcessLogicElement();
  
        TimeLineTree logic = ( TimeLineTree )Logic;
        CreateNodePlaceHolder( logic.Root );	
    }

	protected void CreateNodePlaceHolder( TimeLineNode logicNode ) {
        string ID = logicNode.StateDef.ID;
        // An existing node ends the walk here, which stops the Prev/Next recursion from looping
        // back through nodes already reached.
        if ( GameObject.Find ( ID + "_node" ) != null ) { return; }

        string timeLine = ID.Substring( 0 , 1 );
        
        GameObject node = goFactory.CreateFromPrefab( Resources.Load("Templates/timelinenode") );
        // The ID must be one of the grid keys built in the constructor; any other ID makes the
        // dictionary lookup throw.
        node.transform.parent = _basePlaceHolders[ID].transform;
		node.transform.localPosition = Vector3.zero + Vector3.up/10;
        node.name = ID + "_node";
		// The node body takes its timeline letter's colour at alpha 0.1.
		node.renderer.material.color = GetColor( timeLine );
        
        // Create for all previous node...
        ProcessNodes( node , logicNode.Prev );
        // .. and for all next node ...
        ProcessNodes( node , logicNode.Next );
	}
    
	
    protected void ProcessNodes( GameObject parentGO , List<TimeLineNode> nodeList ) {
        foreach ( TimeLineNode node in nodeList ) {
            // Creates the neighbour's node first (or returns at once if it exists) so that the
            // Find below can locate it.
            CreateNodePlaceHolder( node );
            // Create Line
            GameObject line = goFactory.CreateEmpty();
            line.name = node.StateDef.ID + "_edge";
            line.transform.parent = parentGO.transform;
            line.transform.localPosition = Vector3.zero;
            
			GameObject go = GameObject.Find( node.StateDef.ID + "_node" );
			// Half of the world-space gap, so the line stops midway. A neighbour that also lists
			// this node draws the other half from its side.
			Vector3 f = ( go.transform.position - line.transform.position ) / 2;
			
            LineRenderer lineRenderer = line.AddComponent( typeof( LineRenderer )) as LineRenderer;
            lineRenderer.SetPosition( 0 , Vector3.zero );
            lineRenderer.SetPosition( 1 , f );
			lineRenderer.SetWidth( 8f , 8f );
            lineRenderer.material = Resources.Load( "Materials/TimeLine" ) as Material;
            lineRenderer.useWorldSpace = false;
			
            // parentGO is named ID_node; GetColor strips that suffix and colours by the first
            // letter.
            Color startColor = GetColor( parentGO.name);
            Color endColor = GetColor( node.StateDef.ID );  

            NodeColor nodecolor = new NodeColor();
            nodecolor.Start = startColor;
            nodecolor.End = ( endColor + startColor ) / 2;
            // Keyed by the neighbour's ID, so a node reached from several parents keeps the
            // colours of the last edge drawn to it. Update uses only the keys.
            NodeColor.Colors[node.StateDef.ID] = nodecolor;

			lineRenderer.SetColors( startColor , (endColor + startColor) / 2 );
        }
    }
    #endregion

    #region Services
    protected Color GetColor( string timeID ) {
        return GetColor( timeID , 0.1f );
    }

    public Color GetColor( string timeID , float alphac ) {
        // Accepts either a bare ID or a node name. For example, "B4_node" becomes "B4", and its
        // letter B gives green (0, 1, 0, alphac). Letters other than A–D leave the default
        // transparent black.
        timeID = timeID.Replace( "_node" , string.Empty );
		Debug.Log( timeID );
        Color c = new Color();

        string timeLineID = timeID.Substring( 0 , 1 );
        switch ( timeLineID ) {
        case "A":
            c = new Color( 1f , 0f , 0f , alphac );
        break;
        case "B":
                c = new Color( 0f , 1f , 0f , alphac );
        break;
        case "C":
                c = new Color( 1f , 1f, 0f , alphac );
        break;
        case "D":
                c = new Color( 0f , 0f, 1f , alphac );
        break;
        }

        return c;
	}
	
    public override void Update() {
        if ( !ToUpdate ) { return; }
        // Update lines and nodes
        foreach ( string item in NodeColor.Colors.Keys ) {
            GameObject nodeGameObject = GameObject.Find( item + "_node" );
            // The first character is the timeline letter, e.g. "C" for node C7.
            string timeLine = item.Substring( 0 , 1 );
            
            Debug.Log( timeLine );
            if ( !TimeOdissey.Self.timeLineTree.TimeLinesActive[timeLine] ) { 
                for ( int i = 0; i < nodeGameObject.transform.childCount; i++ ) {
                    Transform childTransform = nodeGameObject.transform.GetChild( i );
                    LineRenderer lineRenderer = childTransform.GetComponent( typeof( LineRenderer ) ) as LineRenderer;
                    if ( lineRenderer != null ) {
                        lineRenderer.material = new Material( Shader.Find ("Particles/Alpha Blended"));
                        lineRenderer.material.mainTexture = NodeColor.MainTexture;
                    }
                }
                continue; 
            }

            for ( int i = 0; i < nodeGameObject.transform.childCount; i++ ) {
                Transform childTransform = nodeGameObject.transform.GetChild( i );
                LineRenderer lineRenderer = childTransform.GetComponent( typeof( LineRenderer ) ) as LineRenderer;
                if ( lineRenderer != null ) {
                    lineRenderer.material = new Material( Shader.Find ("FX/Flare"));
                    lineRenderer.material.mainTexture = NodeColor.MainTexture;
                }
            }
        }

        ToUpdate = false;
    }
    #endregion

    #region Other methods
    #endregion
}

/*
 * Provides the shared time-travel behavior of State_TimeDX and State_TimeSX. A rotating TimeMap
 * encodes the hour in 24 steps of 15 degrees, and its depth encodes the timeline, whose letter and
 * hour form state IDs like "B7". Update checks those IDs against TimeOdissey.Self.timeLineTree to
 * shift timelines on Up or Down or to fall back to State_Space, and it leaves for State_Space as
 * soon as neither side arrow is held. Static currentTimeLineIndex, lastTimeID and currentStateID
 * carry the position between states.
 */
using System;
using UnityEngine;
   
public class State_SpaceToTime :  TimeOdisseyState{
    
    protected GameObject _sky, _timeMap, _timeUpArrow;
    protected int _lastTime=-1;
    public static int currentTimeLineIndex = 0;
    public static Vector3 originalTimeLinePosition = new Vector3(3.3815f, 557.507f, 69.081f);
    public static int lastTimeID = 0;
    public static string currentStateID = "A0";

    public State_SpaceToTime (){}
    public override void Initialize()
    {
        base.Initialize();

        string StateID = AdventureLogic.Self.GetStateIDOfElement("Main");
        Debug.LogWarning ("=================" + StateID + "===================");

        // The first character gives the timeline index, e.g. "C5" gives 2; an empty ID throws
        // here.
        currentTimeLineIndex = StateID.ToCharArray()[0] - (int)'A';
        _sky = GameObject.Find("Sky");
        _timeUpArrow = GameObject.Find("ArrowUp_Time");
        
        _timeMap = GameObject.Find("TimeMap");
        // Each timeline sits 105 units further back, so index 2 puts the map at z = 69.081 - 210 =
        // -140.919; the angle is then restored from lastTimeID.
        _timeMap.transform.localPosition = originalTimeLinePosition - Vector3.forward * (currentTimeLineIndex * 105f);
       _timeMap.transform.localRotation = Quaternion.Euler (0, 0, GetAngle(lastTimeID));
        UpdateTimeMapPosition();

        GameObject[] objects = GameObject.FindGameObjectsWithTag("Station");
        foreach(GameObject obj in objects)
        {
            OverDrawDecorator overDraw = obj.AddComponent<OverDrawDecorator>();
            overDraw.OverDraw();
        }
    }


    /// <summary>
    /// Recursively sets the shader of every material on go and all its descendants to "Overdraw";
    /// objects without a renderer are skipped, but their children are still visited.
    /// </summary>
    public void SetOverdrawMaterial(GameObject go)
    {
        bool haveMeshRenderer = true;

        if (go == null) { return; }
        if (go.renderer == null) { haveMeshRenderer = false; }

        if (haveMeshRenderer)
        {
            Material[] mats = go.renderer.materials;
            foreach (Material mat in mats)
            {
                mat.shader = Shader.Find("Overdraw");
            }
        }

        for (int i = 0; i < go.transform.childCount; i++)
        {
            SetOverdrawMaterial(go.transform.GetChild(i).gameObject);
        }
    }



    public override void Update()
    {
        base.Update();

        UpdateTimeMapPosition();

        // The panel alpha is _timeFxDelay/500 and falls by 5 units per frame, so a delay of 500
        // fades from opaque to clear in 100 frames.
        GameObject.Find("TimeFxPanel").renderer.material.SetColor("_TintColor", new Color(1, 1, 1, TimeOdisseyState._timeFxDelay / 500));
        if (TimeOdisseyState._timeFxDelay > 0)
        {
           TimeOdisseyState._timeFxDelay -= 5;
        }

        TimeOdisseyState._starBase.transform.Rotate(0, 0, 100 * Time.deltaTime);
        
        float dripping_strenght= Mathf.Sqrt(Mathf.Abs(TimeOdisseyState._speed));
        float time2 = Time.time * (dripping_strenght/1.4f);
        float multiplier2 = 35; // start earthquaking only few seconds before station start
        
        Camera.main.transform.rotation = Quaternion.Euler(0 + (dripping_strenght > multiplier2 ? Mathf.Sin(time2 / 1f) * 1 : 0), 0 + TimeOdisseyState._speed / 19f,
            0 + TimeOdisseyState._speed / 20f + (dripping_strenght > multiplier2 ? Mathf.Sin(time2/ 2f) * 3 : 0));
        Camera.main.transform.position = new Vector3(0 + -TimeOdisseyState._speed / 30 + (dripping_strenght > multiplier2 ? Mathf.Sin(time2 * 2) * 0.4f : 0),
            60.31933f-Mathf.Abs(TimeOdisseyState._speed / 100) + (dripping_strenght > multiplier2 ? Mathf.Sin(time2/ 2) * 0.3f : 0), 
            -59.42081f+Mathf.Abs(TimeOdisseyState._speed / 11.8f) + (dripping_strenght > multiplier2 ? Mathf.Sin(time2) * 0.3f : 0)
            );

        _sky.transform.Rotate(10 * Time.deltaTime, 10 * Time.deltaTime, 10 * Time.deltaTime);

        // Releasing both side arrows requests State_Space, but the rest of this Update still runs.
        if (!Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.RightArrow))
        {
            TimeOdissey.Self.StateManager.Change<State_Space>();
        }


        // Forks are offered only in State_TimeDX: the up arrow shows for the nearest of the next
        // three timelines that has this hour and is active, and holding Up jumps
        // currentTimeLineIndex by that offset.
        if (this is State_TimeDX)
        {
            _timeUpArrow.renderer.enabled = false;
            if (TimeOdissey.Self.timeLineTree.HasTimeLineFork(GetStateID()))
            {
                for (int i = 1; i < 4; i++)
                {
                    if (TimeOdissey.Self.timeLineTree.ByID.ContainsKey(GetStatePrefix(i) + GetTime()))
                    {
                        if (TimeOdissey.Self.timeLineTree.TimeLinesActive.ContainsKey(GetStatePrefix(i)) && TimeOdissey.Self.timeLineTree.TimeLinesActive[GetStatePrefix(i)])
                        {
                            _timeUpArrow.renderer.enabled = true;
                            if (Input.GetKey(KeyCode.UpArrow))
                            {
                                currentTimeLineIndex += i;
                                SetTimeLineBarColor(GetStateID());
                            }
                            break;
                        }
                    }
                }

            }
        }
 
        // Joins mirror this in State_TimeSX: holding Down moves to the nearest of the three lower
        // timelines that has this hour.
        if (Input.GetKey(KeyCode.DownArrow) && this is State_TimeSX && TimeOdissey.Self.timeLineTree.HasTimeLineJoin(GetStateID()))
        {
            for (int i = 1; i < 4; i++)
            {
                if (TimeOdissey.Self.timeLineTree.ByID.ContainsKey(GetStatePrefix(-i) + GetTime()))
                {
                    currentTimeLineIndex -= i;
                    SetTimeLineBarColor(GetStateID());
                    break;
                }
            }
        }

        // Only on an hour that exists in the tree is lastTimeID updated and are the edge exits
        // checked; elsewhere the map snaps back to lastTimeID's angle.
        if (TimeOdissey.Self.timeLineTree.ByID.ContainsKey(GetStateID()))
        {
            lastTimeID = GetTime();
            // With no next state, Left returns to State_Space at speed -400; Right with no
            // previous state does the same at 400.
            if (Input.GetKey(KeyCode.LeftArrow) && !TimeOdissey.Self.timeLineTree.HasNext(GetStateID()))
            {
                TimeOdissey.Self.StateManager.Change<State_Space>();
                TimeOdisseyState._speed = -400f;
            }

            if (Input.GetKey(KeyCode.LeftArrow) && TimeOdissey.Self.timeLineTree.HasNextButNotInSameTimeLine(GetStateID()))
            {
                Debug.Log("HAS NEXT BUT NOT IN SAME TIME LINE");
                for (int i = 1; i < 4; i++)
                {
                    Debug.Log("--->" + i);
                    if (TimeOdissey.Self.timeLineTree.ByID.ContainsKey(GetStatePrefix(-i) + GetTime()))
                    {
                        currentTimeLineIndex -= i;
                        SetTimeLineBarColor(GetStateID());
                        Debug.Log("--->OK");
                        break;
                    }
                }
                // If the shifted ID is still not in the tree, the index moves up one and the state
                // returns to State_Space.
                if (!TimeOdissey.Self.timeLineTree.ByID.ContainsKey(GetStateID()))
                {
                    currentTimeLineIndex ++;
                    SetTimeLineBarColor(GetStateID());
                    TimeOdissey.Self.StateManager.Change<State_Space>();
                }
            }

            if (Input.GetKey(KeyCode.RightArrow) && !TimeOdissey.Self.timeLineTree.HasPrev(GetStateID()))
            {
                TimeOdissey.Self.StateManager.Change<State_Space>();
                TimeOdisseyState._speed = 400f;
            }
        }
        else 
        {
            _timeMap.transform.localRotation = Quaternion.Euler(0, 0, GetAngle(lastTimeID));
        }
    }

    public int GetTime()
    {
        // Adding 3 undoes GetAngle's -3 offset, and the 15-degree bucket is counted back from 23,
        // so z = 342 gives bucket 23 and hour 0.
        int newTime = -((int)((_timeMap.transform.rotation.eulerAngles.z + 3) % 360 / (360 / 24.0)) - (24 - 1));
        if (newTime != _lastTime)
        {
            // The display is one-based, so hour 0 shows as 1.
            GameObject.Find("TimeText").GetComponent<TextMesh>().text = ""+(newTime+1);
            GameObject.Find("TimeText").renderer.material.color = Color.black;
        }
        return newTime;
    }

    public static int GetAngle(int time)
    {
        // Inverse of GetTime: hour 0 maps to 342 degrees and hour 23 to -3.
        return (24 - 1 - time) * 360 / 24 - 3;
    }

    public string GetStateID()
    {
        currentStateID = GetStatePrefix(0) + GetTime();
        return currentStateID;
    }
    public  string GetStatePrefix(int offset)
    {
        // Gives the letter for the current index plus offset, e.g. index 2 with offset -1 gives
        // "B".
        return "" + (char)(currentTimeLineIndex + (int)'A' + offset);
    }


    public static void SetCurrentsByStateID(string StateID)
    {
        // Splits an ID like "C12" into index 2 and hour 12; int.Parse throws if what remains is
        // not a number.
        char c = StateID.ToCharArray()[0];
        string s = StateID.Replace("" + c, "");
        int tempCurrentTimeLineIndex = c - (int)'A';
        int tempTime = int.Parse(s);
        Debug.Log("####----->" + tempCurrentTimeLineIndex + "." + tempTime);
        currentStateID = StateID;
        currentTimeLineIndex = tempCurrentTimeLineIndex;
        lastTimeID = tempTime;

        AdventureLogic.Self.ChangeStateOfElement("Main", StateID);

        GameObject.Find("TimeText").GetComponent<TextMesh>().text = "" + (tempTime + 1);

        SetTimeLineBarColor(StateID);
    }
    public static void SetTimeLineBarColor(string TimeStateID)
    {
        GameObject.Find("HudTimeBar").renderer.material.SetColor("_TintColor", TimeOdissey.Self.timeLineTreeView.GetColor(TimeStateID, 2.0f));
    }

    public void UpdateTimeMapPosition()
    {
        // Eases the map toward its timeline depth: t = 5 * deltaTime, about 0.083 at 60 frames per
        // second, is the share of the remaining gap covered each frame, and Lerp clamps t at 1.
        _timeMap.transform.localPosition = Vector3.Lerp(_timeMap.transform.localPosition, originalTimeLinePosition - Vector3.forward * (currentTimeLineIndex * 105f), 5f * Time.deltaTime);
    }

}

// Runs the game in-process as the host does: the host's scene builders and frame loop, fed with the
// same input lines, after clearing what an earlier game left in static fields.
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    public static StringWriter Output = new StringWriter();

    public static void Start(string scene)
    {
        if (ApplicationManager.Initialized) ApplicationManager.Clear();
        Engine.Reset();
        string prefs = Path.Combine(Path.GetTempPath(), "GameTests.PlayerPrefs.xml");
        File.Delete(prefs);
        Engine.PlayerPrefsFile = prefs;
        XMLScript.ScriptManager.Locator = new XMLScript.ScriptLocator();
        AccessibilityManager.Active = true;
        MainMenuScript.NEW_OR_LOAD = false;
        MainMenuScript.STATE = string.Empty;
        State_SpaceToTime.currentStateID = "A0";
        State_SpaceToTime.currentTimeLineIndex = 0;
        State_SpaceToTime.lastTimeID = 0;
        State_Space.LAST_STARBASE_ROTATION = Quaternion.identity;
        TimeOdisseyState._speed = 0;
        AnimatePlayer.Speed = 0;
        AnimateGuardia1.Calm = false;
        GameMenuScript.Hide();
        typeof(FirstTimeState).GetField("flag", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Output = new StringWriter();
        Console.SetOut(Output);
        Scenes.RegisterPrefabs();
        Engine.SceneLoader = Scenes.Build;
        Engine.LoadScene(scene);
    }

    public static void Play(params string[] lines)
    {
        Program.Play(lines);
    }

    // A new game past its opening line: the player stands where the start leaves him.
    public static void NewGame()
    {
        Start("game");
        Play("x135", "return", "x5");
    }

    // The text of the speech balloon on screen, with its wrapping undone.
    public static string Said()
    {
        GameObject text = GameObject.Find("BaloonText(Clone)");
        return text == null ? null : Regex.Replace(text.GetComponent<TextMesh>().text, @"\s+", " ");
    }

    // The element's current state ID.
    public static string StateOf(string elementID)
    {
        return AdventureLogic.Self.GetStateIDOfElement(elementID);
    }

    // Moves the focus with Tab until it is the action named, then chooses it with Return.
    public static void Choose(string action)
    {
        for (int i = 0; i < 8; i++)
        {
            SceneItemActionScript focus = AccessibilityManager.Self.GetFocus() as SceneItemActionScript;
            if (focus != null && focus.ActionString == action)
            {
                Play("return", "x5");
                return;
            }
            Play("tab", "x2");
        }
        throw new Exception("no action " + action + " to choose");
    }
}

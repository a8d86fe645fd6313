// The "game" scene through the host's scene builders and frame loop, driven by typed keys along
// the routes measured from a new game (see TestGame).
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game scene end to end. Each test starts a new game through TestGame and often jumps
/// the story straight to a time or element state through TimeOdissey and AdventureLogic. It then
/// feeds step strings to TestGame.Play and checks the current state, scene objects, what is said
/// and the captured output. The helpers below read shared static game state, so every assertion
/// sees the game exactly as the last Play or Choose left it. Output is counted before and after a
/// stretch of play, so earlier lines do not disturb the check.
/// </summary>
public class GameJobTests
{
    /// <summary>
    /// Goes through the stub's GameObject.Find, which skips destroyed objects, so a destroyed item
    /// reads as null; several tests assert on that.
    /// </summary>
    static GameObject Go(string name) => GameObject.Find(name);
    static IState Current => TimeOdissey.Self.StateManager.Current;
    static SubGameInventory Inventory => AdventureLogic.Self.LogicInventory;
    /// <summary>
    /// Counts literal occurrences in everything captured so far. Regex.Escape keeps parentheses and
    /// commas literal, as in "WriteEvent(SCENEITEM_vaso,DROP_SCENEITEM_rametto)".
    /// </summary>
    static int Count(string text) => Regex.Matches(TestGame.Output.ToString(), Regex.Escape(text)).Count;
    /// <summary>
    /// The station is the object p1; walking changes its local z angle in degrees, and tests
    /// compare this value before and after.
    /// </summary>
    static float StationAngle => Go("p1").transform.localRotation.eulerAngles.z;

    // Walks a measured route, stands in the object reached, opens its actions and chooses one.
    static void Act(string route, string action)
    {
        TestGame.Play(route, "x90", "return", "x10");
        TestGame.Choose(action);
    }

    [Fact]
    public void NewGameStartsEverything()
    {
        TestGame.Start("game");
        TestGame.Play("x90");
        Assert.Null(TestGame.Said());
        Assert.True(ApplicationManager.Initialized);
        Assert.NotNull(ApplicationManager.Services.Get<IEventManager>());
        // Nineteen scriptable elements are active, and each must stand in the first state named by
        // its own logic definition.
        Assert.Equal(19, AdventureLogic.Self.ActiveScriptableElements.Count);
        foreach (var element in AdventureLogic.Self.ActiveScriptableElements)
            Assert.Equal(element.Value.GetScriptableLogic().Def.FirstState, TestGame.StateOf(element.Key));
        Assert.Equal("A0", TestGame.StateOf("Main"));
        Assert.Equal("1", TestGame.StateOf("SCENEITEM_vaso"));
        // Assert.Equal on arrays compares element by element, so the order PRENDI then GUARDA is
        // part of the check.
        Assert.Equal(new[] { "PRENDI", "GUARDA" }, ((SceneItem)AdventureLogic.Self.ActiveScriptableElements["SCENEITEM_rametto"]).GetActions());
        Assert.NotNull(Go("TimeMap"));
        Assert.NotNull(Go("A5_node"));
        Assert.NotNull(Go("B4_node"));
        Assert.NotNull(Go("Inventory"));
        Assert.IsType<State_Space>(Current);
        TestGame.Play("x45");
        Assert.Contains("HA FUNZIONATO", TestGame.Said());
    }

    [Fact]
    public void WalkingTurnsTheStationWithInertia()
    {
        TestGame.NewGame();
        float angle = StationAngle;
        TestGame.Play("right x90");
        Assert.NotEqual(angle, StationAngle);
        Assert.True(TimeOdisseyState._speed > 0);
        Assert.True(Go("Player").animation.IsPlaying("walk"));
        // The player faces yaw 270 while walking right, compared to one decimal place.
        Assert.Equal(270, Go("Player").transform.rotation.eulerAngles.y, 1);
        // Step sounds are counted over equal stretches, once at low speed and once after the speed
        // has passed 1400 and the run animation plays. Fast must be at least 15 and more than
        // twice slow, so the step rate follows the speed.
        int slow = Count("Sound: k");
        TestGame.Play("right x60");
        slow = Count("Sound: k") - slow;
        TestGame.Play("right x210");
        Assert.True(TimeOdisseyState._speed > 1400);
        Assert.True(Go("Player").animation.IsPlaying("run"));
        int fast = Count("Sound: k");
        TestGame.Play("right x60");
        fast = Count("Sound: k") - fast;
        Assert.True(fast >= 15 && fast > 2 * slow, $"sounds in 2 s: {slow} slow, {fast} fast");
        TestGame.Play("x60");   // released: the station coasts and slows down
        // After the key is released the speed must fall into the range 0 to 300 and the state
        // stays State_Space.
        Assert.InRange(TimeOdisseyState._speed, 0, 300);
        Assert.IsType<State_Space>(Current);
    }

    [Fact]
    public void TimeTravelAlongAndAcrossTimelines()
    {
        TestGame.NewGame();
        TimeLineTree tree = TimeOdissey.Self.timeLineTree;
        // A5 has neighbours on both sides, A0 has no next and A11 has no previous. A4 is the only
        // fork checked and B4 the only join.
        Assert.True(tree.HasNext("A5") && tree.HasPrev("A5"));
        Assert.False(tree.HasNext("A0"));
        Assert.False(tree.HasPrev("A11"));
        Assert.True(tree.HasTimeLineFork("A4"));
        Assert.False(tree.HasTimeLineFork("A5"));
        Assert.True(tree.HasTimeLineJoin("B4"));
        Assert.False(tree.HasTimeLineJoin("A5"));

        // Jumps straight to A5 so that the long walk right leads into time travel (State_TimeDX)
        // instead of only turning the station.
        TimeOdissey.Self.ChangeMainState("A5");
        TestGame.Play("right x560");
        Assert.IsType<State_TimeDX>(Current);
        Quaternion turned = Go("TimeMap").transform.localRotation;
        // Sets the map to the angle GetAngle gives for hour 23 and expects GetTime to read 23
        // back. It then restores the turned rotation so the travel goes on from where the walk
        // left it.
        Go("TimeMap").transform.localRotation = Quaternion.Euler(0, 0, State_SpaceToTime.GetAngle(23));
        Assert.Equal(23, ((State_SpaceToTime)Current).GetTime());   // the map's last hour
        Go("TimeMap").transform.localRotation = turned;
        float map = Go("TimeMap").transform.rotation.eulerAngles.z;
        string shown = Go("TimeText").GetComponent<TextMesh>().text;
        // Walking on during the travel must both turn the map and change the shown time text.
        TestGame.Play("right x45");
        Assert.NotEqual(map, Go("TimeMap").transform.rotation.eulerAngles.z);
        Assert.NotEqual(shown, Go("TimeText").GetComponent<TextMesh>().text);
        TestGame.Play("x10");
        Assert.IsType<State_Space>(Current);
        string reached = TestGame.StateOf("Main");
        // Travel ends somewhere between A6 and A9, and the static currentStateID must agree with
        // the Main element's state.
        Assert.Matches("^A[6-9]$", reached);
        Assert.Equal(reached, State_SpaceToTime.currentStateID);

        // Up at the fork A4 (the guard of A3 calmed, timeline B opened) goes over to timeline B.
        TestGame.NewGame();
        TimeOdissey.Self.ChangeMainState("A3");
        AdventureLogic.Self.ChangeStateOfElement("SCENEITEM_guardia1", "calm");
        TimeOdissey.Self.ActivateTimeLine("B");
        // Holding right and up together is what takes the branch at the fork. This only works with
        // the A3 guard calm and timeline B active, as set just above.
        TestGame.Play("right up x570", "x10");
        Assert.IsType<State_Space>(Current);
        Assert.StartsWith("B", TestGame.StateOf("Main"));

        // Left from B5 runs back along B and joins A at A4.
        TestGame.NewGame();
        TimeOdissey.Self.ActivateTimeLine("B");
        TimeOdissey.Self.ChangeMainState("B5");
        TestGame.Play("left x600", "x60");
        Assert.Equal("A4", TestGame.StateOf("Main"));
    }

    [Fact]
    public void RoomsAndDoors()
    {
        TestGame.NewGame();
        TestGame.Play("left x182", "x90", "down", "", "x60");
        Assert.IsType<State_Sgabuzzino>(Current);
        TestGame.Play("down", "", "x10");
        Assert.IsType<State_Space>(Current);

        TestGame.NewGame();
        // This door refuses with the camera message and the state stays State_Space.
        Act("left x239", "APRI");
        Assert.Contains("Le telecamere sono in funzione", TestGame.Said());
        Assert.IsType<State_Space>(Current);

        TestGame.NewGame();
        Act("right x255", "APRI");
        Assert.Contains("valido solo dal 11 al 18 Aprile", TestGame.Said());
        Assert.IsType<State_Space>(Current);

        TestGame.NewGame();
        TimeOdissey.Self.ChangeMainState("A10");
        Act("right x255", "APRI");
        Assert.IsType<State_Laboratorio>(Current);
        TestGame.Play("x10");
        // In the room Right moves the room, slowly, and leaves the station as it is.
        float angle = StationAngle;
        Vector3 room = Go("laboratorio").transform.position;
        TestGame.Play("right x60");
        Assert.NotEqual(room, Go("laboratorio").transform.position);
        Assert.Equal(angle, StationAngle);
        // Inside the room the speed stays between 0.1 and 15, far below the more than 1400 reached
        // in space.
        Assert.InRange(TimeOdisseyState._speed, 0.1f, 15);
    }

    [Fact]
    public void ActionsRunTheItemsScripts()
    {
        TestGame.NewGame();
        TimeOdissey.Self.ChangeMainState("B5");
        // From B5 this route ends at the alter ego, whose only action is PARLA.
        TestGame.Play("right x276", "x90");
        SceneItem ego = (SceneItem)AdventureLogic.Self.ActiveScriptableElements["SCENEITEM_alterEgo"];
        Assert.Equal(new[] { "PARLA" }, ego.GetActions());
        string[] said = { "Tu sei me", "La minaccia aliena arriva il 12 aprile", "Insieme possiamo fermarla" };
        // Each PARLA must add exactly one more event line, say the next phrase and raise the
        // element's state by one, from 1 to 3. The object must still exist before each talk, and
        // after the third it is gone.
        for (int i = 0; i < 3; i++)
        {
            Assert.NotNull(Go("SCENEITEM_alterEgo"));
            TestGame.Play("return", "x10");
            TestGame.Choose("PARLA");
            Assert.Equal(i + 1, Count("ADD EVENT -SCENEITEM_alterEgo-PARLA"));
            Assert.Equal(said[i], TestGame.Said());
            Assert.Equal("" + (i + 1), TestGame.StateOf("SCENEITEM_alterEgo"));
            TestGame.Play("x90");
        }
        Assert.Null(Go("SCENEITEM_alterEgo"));   // state 3 uses StateItemDeleted
    }

    [Fact]
    public void InventoryTakeCarryAndDrop()
    {
        TestGame.NewGame();
        // Taking the twig must put it in the inventory and its state at InInventory. Its scene
        // object is moved under Inventory and gets ViewSubGameInventoryScript.
        Act("right x158", "PRENDI");
        TestGame.Play("x30");
        Assert.True(Inventory.HasItem("SCENEITEM_rametto"));
        Assert.Equal("InInventory", TestGame.StateOf("SCENEITEM_rametto"));
        GameObject icon = Go("SCENEITEM_rametto");
        Assert.Equal("Inventory", icon.transform.parent.name);
        Assert.NotNull(icon.GetComponent<ViewSubGameInventoryScript>());

        TestGame.Play("return", "x10");          // the icon has the focus: its actions
        TestGame.Choose("USA");
        TestGame.Play("x10");
        Assert.Equal("AccessibileCurrentIndicator", icon.transform.parent.name);   // carried

        TestGame.Play("right x150", "x90", "return", "x10");   // to the vase, and drop it there
        // Dropping on the vase writes exactly one event, removes the twig from the inventory and
        // destroys its object. It also moves the vase to state 3 and turns on the foliage
        // renderer.
        Assert.Equal(1, Count("WriteEvent(SCENEITEM_vaso,DROP_SCENEITEM_rametto)"));
        Assert.False(Inventory.HasItem("SCENEITEM_rametto"));
        Assert.Null(Go("SCENEITEM_rametto"));
        Assert.Equal("3", TestGame.StateOf("SCENEITEM_vaso"));
        Assert.True(Go("vaso_foliage_dynamic").renderer.enabled);   // SceneItem_vaso.StartGrow
    }

    [Fact]
    public void SpeechAndDialogue()
    {
        TestGame.NewGame();
        // A long phrase must be wrapped, so the balloon text holds a newline. Accessibility stays
        // off while the line is shown and comes back once nothing is said.
        TimeOdissey.Self.Say("Una frase piuttosto lunga da andare a capo nel fumetto");
        TestGame.Play("x2");
        Assert.Equal("Una frase piuttosto lunga da andare a capo nel fumetto", TestGame.Said());
        Assert.Contains("\n", Go("BaloonText(Clone)").GetComponent<TextMesh>().text);
        Assert.False(AccessibilityManager.Active);
        TestGame.Play("x120");
        Assert.Null(TestGame.Said());
        Assert.True(AccessibilityManager.Active);

        TimeOdissey.Self.StartDialogue("Dialogue_Player_Guardia_2");
        TestGame.Play("x15");
        Assert.Equal("Alt! Nessuno passa di qui!", TestGame.Said());
        TestGame.Play("return", "x15");
        Assert.Equal("Sono solo di passaggio...", TestGame.Said());
        Assert.Null(Go("Baloon(Clone)"));
        TestGame.Play("return", "x15");        // the '*' phrase runs its script
        Assert.Equal("ALT", Go("Baloon(Clone)").transform.FindChild("Text").GetComponent<TextMesh>().text);
        TestGame.Play("space", "x15");
        Assert.Equal("Se ti muovi sparo!", TestGame.Said());
        Assert.False(AccessibilityManager.Active);
        TestGame.Play("x60");
        Assert.Null(TestGame.Said());
        Assert.True(AccessibilityManager.Active);
    }

    [Fact]
    public void IdleHintsFitTheTime()
    {
        TestGame.NewGame();
        // For each time, the hint must not come during the first x140 and must come within the
        // next x15, logging exactly one more HINT. The closing steps end the round before the next
        // time is set.
        foreach (var (time, hint) in new[] { ("A0", "Qualcosa mi dice"), ("A1", "Farei volentieri un bel giro"),
                 ("A5", "Sono su una nuova linea temporale"), ("A7", "Nell'altra linea temporale"), ("B5", "Anche qui") })
        {
            TimeOdissey.Self.ChangeMainState(time);
            int hints = Count("HINT");
            TestGame.Play("x140");
            Assert.Null(TestGame.Said());
            TestGame.Play("x15");
            Assert.Equal(hints + 1, Count("HINT"));
            Assert.Contains(hint, TestGame.Said());
            TestGame.Play("x10", "return", "x5");
        }
    }

    [Fact]
    public void MenuSavesAndExits()
    {
        TestGame.NewGame();
        Act("right x158", "PRENDI");
        TestGame.Play("escape", "x10");
        // The menu's two buttons are gm0 for SAVE and gm1 for EXIT. Nothing is stored under STATES
        // before return is pressed on the first.
        Assert.Equal("SAVE", Go("gm0").GetComponent<GameMenuBtScript>().Function);
        Assert.Equal("EXIT", Go("gm1").GetComponent<GameMenuBtScript>().Function);
        Assert.False(PlayerPrefs.HasKey("STATES"));
        TestGame.Play("return", "x10");
        // The save is a PlayerState written as XML under the key STATES. It is read back with
        // XmlSerializer to check time, timelines, inventory, element states and the state class.
        var saved = (PlayerState)new System.Xml.Serialization.XmlSerializer(typeof(PlayerState))
            .Deserialize(new System.IO.StringReader(PlayerPrefs.GetString("STATES")));
        Assert.Equal("A0", saved.CurrentTimeLineState);
        Assert.Equal("A", saved.ActiveTimeLines);
        Assert.Contains("SCENEITEM_rametto", saved.CurrentInventoryState);
        Assert.Contains("SCENEITEM_rametto:InInventory", saved.CurrentAdventureElementsState);
        Assert.Equal("State_Space", saved.StateClassName);

        // Tab moves from gm0 to gm1, so return here is EXIT, which loads MainMenu.
        TestGame.Play("escape", "x10", "tab", "x5", "return", "x5");
        Assert.Equal("MainMenu", Engine.LoadedLevel);
        Assert.NotNull(Go("NEW").GetComponent<MainMenuScript>());
    }

    [Fact]
    public void LoadRestoresTheSavedGame()
    {
        TestGame.NewGame();
        TimeOdissey.Self.ActivateTimeLine("B");
        TimeOdissey.Self.ChangeMainState("A2");
        TestGame.Play("left x182", "x90", "down", "", "x60");   // the store room
        Act("right x60", "PRENDI");                               // the knife
        TestGame.Play("escape", "x10", "return", "x10");          // SAVE
        float angle = StationAngle;
        TestGame.Play("left x60", "x90", "down", "", "x10", "right x60");   // out of the room, further on, another day
        // Time, place and station angle are all changed after the save, so the checks below can
        // only pass if loading restores them.
        TimeOdissey.Self.ChangeMainState("A6");
        Assert.NotEqual(angle, StationAngle);
        TestGame.Play("escape", "x10", "tab", "x5", "return", "x5");   // EXIT to the main menu
        TestGame.Play("x2", "tab", "x2", "return", "x5");             // LOAD
        Assert.Equal("game", Engine.LoadedLevel);
        Assert.True(TimeOdissey.Self.timeLineTree.TimeLinesActive["B"]);
        Assert.Equal("A2", TestGame.StateOf("Main"));
        Assert.Equal("A2", State_SpaceToTime.currentStateID);
        Assert.True(Inventory.HasItem("SCENEITEM_coltellino"));
        Assert.Equal("InInventory", TestGame.StateOf("SCENEITEM_coltellino"));
        Assert.Equal(angle, StationAngle, 1);
        Assert.IsType<State_Sgabuzzino>(Current);

        TestGame.Play("F1", "", "x5");   // the built-in test state
        Assert.Equal("B5", TestGame.StateOf("Main"));
        Assert.True(TimeOdissey.Self.timeLineTree.TimeLinesActive["C"]);
        Assert.True(Inventory.HasItem("SCENEITEM_tesserino"));
        Assert.Equal("InInventory", TestGame.StateOf("SCENEITEM_tesserino"));
        Assert.IsType<State_Space>(Current);
    }

    [Fact]
    public void EndingsAtA11()
    {
        TestGame.NewGame();
        TimeOdissey.Self.ChangeMainState("A10");
        TestGame.Play("right x600");
        Assert.Equal("end_1", Engine.LoadedLevel);

        TestGame.NewGame();
        AdventureLogic.Self.ChangeStateOfElement("SCENEITEM_alterEgo", "3");
        TimeOdissey.Self.ChangeMainState("A10");
        TestGame.Play("right x600");
        Assert.Equal("end_2", Engine.LoadedLevel);
        // Return on the ending screen goes back to MainMenu.
        TestGame.Play("x30", "return", "x5");
        Assert.Equal("MainMenu", Engine.LoadedLevel);
    }

    [Fact]
    public void CharactersStopThePlayer()
    {
        // The angry guard of A3 stops the player, talks, draws his weapon and shoots him when he runs away.
        TestGame.NewGame();
        TimeOdissey.Self.ChangeMainState("A3");
        TestGame.Play("left x268", "x120");
        Assert.Equal("Alt! Nessuno passa di qui!", TestGame.Said());
        // The drawn weapon is a clone parented to the guard's arm bone ArmSx3_Guardia1.
        Assert.Equal("ArmSx3_Guardia1", Go("Weapon(Clone)").transform.parent.name);
        TestGame.Play("right x520");   // a bullet reaches him
        // Being shot loads MainMenu, the same level that EXIT loads.
        Assert.Equal("MainMenu", Engine.LoadedLevel);

        // Calmed, he does none of it.
        TestGame.NewGame();
        TimeOdissey.Self.ChangeMainState("A3");
        ((SceneItem_guardia1)AdventureLogic.Self.ActiveScriptableElements["SCENEITEM_guardia1"]).Calm();
        TestGame.Play("left x268", "x120");
        Assert.Null(TestGame.Said());
        Assert.Null(Go("Weapon(Clone)"));

        // The guard of A1, talked to, is scared by the rubber spider from the lodgings and drops his badge.
        TestGame.NewGame();
        TimeOdissey.Self.ChangeMainState("A1");
        TestGame.Play("left x207", "x90", "down", "", "x60");
        Act("right x80", "PRENDI");
        TestGame.Play("left x85", "x90", "down", "", "x10");
        Act("left x268", "PARLA");
        // Talking moves the guard to state 1a, which the spider then moves on to 2.
        Assert.Equal("1a", TestGame.StateOf("SCENEITEM_guardia"));
        TestGame.Play("x90", "tab", "x5", "return", "x10");   // the spider's icon
        TestGame.Choose("USA");
        TestGame.Play("tab", "x5", "return", "x10");          // dropped on the guard
        Assert.Equal("2", TestGame.StateOf("SCENEITEM_guardia"));
        // The dropped badge is checked through its parent, which is now the guard's object.
        Assert.Equal("SCENEITEM_guardia", Go("SCENEITEM_tesserino").transform.parent.name);

        // At A8 Spock holds the player back: no running, no time travel.
        TestGame.NewGame();
        TimeOdissey.Self.ChangeMainState("A8");
        TestGame.Play("right x300");
        // A walk that reaches time travel elsewhere keeps the speed between 1 and 80 here, and the
        // state stays State_Space.
        Assert.InRange(TimeOdisseyState._speed, 1, 80);
        Assert.IsType<State_Space>(Current);
        // Talked to, he sends the player on to A9, whence time travel goes on.
        Act("right x2500", "PARLA");
        Assert.Equal("Non e' logico essere qui oggi", TestGame.Said());
        Assert.Equal("A9", TestGame.StateOf("Main"));
        // After the talk has moved the game to A9, the same walk right now reaches A10.
        TestGame.Play("x90", "right x560", "x30");
        Assert.Equal("A10", TestGame.StateOf("Main"));
    }
}

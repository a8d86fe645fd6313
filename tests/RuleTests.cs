// Rules of variables, inventory, saved games, keyboard focus, text helpers and parameter tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// Most facts reset Engine or ApplicationManager first, so that static state left by an earlier
/// test does not carry into the next one.
/// </summary>
public class RuleTests
{
    [Fact]
    public void VariablesStoreDefaultsAddAndCompareAsNumbers()
    {
        // Clearing first lets Initialize start from a fresh application even when an earlier test
        // left it initialized.
        if (ApplicationManager.Initialized) ApplicationManager.Clear();
        ApplicationManager.Initialize();
        // A bare ScriptLocator with no external locators is installed as the static
        // ScriptManager.Locator before the VariableManager is created.
        XMLScript.ScriptManager.Locator = new XMLScript.ScriptLocator();
        VariableManager v = new VariableManager();
        // Get returns the supplied default ("d") only while the name is unset; once Set has run,
        // the stored text wins.
        Assert.Equal("d", v.Get("x", "d"));
        v.Set("x", "other");
        Assert.Equal("other", v.Get("x", "d"));
        // An unset variable compares as 0, and the comparison stores that 0.
        Assert.True(v.IsGreater("unset", -1));
        // IsGreater is strict: the stored 0 is greater than -1 but not greater than 0.
        Assert.False(v.IsGreater("unset", 0));
        Assert.True(v.IsEquals("unset", "0"));
        // The 0 stored by the comparisons now hides the default "d".
        Assert.Equal("0", v.Get("unset", "d"));
        // Add returns the new sum as a float (0 + 3 = 3) and writes it back as the text "3".
        Assert.Equal(3f, v.Add("unset", 3));
        Assert.Equal("3", v.Get("unset", null));
        Assert.True(v.IsEquals("unset", 3));
        // A string operand is parsed as a number. So 3 > "2" holds and 3 > "10" fails, whereas a
        // text comparison would put "3" after "10".
        Assert.True(v.IsGreater("unset", "2"));
        Assert.False(v.IsGreater("unset", "10"));
        // Unparsable text never compares and is not added to.
        v.Set("t", "abc");
        Assert.False(v.IsEquals("t", 0));
        Assert.False(v.IsGreater("t", -1));
        // An unparsable right-hand operand also makes the comparison false, even though "unset"
        // holds 3.
        Assert.False(v.IsEquals("unset", "abc"));
        v.Add("t", 1);
        // Adding unparsable text leaves the value at 3, as the next asserts show.
        v.Add("unset", "abc");
        Assert.Equal("abc", v.Get("t", null));
        Assert.Equal("3", v.Get("unset", null));
        // 3 + 2 = 5, which shows that the failed Add above left the stored number untouched.
        Assert.Equal(5f, v.Add("unset", 2));
        Assert.True(v.IsEquals("unset", 5));
        // A name that parses as a number stands for that number.
        v.Set("7", "1");
        // The stored "1" is ignored here: the name "7" is read as the number 7, so 7 > 5 and 7 ==
        // 7.
        Assert.True(v.IsGreater("7", 5));
        Assert.True(v.IsEquals("7", 7));

        // MathOperatorManager compares two texts as numbers, so "10" is greater than "9".
        MathOperatorManager math = new MathOperatorManager();
        Assert.True(math.IsGreater("10", "9"));
        Assert.False(math.IsGreater("9", "10"));
        // Here "abc" on the left counts as 0 (0 > -1 holds, 0 > 0 fails), unlike a stored "abc" in
        // VariableManager, which never compares.
        Assert.True(math.IsGreater("abc", "-1"));
        Assert.False(math.IsGreater("abc", "0"));
    }

    [Fact]
    public void InventoryKeepsOneItemPerNameIgnoringCaseAndSignalsPushAndPop()
    {
        Engine.Reset();
        SubGameInventory inv = new SubGameInventory();
        List<string> log = new List<string>();
        // Each handler logs "+" or "-" with the item name, so the order of push and pop signals
        // can be checked.
        inv.OnPush += i => log.Add("+" + i.Name);
        inv.OnPop += i => log.Add("-" + i.Name);
        inv.AddItemByName("Key");
        // "KEY" matches "Key" ignoring case, so no second item is added, no second push fires and
        // the first spelling is kept.
        inv.AddItemByName("KEY");
        inv.AddItemByName("map");
        Assert.Equal(new[] { "+Key", "+map" }, log);
        Assert.True(inv.HasItem("key"));
        Assert.False(inv.HasNotItem("kEy"));
        Assert.False(inv.HasItem("coin"));
        Assert.True(inv.HasNotItem("coin"));
        // Serialize writes the names in the order they were added, each followed by a comma, hence
        // the trailing comma.
        Assert.Equal("Key,map,", inv.Serialize());
        // Removing a name that is not held raises no pop signal.
        inv.RemoveItemByName("nothing");
        // "MAP" removes "map" ignoring case and fires exactly one pop.
        inv.RemoveItemByName("MAP");
        Assert.Equal(new[] { "+Key", "+map", "-map" }, log);
        Assert.True(inv.HasNotItem("map"));
        SubGameInventory copy = new SubGameInventory();
        // The input is "a,,b,A,Key,". The empty entry is skipped and "A" is dropped as a
        // case-insensitive duplicate of "a", leaving "a,b,Key,".
        copy.Unserialize("a,,b,A," + inv.Serialize());
        Assert.Equal("a,b,Key,", copy.Serialize());
    }

    /// <summary>
    /// Round-trips the state through XmlSerializer text, so the test checks that the saved fields
    /// survive the written form and not only the object in memory.
    /// </summary>
    static PlayerState ThroughXml(PlayerState ps)
    {
        XmlSerializer s = new XmlSerializer(typeof(PlayerState));
        StringWriter w = new StringWriter();
        s.Serialize(w, ps);
        return (PlayerState)s.Deserialize(new StringReader(w.ToString()));
    }

    [Fact]
    public void SavedPlayerStateRestoresTimeLinesInventoryElementsRotationAndStateClass()
    {
        TestGame.Start("game");
        TestGame.Play("x5");
        // Activating C alongside the already active A makes the save list "A,C".
        TimeOdissey.Self.ActivateTimeLine("C");
        State_SpaceToTime.SetCurrentsByStateID("A7");
        AdventureLogic.Self.LogicInventory.AddItemByName("SCENEITEM_rametto");
        AdventureLogic.Self.ChangeStateOfElement("SCENEITEM_rametto", "InInventory");
        AdventureLogic.Self.ChangeStateOfElement("SCENEITEM_guardia", "1a");
        // A z angle of 40 is what the restore must bring back, both as LastStationRotation and on
        // the object "p1".
        State_Space.LAST_STARBASE_ROTATION = Quaternion.Euler(0, 180, 40);
        // After this change the save records the state's type name in StateClassName.
        TimeOdissey.Self.StateManager.Change<State_TimeDX>();
        // Speed 12 is saved as PlayerSpeed and later restored into AnimatePlayer.Speed.
        TimeOdisseyState._speed = 12;
        PlayerState saved = ThroughXml(PlayerState.Serialize());
        Assert.Equal("A,C", saved.ActiveTimeLines);
        Assert.Equal("A7", saved.CurrentTimeLineState);
        Assert.Equal("SCENEITEM_rametto,", saved.CurrentInventoryState);
        // Elements are saved as "id:state," pairs, and Main holds the time-line state A7.
        Assert.Contains("Main:A7,", saved.CurrentAdventureElementsState);
        Assert.Contains("SCENEITEM_guardia:1a,", saved.CurrentAdventureElementsState);
        Assert.Equal("State_TimeDX", saved.StateClassName);

        // Restarting gives the default state class State_Space, so the values checked below can
        // only come from the restore.
        TestGame.Start("game");
        TestGame.Play("x5");
        Assert.Equal("State_Space", PlayerState.Serialize().StateClassName);
        // Unserialize applies the saved values to the running game; serializing again must
        // reproduce them.
        PlayerState.Unserialize(saved);
        PlayerState again = PlayerState.Serialize();
        Assert.Equal(saved.ActiveTimeLines, again.ActiveTimeLines);
        Assert.Equal("A7", again.CurrentTimeLineState);
        Assert.Equal("A7", TestGame.StateOf("Main"));
        Assert.Equal(saved.CurrentInventoryState, again.CurrentInventoryState);
        Assert.Equal(saved.CurrentAdventureElementsState, again.CurrentAdventureElementsState);
        // The rotation is saved as text of the z angle and is compared to 2 decimal places.
        Assert.Equal(40f, float.Parse(again.LastStationRotation), 2);
        Assert.Equal(40f, GameObject.Find("p1").transform.localRotation.eulerAngles.z, 2);
        Assert.Equal("State_TimeDX", again.StateClassName);
        Assert.Equal(12f, again.PlayerSpeed);
        Assert.Equal(12f, AnimatePlayer.Speed);

        // Changing the element stops the others and lets them go; it saves with no time line active and no element.
        foreach (string id in new List<string>(TimeOdissey.Self.timeLineTree.TimeLinesActive.Keys))
            TimeOdissey.Self.timeLineTree.TimeLinesActive[id] = false;
        // An element name that matches nothing leaves ActiveScriptableElements empty.
        AdventureLogic.Self.ChangeElement("NoSuchElement");
        Assert.Empty(AdventureLogic.Self.ActiveScriptableElements);
        // With every time line off and no active element, both fields are saved as empty strings
        // rather than null.
        PlayerState none = PlayerState.Serialize();
        Assert.Equal("", none.ActiveTimeLines);
        Assert.Equal("", none.CurrentAdventureElementsState);
    }

    /// <summary>
    /// Minimal focusable element: it has a fixed screen position, counts OK presses in Oks and
    /// ignores mouse calls, while AccessibilityFocus sets IsCurrent.
    /// </summary>
    class Spot : IAccessibilityFocusableElement
    {
        public string Id; public Vector2 At; public int Oks;
        public Spot(string id, float x, float y) { Id = id; At = new Vector2(x, y); }
        public bool IsCurrent { get; set; }
        public Vector2 ScreenCoordinates { get { return At; } }
        public void OnAccessibilityKeyOk() { Oks++; }
        public void OnAccessibilityMousePressing() { }
        public void OnAccessibilityMouseDown() { }
        public void OnAccessibilityMouseUp() { }
        public void Disable() { }
    }

    /// <summary>
    /// Steps one frame with the key held, lets focus read a fresh AccessibilityKeyboard, then steps
    /// a frame with no keys so the key is released before the next Press.
    /// </summary>
    static void Press(AccessibilityFocus focus, KeyCode key)
    {
        Engine.SetInput(new[] { key }, new int[0], Vector3.zero, "");
        Engine.Step();
        focus.UpdateFocus(new AccessibilityKeyboard());
        Engine.SetInput(new KeyCode[0], new int[0], Vector3.zero, "");
        Engine.Step();
    }

    [Fact]
    public void TabWalksElementsTopRowFirstThenLeftToRightAndWraps()
    {
        Engine.Reset();
        Spot low = new Spot("low", 0, 0), topRight = new Spot("topRight", 50, 10), topLeft = new Spot("topLeft", -50, 10);
        // Higher y sorts first: topRight (y 10) before low (y 0) gives -1. Within a row x decides:
        // topRight (x 50) after topLeft (x -50) gives 1.
        Assert.Equal(-1, AccessibilityFocus.ComparisonByPos(topRight, low));
        Assert.Equal(1, AccessibilityFocus.ComparisonByPos(topRight, topLeft));
        AccessibilityFocus focus = new AccessibilityFocus();
        focus.AddElement(low);
        focus.AddElement(topRight);
        focus.AddElement(topLeft);
        // Adding low a second time leaves the count at 3.
        focus.AddElement(low);
        Assert.Equal(3, focus.GetElementsCount());
        List<string> seen = new List<string>();
        // The sorted order is topLeft, topRight, low; the three Tabs visit topRight and low, then
        // wrap back to topLeft.
        for (int i = 0; i < 3; i++)
        {
            Press(focus, KeyCode.Tab);
            seen.Add(((Spot)focus.CurrentElement).Id);
        }
        Assert.Equal(new[] { "topRight", "low", "topLeft" }, seen);
        // Only the last focused element keeps IsCurrent; moving on clears it on the previous one.
        Assert.True(topLeft.IsCurrent);
        Assert.False(low.IsCurrent);
        Assert.False(topRight.IsCurrent);
    }

    [Theory]
    [InlineData(KeyCode.LeftArrow, "left")]
    [InlineData(KeyCode.RightArrow, "right")]
    [InlineData(KeyCode.UpArrow, "up")]
    [InlineData(KeyCode.DownArrow, "down")]
    public void ArrowsMoveToTheNearestElementOnThatSide(KeyCode key, string expected)
    {
        Engine.Reset();
        Spot center = new Spot("center", 0, 0);
        AccessibilityFocus focus = new AccessibilityFocus();
        foreach (Spot s in new[] { new Spot("farUp", -1, 40), new Spot("left", -10, 0), new Spot("farLeft", -20, -1),
            center, new Spot("right", 10, 5), new Spot("up", 0, 10), new Spot("down", 0, -10), new Spot("farDown", 2, -30) })
            focus.AddElement(s);
        // Starting focus at center puts the measuring point at (0, 0).
        focus.SetCurrent(center);
        // On each side the closer element wins, e.g. LeftArrow picks left at 10 units over farLeft
        // at about 20, and UpArrow picks up at 10 over farUp at about 40.
        Press(focus, key);
        Assert.Equal(expected, ((Spot)focus.CurrentElement).Id);
        // Moving away clears IsCurrent on center.
        Assert.False(center.IsCurrent);
        // With nothing on that side the focus stays.
        AccessibilityFocus lone = new AccessibilityFocus();
        lone.AddElement(center);
        lone.SetCurrent(center);
        Press(lone, key);
        Assert.True(center.IsCurrent);
        Assert.Same(center, lone.CurrentElement);
    }

    [Fact]
    public void OkSelectsALoneElementAndForeignElementsAreIgnored()
    {
        Engine.Reset();
        Spot only = new Spot("only", 3, 3), gone = new Spot("gone", 9, 9), stranger = new Spot("stranger", 0, 0);
        AccessibilityFocus focus = new AccessibilityFocus();
        focus.AddElement(only);
        focus.AddElement(gone);
        focus.SetCurrent(gone);
        // Removing the current element leaves only as the sole element; Return then focuses it and
        // calls its OK once.
        focus.RemoveElement(gone);
        Press(focus, KeyCode.Return);
        Assert.True(only.IsCurrent);
        Assert.False(gone.IsCurrent);
        Assert.Equal(1, only.Oks);
        Assert.Equal(0, gone.Oks);
        // SetCurrent with an element that was never added is ignored: the current element stays
        // only and stranger is not flagged.
        focus.SetCurrent(stranger);
        Assert.Same(only, focus.CurrentElement);
        Assert.False(stranger.IsCurrent);
        // Space acts as OK just like Return.
        Press(focus, KeyCode.Space);
        Assert.Equal(2, only.Oks);
        Assert.Equal(0, stranger.Oks);
        // A removed current element is current no more: OK reaches it no longer.
        focus.AddElement(gone);
        focus.SetCurrent(gone);
        focus.RemoveElement(gone);
        focus.AddElement(stranger);
        Press(focus, KeyCode.Return);
        // Whatever element OK now reaches, gone is neither called nor flagged.
        Assert.Equal(0, gone.Oks);
        Assert.False(gone.IsCurrent);
    }

    [Fact]
    public void WordWrapBreaksAtWidthHyphenatesLongWordsAndRestartsAfterNewlines()
    {
        // Breaks that WordWrap inserts use Environment.NewLine, so the expected strings are built
        // from it.
        string nl = Environment.NewLine;
        // At width 5, "aa bb" fills the line exactly and "cc" moves to the next.
        Assert.Equal("aa bb" + nl + "cc", CommonUtils.WordWrap("aa bb cc", 5));
        // A word longer than the width is cut to width - 1 characters plus a hyphen: "abc-", after
        // which "defg" fits in 4.
        Assert.Equal("abc-" + nl + "defg", CommonUtils.WordWrap("abcdefg", 4));
        // "ab " keeps its trailing space, then "abcdefgh" is cut into "abc-", "def-" and "gh".
        Assert.Equal("ab " + nl + "abc-" + nl + "def-" + nl + "gh", CommonUtils.WordWrap("ab abcdefgh", 4));
        // An existing hyphen is a break point, so "well-" fills 5 characters and "known " keeps
        // its space.
        Assert.Equal("well-" + nl + "known " + nl + "fact", CommonUtils.WordWrap("well-known fact", 6));
        // The "\n" already in the text restarts the count and is kept as it is, not replaced by
        // NewLine.
        Assert.Equal("aaaa\nbbbb", CommonUtils.WordWrap("aaaa\nbbbb", 5));
        Assert.Null(CommonUtils.WordWrap(null, 5));
    }

    [Fact]
    public void HtmlEscapeReplacesOnlyTheListedEntities()
    {
        // Each listed entity becomes its character; &br; becomes "\n" followed by "\r".
        Assert.Equal("\u00A0°´ÀÈÉÌÒÙÚÝàáèéìíòó\u2002\u2003'\n\r",
            CommonUtils.HTMLEscapeCharEncode("&nbsp;&deg;&acute;&Agrave;&Egrave;&Eacute;&Igrave;&Ograve;&Ugrave;&Uacute;&Yacute;"
                + "&agrave;&aacute;&egrave;&eacute;&igrave;&iacute;&ograve;&oacute;&ensp;&emsp;&apos;&br;"));
        // Entities not in the list (&amp;, &ugrave;, &lt;) stay as written, and case matters:
        // &AGRAVE; is kept while &agrave; becomes à.
        Assert.Equal("&amp;&ugrave;&lt;&AGRAVE; à", CommonUtils.HTMLEscapeCharEncode("&amp;&ugrave;&lt;&AGRAVE; &agrave;"));
        // Unlike WordWrap, a null input throws instead of returning null.
        Assert.Throws<NullReferenceException>(() => CommonUtils.HTMLEscapeCharEncode(null));
    }

    static ParamItem Item(string id, string value) { return new ParamItem { ID = id, Value = value }; }

    [Fact]
    public void ParamsFallBackToTheDefaultGroupAndSubstituteBracketedKeys()
    {
        Parameters p = new Parameters();
        ParamsGroup def = new ParamsGroup { ID = "Default", ParamsItems = new List<ParamItem> { Item("color", "red"), Item("size", "big") } };
        // G names Default as its fallback group.
        ParamsGroup g = new ParamsGroup { ID = "G", Default = "Default", ParamsItems = new List<ParamItem> {
            Item("size", "small"), Item("label", "[size] [color] [nokey]!") } };
        p.ParamsGroups.Add(def);
        p.ParamsGroups.Add(g);
        p.Initialize();
        // G has no color, so the lookup falls back to Default's "red"; G's own size overrides
        // Default's.
        Assert.Equal("red", g.GetValue("color"));
        Assert.Equal("small", g.GetValue("size"));
        Assert.Equal("big", def.GetValue("size"));
        // Brackets are substituted: [size] gives small from G and [color] gives red from Default.
        // [nokey] has no value, so only its brackets are dropped, leaving "nokey".
        Assert.Equal("small red nokey!", g.GetValue("label"));
        // GetValue returns an empty string for a missing key, while Get returns null, and a lookup
        // on Default never reaches into G.
        Assert.Equal(string.Empty, g.GetValue("missing"));
        Assert.Null(def.Get("label"));
        // SetValue writes only to G; Default does not gain the key.
        g.SetValue("fresh", "v");
        Assert.Equal("v", g.GetValue("fresh"));
        Assert.Null(def.Get("fresh"));
        g.SetValue("size", "tiny");
        Assert.Equal("tiny", g.GetValue("size"));
        Assert.Equal("big", def.GetValue("size"));

        // CreateFromCSV registers the new group in Parameters.LastCreated, which is why p is set
        // here and p.Get("C") finds it.
        Parameters.LastCreated = p;
        // Entries are split on ';' and the blank one is skipped. C falls back to G, whose size is
        // now "tiny", and through G to Default's color, giving "tiny-red".
        ParamsGroup c = ParamsGroup.CreateFromCSV("C", "G", "Speed=3; ;Text=[size]-[color];");
        Assert.Same(c, p.Get("C"));
        Assert.Equal("3", c.GetValue("speed"));
        Assert.Equal("tiny-red", c.GetValue("text"));
        Assert.Equal("red", c.GetValue("color"));
        // CSV keys are stored lowercased and the lookup is case-sensitive, so "Speed" finds
        // nothing while "speed" finds "3".
        Assert.Equal(string.Empty, c.GetValue("Speed"));
    }

    [Fact]
    public void ScriptInstanceParamsLowercaseKeysAndKeepOldOnes()
    {
        Engine.Reset();
        MVCScript.ScriptInstance s = new GameObject().AddComponent<MVCScript.ScriptInstance>();
        // The Params setter parses "key=value;" entries, lowercasing keys and skipping empty
        // entries; GetParam lowercases the asked name, so "SPEED" matches.
        s.Params = "Speed=3;Name=Bob;;";
        Assert.Equal("3", s.GetParam("SPEED", null));
        // A later assignment updates speed and keeps name from the earlier one.
        s.Params = "speed=4";
        Assert.Equal("4", s.GetParam("Speed", null));
        Assert.Equal("Bob", s.GetParam("name", null));
        // A missing key returns the supplied default.
        Assert.Equal(7, s.GetParam("missing", 7));
        // SetParam keeps the int 5 itself under the key "key", whereas values from Params come
        // back as text such as "3".
        s.SetParam("Key", 5);
        Assert.Equal(5, s.GetParam("kEY", null));
    }
}

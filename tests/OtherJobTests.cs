// The scenes through the host's loop with typed keys, the scripts and unused parts through their
// public calls on objects built here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test begins with TestGame.Start, and the helpers below read Camera.main and the singletons
/// when called, so they always act on the scene started last.
/// </summary>
public class OtherJobTests
{
    /// <summary>
    /// Gives the size of the camera's local rotation in degrees, not its direction: 2·acos(|w|)
    /// radians times 57.3. Abs treats q and -q alike, and Min keeps Acos from returning NaN when
    /// float error pushes |w| past 1. Example: w = 0.866 gives acos 0.5236, doubled 1.047, about 60
    /// degrees.
    /// </summary>
    static float CameraTurn() => 2 * (float)Math.Acos(Math.Min(1, Math.Abs(Camera.main.transform.localRotation.w))) * 57.3f;
    /// <summary>
    /// Yields null when nothing is focused or the focus is not a MainMenuScript, so a wrong focus
    /// fails the Equal checks with null instead of throwing.
    /// </summary>
    static string Focused() => (AccessibilityManager.Self.GetFocus() as MainMenuScript)?.Function;

    [Fact]
    public void MainMenuFocusAndChoices()
    {
        TestGame.Start("MainMenu");
        TestGame.Play("x2");
        // NEW holds the focus after the first two frames, before any key is typed.
        Assert.Equal("NEW", Focused());
        var path = new List<string>();
        // Each key is followed by 20 idle frames before the focus is read. The moves are not a
        // plain grid: up from INFO lands on HELP and left from HELP on LOAD.
        foreach (string key in new[] { "tab", "down", "right", "up", "left" })
        {
            TestGame.Play(key, "x20");
            path.Add(Focused());
        }
        Assert.Equal(new[] { "LOAD", "HELP", "INFO", "HELP", "LOAD" }, path);
        // After the loop LOAD has the focus, and the indicator object, found by its name as
        // spelled, must sit within 0.1 units of it.
        Vector3 indicator = GameObject.Find("AccessibileCurrentIndicator").transform.position;
        Assert.True((indicator - GameObject.Find("LOAD").transform.position).magnitude < 0.1f, "indicator at " + indicator);

        TestGame.Play("right", "x2", "return", "x30");   // HELP: the camera turns away
        Assert.True(CameraTurn() > 45, "help turn " + CameraTurn());
        TestGame.Play("escape", "x90");                   // Escape: back to the menu
        Assert.True(CameraTurn() < 10, "back turn " + CameraTurn());
        // CameraTurn cannot see direction, so the other way is only told apart from HELP's turn by
        // its size, over 90 instead of over 45 degrees.
        TestGame.Play("right", "x2", "return", "x30");    // INFO turns it the other way
        Assert.True(CameraTurn() > 90, "info turn " + CameraTurn());

        // The scene is restarted before each choice so the focus starts again on NEW: Return alone
        // picks NEW and loads intro, and tab then Return picks LOAD, loads game and leaves
        // NEW_OR_LOAD true.
        TestGame.Start("MainMenu");
        TestGame.Play("x2", "return", "x2");
        Assert.Equal("intro", Engine.LoadedLevel);
        TestGame.Start("MainMenu");
        TestGame.Play("x2", "tab", "x2", "return", "x2");
        Assert.Equal("game", Engine.LoadedLevel);
        Assert.True(MainMenuScript.NEW_OR_LOAD);
    }

    [Fact]
    public void CutscenesFollowTheirTimers()
    {
        TestGame.Start("intro");
        // By the 590 frames = 19.7 s noted below, a frame is about 1/30 s. Intro is still shown
        // after 209 frames and intro_2 after 211, which places intro's switch at about 7 s.
        TestGame.Play("x209");
        Assert.Equal("intro", Engine.LoadedLevel);
        TestGame.Play("x2");
        Assert.Equal("intro_2", Engine.LoadedLevel);
        TestGame.Play("x590");   // 19.7 s: all fourteen explosions, still intro_2
        Assert.Equal("intro_2", Engine.LoadedLevel);
        // ExplosionPlaceHolder0 through ExplosionPlaceHolder13 must each hold exactly one child.
        for (int i = 0; i < 14; i++)
            Assert.Equal(1, GameObject.Find("ExplosionPlaceHolder" + i).transform.childCount);
        // 602 frames after intro_2 began, about 20.1 s, intro_3 has replaced it. Another 140
        // frames, about 4.7 s, brings in game.
        TestGame.Play("x12");
        Assert.Equal("intro_3", Engine.LoadedLevel);
        TestGame.Play("x140");
        Assert.Equal("game", Engine.LoadedLevel);
    }

    /// <summary>
    /// Builds a named object at a world position with a renderer and a 1x1x1 box collider, then
    /// adds T last, so T's object already has both when T is added. The tests read T's renderer and
    /// aim the mouse at the object's centre.
    /// </summary>
    static T Add<T>(string name, Vector3 position) where T : Component
    {
        var go = new GameObject { name = name };
        go.transform.position = position;
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>().size = Vector3.one;
        return go.AddComponent<T>();
    }

    static string Mouse(Component c, string buttons = "")
    {
        Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
        return FormattableString.Invariant($"@{p.x:F0},{p.y:F0} {buttons}");
    }

    /// <summary>
    /// A property rather than a field, so each use asks the service locator again.
    /// </summary>
    static IEventManager Events => (IEventManager)ApplicationManager.Services.Get<IEventManager>();

    [Fact]
    public void PointerButtonsRaiseMouseEventsAndClicks()
    {
        TestGame.Start("intro");   // a camera at the origin looking along +z, and the services
        // All five buttons lie 10 units in front of the camera, 3 units apart, so their screen
        // points and colliders do not overlap.
        var hidden = Add<HiddenButtonScript>("Hidden", new Vector3(0, 0, 10));
        var standard = Add<StandardButtonScript>("Standard", new Vector3(3, 0, 10));
        var area = Add<eTivitiesActiveAreaScript>("Area", new Vector3(-3, 0, 10));
        var drag = Add<DraggableButtonScript>("Drag", new Vector3(0, 3, 10));
        var input = Add<InputTextScript>("Input", new Vector3(0, -3, 10));
        var log = new List<string>();   // each kind of event once, in the order first raised
        // The name plus suffix is logged only the first time, so a Pressing raised on many frames
        // counts once and the log keeps the order of first appearance.
        Action<object, string> note = (s, what) => { if (!log.Contains(((TouchButton)s).name + what)) log.Add(((TouchButton)s).name + what); };
        foreach (TouchButton b in new TouchButton[] { hidden, standard })
        {
            b.MouseDown += (s, e) => note(s, ".Down");
            b.MouseUp += (s, e) => note(s, ".Up");
            b.MouseUpOut += (s, e) => note(s, ".UpOut");
            b.MousePressing += (s, e) => note(s, ".Pressing");
        }
        // The mouse rests on Standard first, so Hidden has not yet had the mouse over it.
        TestGame.Play(Mouse(standard, "x2"));
        Assert.False(hidden.renderer.enabled);             // hidden until the mouse is over it
        TestGame.Play(Mouse(hidden, "x2"));
        Assert.True(hidden.renderer.enabled);
        // Three pressed frames over Hidden, then a release: Standard also reports UpOut for that
        // release, Hidden takes the focus and its OnClick event can be read.
        TestGame.Play(Mouse(hidden, "mouse0 x3"), Mouse(hidden, "x2"));
        Assert.Equal(new[] { "Hidden.Down", "Hidden.Pressing", "Hidden.Up", "Standard.UpOut" }, log);
        Assert.Same(hidden, AccessibilityManager.Self.GetFocus());
        Assert.True(Events.ReadEvent(hidden.gameObject, "OnClick"));

        // Standard is held for 20 frames and then released in place. The scale is read after the
        // release, while the mouse still rests on it.
        TestGame.Play(Mouse(standard, "mouse0 x20"), Mouse(standard));     // roll-over: a pressed button grows
        Assert.True(standard.transform.localScale.x > 1.08f, "scale " + standard.transform.localScale.x);
        // Two frames of hover, one pressed frame and a release, which is enough to focus the area
        // and raise OnClick under its name.
        TestGame.Play(Mouse(area, "x2"), Mouse(area, "mouse0"), Mouse(area, "x2"));
        Assert.Same(area, AccessibilityManager.Self.GetFocus());
        Assert.True(Events.ReadEvent("Area", "OnClick"));

        Vector3 home = drag.transform.position;              // a dragged button follows the mouse
        // The mouse is pressed on Drag and moved, still pressed, to Standard at x = 3. The 2.5
        // threshold allows Drag to trail the pointer a little.
        TestGame.Play(Mouse(drag, "x2"), Mouse(drag, "mouse0 x2"), Mouse(standard, "mouse0 x2"));
        Assert.True(drag.transform.position.x > 2.5f, "dragged to " + drag.transform.position);
        // With no button held for 40 frames, Drag must return within 0.1 of home. Standard shrinks
        // back under 1.01 even though the mouse stays over it, so the growth follows the press.
        TestGame.Play(Mouse(standard, "x40"));               // and goes back when released
        Assert.True((drag.transform.position - home).magnitude < 0.1f, "back at " + drag.transform.position);
        Assert.True(standard.transform.localScale.x < 1.01f, "rolled out " + standard.transform.localScale.x);

        bool entered = false;
        // No click selects the field first. The typed text reaches it with the keys alone.
        input.InputText += (s, e) => entered = true;
        TestGame.Play("type:hello", "return", "x2");   // Return types a newline: the text is entered
        Assert.True(entered);
        Assert.Equal("hello", input.InputString);

        // Disabling one button must take exactly one element out of the accessibility count, and
        // enabling it must put it back.
        int focusable = AccessibilityManager.Self.GetElementsCount();   // switched off and on, it is focusable again
        standard.enabled = false;
        Assert.Equal(focusable - 1, AccessibilityManager.Self.GetElementsCount());
        standard.enabled = true;
        Assert.Equal(focusable, AccessibilityManager.Self.GetElementsCount());
    }

    /// <summary>
    /// The parent is set before the components are added, so each component already sits under its
    /// parent when it is added.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject { name = name };
        if (parent != null) go.transform.parent = parent;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    [Fact]
    public void DecorativeScriptsMoveTurnFadeOrRemoveTheirObjects()
    {
        TestGame.Start("intro");
        // Every object is named after its script type and gets a MeshRenderer before the script.
        Func<Type, GameObject> make = t => Obj(t.Name, null, typeof(MeshRenderer), t);
        // DebrisScript is listed both here and under turned, so it must both move and rotate.
        var moved = new[] { typeof(DebrisScript), typeof(SinMove), typeof(RightArrowAnimation), typeof(TimeParticlesSctript) }.Select(make).ToArray();
        var turned = new[] { typeof(AutoRotate), typeof(BoatRollScript), typeof(DebrisScript) }.Select(make).ToArray();
        // Objects expected to be destroyed by the checks. Unity's overloaded == reports a
        // destroyed object as null.
        var gone = new List<GameObject> { make(typeof(AutoFadeOut)) };
        GameObject clock = Obj("Clock");
        // The three hands are children of Clock before ClockScript is added, under the names the
        // clock checks look up.
        foreach (string hand in new[] { "Clock_ArrH", "Clock_ArrM", "Clock_ArrS" }) Obj(hand, clock.transform);
        clock.AddComponent<ClockScript>();
        GameObject parallax = make(typeof(ParallaxScript));
        parallax.transform.position = new Vector3(1, 2, 3);
        GameObject trail = make(typeof(AddTrailScript));
        GameObject tinted = Obj("Tinted", null, typeof(MeshRenderer));
        tinted.AddComponent<TextMeshColor>().color = new Color(1, 0, 0, 1);
        GameObject music = make(typeof(MusicLoop));
        GameObject audio = Obj("Audio", null, typeof(AudioSource), typeof(DepreorizeAudioSource));
        var texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
        GameObject image = Obj("Image", null, typeof(MeshRenderer));
        image.AddComponent<ImagePlaneScript>().texture = texture;
        // The balloon comes from a resource prefab. Its text is set through its script and read
        // back from its child Text's TextMesh.
        GameObject baloon = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("ETivities/Common/Baloon"));
        baloon.GetComponent<eTivitiesBaloonScript>().Text = "Hi";
        TextMesh baloonText = baloon.transform.Find("Text").GetComponent<TextMesh>();
        gone.AddRange(new[] { image, baloon, audio });

        TestGame.Play("@0,0 x2");
        Assert.InRange(image.transform.localScale.x, 0.1f, 0.9f);   // the image plane grows from 1/100
        // With the two frames above this makes 100 frames, about 3.33 s.
        TestGame.Play("@0,0 x98");                                      // 3.3 s, the mouse at the bottom left

        foreach (GameObject go in moved) Assert.True(go.transform.localPosition.magnitude > 1e-3f, go.name + " still");
        foreach (GameObject go in turned) Assert.False(go.transform.rotation == Quaternion.identity, go.name + " unturned");
        foreach (GameObject go in gone) Assert.True(go == null, go.name + " not removed");
        // Both counts include a step at time zero. Steps at 0, 1.44 and 2.88 s give 3 × 3 = 9
        // degrees, and the 0.12 s steps from 0 to 3.24 s are 28, giving 84. A precision of 0
        // compares the values rounded to whole degrees.
        Assert.Equal(9f, clock.transform.Find("Clock_ArrH").localRotation.eulerAngles.z, 0);   // 3 degrees every 1.44 s
        Assert.Equal(84f, clock.transform.Find("Clock_ArrM").localRotation.eulerAngles.z, 0);  // every 0.12 s
        // From (1,2,3), with the mouse at the screen's corner, the object must have moved 0.5 in x
        // and 0.5/3 in y, within 1e-4.
        Assert.True((parallax.transform.position - new Vector3(1.5f, 2 + 0.5f / 3, 3)).magnitude < 1e-4f, "parallax " + parallax.transform.position);
        // The "(Clone)" suffix is what Instantiate gives a copied object. The trail sits 3 units
        // ahead along the local z axis.
        Assert.Equal("Trailer(Clone)", trail.transform.GetChild(0).name);
        Assert.Equal(Vector3.forward * 3, trail.transform.GetChild(0).localPosition);
        Assert.Equal(new Color(1, 0, 0, 1), tinted.renderer.material.color);
        Assert.Same(texture, image.GetComponent<ImagePlaneScript>().renderer.material.mainTexture);
        Assert.Equal("Hi", baloonText.text);
        // The load happens after one more frame. The same MusicLoop object must still exist and be
        // the one found under its name.
        UnityEngine.Application.LoadLevel("intro_2");
        TestGame.Play("x1");
        Assert.True(music != null && GameObject.Find("MusicLoop") == music);   // the music survives a level load
    }

    /// <summary>
    /// Counts Exec calls instead of acting, and asks for the StickMove focus target.
    /// </summary>
    class TestStick : View_Stick
    {
        public int Execs;
        public TestStick() : base("move") { FocusTarget = FocusManager.FocusTarget.StickMove; }
        protected override void Exec(float dx, float dy, float dist) => Execs++;
    }

    [Fact]
    public void OverlayGuiReactsToMouseAndKeys()
    {
        TestGame.Start("intro");
        // The 2D root is emptied before the sprites are built, so earlier sprites cannot take the
        // mouse.
        Root2D.Self.Clear();
        new GameObject { name = "GUI" }.AddComponent<GUIManagerStage>();
        var events = new List<string>();
        var button = new ButtonSimple { X = 100, Y = 100 };   // sprites: y from the top, 4x4 placeholder art
        foreach (string name in new[] { "MOUSE_DOWN", "MOUSE_PRESS", "MOUSE_UP" })
            button.AddEventListener(name, (s, a) => { if (!events.Contains(name)) events.Add(name); });
        // Mouse points are screen pixels with y upward, while sprite Y counts from the top, so the
        // y values look mirrored against the X/Y set here.
        TestGame.Play("@101,667 x2");
        Assert.Equal(1.1f, button.ScaleX);                    // roll-over
        TestGame.Play("@101,667 mouse0 x2", "@101,667");
        Assert.Equal(new[] { "MOUSE_DOWN", "MOUSE_PRESS", "MOUSE_UP" }, events);
        // Moving the mouse away must restore the scale exactly to 1.
        TestGame.Play("@500,10");
        Assert.Equal(1f, button.ScaleX);

        var bar = new View_HorizontalBar(400) { X = 100, Y = 300 };   // drag the ball to the middle
        // The bar is 400 wide from x = 100. Pressing at 100 and dragging to 300 covers 200/400 =
        // 0.5.
        TestGame.Play("@100,469 mouse0", "@300,469 mouse0 x2", "@300,469");
        Assert.Equal(0.5f, bar.GetValue());
        // Ten pressed frames and a release add a single step of 0.025, 0.5 to 0.525, so the value
        // does not climb once per frame.
        TestGame.Play("@510,453 mouse0 x10", "@510,453");            // the + button steps it
        Assert.Equal(0.525f, bar.GetValue(), 4);
        var vbar = new View_VerticalBar(400) { X = 800, Y = 200 };   // and a vertical one, half way down
        TestGame.Play("@820,566 mouse0", "@820,368 mouse0 x2", "@820,368");
        Assert.Equal(0.5f, vbar.GetValue());

        new View_PCBar { X = 600, Y = 100 };
        Camera.main.fov = 80;
        // One frame is enough for the bar to pull a fov of 80 down to 60.
        TestGame.Play("x1");
        Assert.Equal(60f, Camera.main.fov);                   // the chair clamps the camera's fov
        // A 5-pixel drag of the chair sets the fov to 30, compared to three decimals.
        TestGame.Play("@630,624 mouse0", "@635,624 mouse0 x2", "@635,624");
        Assert.Equal(30f, Camera.main.fov, 3);                // dragging the chair sets it

        var stick = new TestStick { X = 300, Y = 500 };
        // One frame lets the stick register. It is then pressed and dragged 18 pixels for three
        // frames, which gives one Exec per pressed frame and the StickMove focus.
        TestGame.Play("x1", "@302,266 mouse0", "@320,266 mouse0 x3");
        Assert.True(FocusManager.Self.HasFocus(FocusManager.FocusTarget.StickMove));
        Assert.Equal(3, stick.Execs);
        // After the release the focus goes back to Scene3D.
        TestGame.Play("@320,266 x2");
        Assert.True(FocusManager.Self.HasFocus(FocusManager.FocusTarget.Scene3D));

        var field = new InputTextField();
        // Typing reaches the new field without a click. The extra frame lets the text arrive.
        TestGame.Play("type:abc", "x1");
        Assert.Equal("abc", field.Text);
        bool destroyed = false;
        var video = new VideoFullScreen { MainTexture = new MovieTexture() };
        video.AddEventListener("EVENT_DESTROY", (s, a) => destroyed = true);
        // Space ends the full-screen video: it raises EVENT_DESTROY and takes it off its parent.
        TestGame.Play("space", "x1");
        Assert.True(destroyed && video.Parent == null);
        TestGame.Play("escape");
        Assert.True(Engine.QuitRequested);
    }

    public class TestView : ViewItem
    {
        /// <summary>
        /// XmlIgnore keeps the XML loader from reading or requiring these members.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore] public List<string> Log = new List<string>();
        [System.Xml.Serialization.XmlIgnore] public GameObject Go;
        /// <summary>
        /// Components go onto Go, so Go must be set before InitializeBehaviours runs.
        /// </summary>
        protected override object AddBehaviourToThis(Type behaviourClass) => Go.AddComponent(behaviourClass);
    }

    public class TestLogic : LogicItem
    {
        /// <summary>
        /// Bound by name to the script event "Tick", which is launched below as lowercase "tick".
        /// </summary>
        public event MVCScript.ScriptManager.ScriptEventHandler Tick;
        [System.Xml.Serialization.XmlIgnore] public List<string> Log = new List<string>();
    }

    [Fact]
    public void MvcScriptEventsRunTheirHandlersWithParams()
    {
        TestGame.Start("intro");
        // The resources folder is swapped only while the parameters and the view load, and the
        // finally block restores it even if a load throws.
        string folder = Path.Combine(Path.GetTempPath(), "OtherJobTests.Resources"), resources = Engine.ResourcesFolder;
        Directory.CreateDirectory(folder);
        // Group ByUD gives color = red and size = 12. The view's own size=20 must override the
        // group's value.
        File.WriteAllText(Path.Combine(folder, "Params.xml"), "<Parameters><ParamsGroup ID=\"ByUD\">" +
            "<ParamItem ID=\"color\">red</ParamItem><ParamItem ID=\"size\">12</ParamItem></ParamsGroup></Parameters>");
        // The Handler holds three statements separated by semicolons. They walk from the script to
        // the view with this>Parent or parent and post a Clicked event for btn.
        File.WriteAllText(Path.Combine(folder, "View.xml"), "<TestView ID=\"btn\" Position=\"0.5,1,2\" Params=\"label=[color] button;size=20\"><Script>" +
            "<Event Name=\"MouseUp\" Handler=\"[this>Parent>Log].Add(up);[parent>Log].Add(again);[$EventManager].WriteEvent(btn,Clicked)\" />" +
            "<Behaviour Name=\"StandardButtonScript\" Params=\"Speed=3;Mode=fast\" /></Script></TestView>");
        TestView view;
        // Parameters.Create replaces LastCreated, so the previous value is put back once the
        // checks are done.
        Parameters last = Parameters.LastCreated;
        try
        {
            Engine.ResourcesFolder = folder;
            Parameters.Create("Params");
            view = ((IDataLoader)ApplicationManager.Services.Get<IDataLoader>()).Load<TestView>("View");
        }
        finally { Engine.ResourcesFolder = resources; }

        view.Go = new GameObject { name = "btn" };
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // The Italian culture uses a decimal comma, so 0.5 can only come out right if Position is
        // parsed without regard to culture.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("it-IT");   // a decimal comma
        try { view.Initialize(); }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        Assert.Equal(new Vector3(0.5f, 1, 2), view.Position);
        view.InitializeBehaviours();
        TestGame.Play("x1");
        var button = view.Go.GetComponent<StandardButtonScript>();
        // The parameter is written Speed and asked for as speed. The behaviour's params hold only
        // its own pairs, so size falls back to the default.
        Assert.Equal("3", button.GetParam("speed", null));        // the behaviour's params reach its ScriptInstance
        Assert.Equal("none", button.GetParam("size", "none"));
        // hMouseUp is called directly, with no pointer input.
        button.hMouseUp();                                         // the behaviour's MouseUp runs the view's script
        Assert.Equal(new[] { "up", "again" }, view.Log);
        Assert.True(Events.ReadEvent("btn", "Clicked"));
        // "[color]" is replaced from the default group, giving "red button".
        Assert.Equal("red button", view.GetParam("label"));      // [key] from the default group
        Assert.Equal("20", view.GetParam("size"));
        Assert.Equal("red", view.GetParam("color"));
        Parameters.LastCreated = last;

        // These params use commas where the view used semicolons, and "b" finds B, so both
        // separators and the case of keys must be accepted.
        var logic = new TestLogic { ParamsString = "A=1,B=2", Script = new MVCScript.Script { Events = new List<MVCScript.ScriptEvent> {
            new MVCScript.ScriptEvent { Name = "Tick", Handler = "[parent>Log].Add(tick)" } } } };
        logic.Initialize();
        logic.LaunchEvent("tick");
        Assert.Equal(new[] { "tick" }, logic.Log);
        Assert.Equal("2", logic.GetParam("b", null));
    }

    [Fact]
    public void Gui3dFactoryBuildsEachGadget()
    {
        TestGame.Start("intro");
        var factory = (IGUIFactory)ApplicationManager.Services.Get<IGUIFactory>();
        const string label = "Atlas4D/ComeSeGUI/Images/label";
        // Reaches the Unity object behind a gadget. This works only for gadgets of the GUI3DGadget
        // kind.
        GameObject Go(IGUIGadget g) => ((GUI3DGadget)g).GameObject;

        var container = factory.Get<IGUIContainer>();
        var image = factory.Get<IGUIImage>();
        image.CreateFromImage(label);
        // The label image is 4 pixels wide and is shown on a single quad of 4 vertices.
        Assert.Equal(4, Go(image).renderer.material.mainTexture.width);
        Assert.Equal(4, Go(image).GetComponent<MeshFilter>().mesh.vertices.Length);   // a 1x1 plane
        var composedImage = factory.Get<IGUIImageComposed>();
        composedImage.CreateFromImage(label);
        // The composed image must reuse the very same Texture object, not a second load.
        Assert.Same(Go(image).renderer.material.mainTexture, Go(composedImage).renderer.material.mainTexture);

        var text = factory.Get<IGUIText>();
        text.Text = "Hello";
        text.Size = 2;
        Assert.Equal("Hello", Go(text).GetComponent<TextMesh>().text);
        Assert.Equal(2f, Go(text).GetComponent<TextMesh>().characterSize);
        var composedText = (GUI3DTextComposed)factory.Get<IGUITextComposed>();
        // The space makes no object, each character becomes "_" plus itself, and "#x" becomes one
        // object that is also listed in PlaceHolders.
        composedText.Text = "ab #x";                        // one object per character, '#x' a place holder
        Assert.Equal(new[] { "_a", "_b", "#x" }, Enumerable.Range(0, composedText.GameObject.transform.childCount)
            .Select(i => composedText.GameObject.transform.GetChild(i).name));
        Assert.Same(composedText.GameObject.transform.GetChild(2).gameObject, composedText.PlaceHolders["#x"]);
        composedText.Text = "c";                            // a new text takes the old one's place
        // One frame is played before the children are counted again.
        TestGame.Play("x1");
        Assert.Equal("_c", composedText.GameObject.transform.GetChild(0).name);
        Assert.Equal(1, composedText.GameObject.transform.childCount);
        Assert.Empty(composedText.PlaceHolders);

        var scale9 = factory.Get<IGUIScale9>();             // a 3x3 plane whose borders keep their size
        // The source rect leaves a 1-pixel border on the 4-pixel image, and 16 vertices are a 4×4
        // grid.
        scale9.CreateFromImage(label, new Rect(1, 1, 2, 2));
        scale9.Scale = new Vector3(2, 2, 1);
        Assert.Equal(16, Go(scale9).GetComponent<MeshFilter>().mesh.vertices.Length);
        // The expected x works out to 1 × 1.5 / 4 × 10 = 3.75, checked to four decimals.
        Assert.Equal(1f * (3f / 2) / 4 * 10, Go(scale9).GetComponent<MeshFilter>().mesh.vertices[1].x, 4);
        scale9.Color = new Color(0, 1, 0, 1);
        Assert.Equal(new Color(0, 1, 0, 1), Go(scale9).renderer.material.color);

        // The container's scale is set after the child's position and still applies: (1,2,3) + 2 ×
        // (1,0,0) = (3,2,3).
        factory.Parent(image, container);
        container.Position = new Vector3(1, 2, 3);
        image.Position = new Vector3(1, 0, 0);
        container.Scale = new Vector3(2, 2, 2);
        Assert.Equal(new Vector3(3, 2, 3), Go(image).transform.position);
        Assert.IsType<AutoRotate>(container.AttachComponent(typeof(AutoRotate)));
        Assert.NotNull(Go(container).GetComponent<AutoRotate>());
        // Destroying the container takes the parented image with it after one frame. The
        // unparented text must stay.
        container.Destroy();
        TestGame.Play("x1");
        Assert.True(Go(container) == null && Go(image) == null);   // the children go with it
        Assert.False(Go(text) == null);
    }

    /// <summary>
    /// Public fields of three kinds for the loaders to fill and to compare after a save.
    /// </summary>
    public class Sample { public string Name; public int Count; public float Ratio; }

    /// <summary>
    /// Each call is logged with the runtime type name, so OtherState's calls appear under its own
    /// name. The static log is shared and is cleared before use.
    /// </summary>
    class LogState : State
    {
        public static List<string> Log = new List<string>();
        public override void Initialize() => Log.Add(GetType().Name + ".Initialize");
        public override void Update() => Log.Add(GetType().Name + ".Update");
        public override void Destroy() => Log.Add(GetType().Name + ".Destroy");
    }
    class OtherState : LogState { }

    [Fact]
    public void LoadersAndUtilitiesDoTheirJobs()
    {
        TestGame.Start("intro");
        // loaders: a Resources XML, an XML file, typed values kept in PlayerPrefs across a restart, textures
        var xml = new XMLLoader().Load<System.Xml.XmlElement>("Assets/Resources/Alias.xml");
        Assert.Equal("ScriptAliases", xml.Name);
        string file = Path.Combine(Path.GetTempPath(), "OtherJobTests.Sample.xml");
        File.WriteAllText(file, "<Sample><Name>box</Name><Count>3</Count><Ratio>0.5</Ratio></Sample>");
        Assert.Equal("box", new HTMLLoader().Load<Sample>(file).Name);
        var prefs = new PlayerPrefLoader();
        // Nothing has been saved under this key yet, so the load gives null.
        Assert.Null(prefs.Load<Sample>("sample"));
        prefs.Save("sample", new Sample { Name = "box", Count = 3, Ratio = 0.5f });
        Engine.PlayerPrefsFile = Engine.PlayerPrefsFile;     // read back from the file
        Sample back = prefs.Load<Sample>("sample");
        Assert.Equal(("box", 3, 0.5f), (back.Name, back.Count, back.Ratio));
        Assert.Equal(4, new TextureLoader().Load("Atlas4D/ComeSeGUI/Images/label").width);
        // Both loaders must return the identical Texture instance.
        Assert.Same(new TextureLoader().Load("Atlas4D/ComeSeGUI/Images/scball"), GUILibrary.Self.LoadTexture("scball"));

        // dispatchers: a listener hears its event with the dispatcher as sender, until removed
        var heard = new List<object>();
        var d1 = new EventSystem.EventDispatcher();
        EventSystem.Event.EventDelegate h1 = (from, a) => heard.Add(from);
        d1.AddEventListener("GO", h1);
        // "OTHER" has no listener, and after the removal "GO" reaches nobody, so only one entry
        // per dispatcher is expected, each time the dispatcher itself.
        d1.DispatchEvent("GO"); d1.DispatchEvent("OTHER");
        d1.RemoveEventListener("GO", h1); d1.DispatchEvent("GO");
        var d2 = new GenericEventSystem.EventDispatcher();
        GenericEventSystem.Event.EventDelegate h2 = (from, a) => heard.Add(from);
        d2.AddEventListener("GO", h2);
        d2.DispatchEvent("GO");
        d2.RemoveEventListener("GO", h2); d2.DispatchEvent("GO");
        Assert.Equal(new object[] { d1, d2 }, heard);

        // meshes: a 2x1 plane is 6 vertices and 4 triangles; the terrain's heights follow sin/cos
        var plane = new Mesh();
        // 2×1 cells give 3×2 = 6 vertices, and 2 cells × 2 triangles × 3 indices = 12. The offset
        // of (-1,0) puts the last vertex at (1,-1,0).
        new PlaneMesh(2, 1, new Vector2(-1, 0)).ApplyToMesh(plane);
        Assert.Equal((6, 12), (plane.vertices.Length, plane.triangles.Length));
        Assert.Equal(new Vector3(1, -1, 0), plane.vertices[5]);
        // Nine vertices for 2×2 cells. The last one must carry uv (1,1), the far corner of the
        // texture.
        new PlaneMesh(2, 2, Vector2.zero, true).ApplyToMesh(plane);   // a normalized plane: the texture still spans it
        Assert.Equal(new Vector2(1, 1), plane.uv[8]);
        // 3×3 cells give 4×4 = 16 vertices. Index 1 + 2×4 is column 1 of row 2, whose height is
        // sin(1/3)·cos(2/6)·10.
        var terrain = new TerrainMesh(3, 3);
        terrain.Initialize();
        var ground = new Mesh();
        terrain.ApplyToMesh(ground);
        Assert.Equal(16, ground.vertices.Length);
        Assert.Equal(Mathf.Sin(1 / 3f) * Mathf.Cos(2 / 6f) * 10, ground.vertices[1 + 2 * 4].z, 4);

        // CommonUtils
        Assert.Equal("aa bb" + Environment.NewLine + "cc", CommonUtils.WordWrap("aa bb cc", 5));
        Assert.Equal("caffè À", CommonUtils.HTMLEscapeCharEncode("caff&egrave; &Agrave;"));
        GameObject root = Obj("Root", null, typeof(MeshRenderer));
        GameObject child = Obj("Child", root.transform, typeof(MeshRenderer));
        GameObject item = Obj("SCENEITEM_x", root.transform, typeof(MeshRenderer));
        // Only the child whose name starts with SCENEITEM_ keeps its renderer enabled.
        CommonUtils.RecursiveGameObjectActivate(root, false);
        Assert.Equal((false, false, true), (root.renderer.enabled, child.renderer.enabled, item.renderer.enabled));

        // a Stateable's StateManager runs one state at a time
        LogState.Log.Clear();
        var stateable = new Stateable();
        stateable.Initialize();
        stateable.StateManager.Change<LogState>();
        stateable.StateManager.Update();
        // Changing state destroys the current state before initializing the new one. Change
        // returns the new state, and Destroy leaves Current null.
        IState other = stateable.StateManager.Change(typeof(OtherState));
        stateable.StateManager.Destroy();
        Assert.Equal(new[] { "LogState.Initialize", "LogState.Update", "LogState.Destroy", "OtherState.Initialize", "OtherState.Destroy" }, LogState.Log);
        Assert.IsType<OtherState>(other);
        Assert.Null(stateable.StateManager.Current);

        // ServiceLocator: by type and by name, until removed
        var services = new ServiceLocator();
        var loader = new XMLLoader();
        services.Add<IDataLoader>("Loader", loader);
        Assert.Same(loader, services.Get<IDataLoader>());
        Assert.Same(loader, services.Get("Loader"));
        // One Remove by instance clears both the type entry and the name entry.
        services.Remove(loader);
        Assert.Null(services.Get<IDataLoader>());
        Assert.Null(services.Get("Loader"));
    }
}

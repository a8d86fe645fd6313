// Rules of the XML scripts, the time-line tree, state definitions and managers, events and services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using XMLScript;
using Xunit;

/// <summary>
/// Service registered as "Svc" whose members cover each lookup case: a private field, a public and
/// a private property, a null field, and methods that log, echo, throw or record the condition they
/// receive.
/// </summary>
public class RuleSvc : IService
{
    public List<string> Log = new List<string>();
    /// <summary>
    /// Returned by Check as the condition result; the tests set it to true, false or the string
    /// "True".
    /// </summary>
    public object Result = true;
    public object Inner;
    public object NullField;
    public ScriptCondition Seen;
    private string secret = "s";
    public string Pub { get; set; } = "p";
    private int Hidden { get { return 7; } }
    public object Check() { return Result; }
    public void Note(string s) { Log.Add(s); }
    /// <summary>
    /// Logs the value and its runtime type name, so the tests can see that text parameters arrive
    /// as String.
    /// </summary>
    public string Take(object v) { Log.Add("take:" + v + ":" + (v == null ? "null" : v.GetType().Name)); return "took"; }
    public string Echo(string s) { return s + "!"; }
    public bool See(ScriptCondition c) { Seen = c; return true; }
    public void Boom() { throw new InvalidOperationException("boom"); }
    public string Peek() { return secret; }
}

/// <summary>
/// Gives "$Svc.Inner.Name" something to resolve once Inner holds an instance.
/// </summary>
public class RuleNamed { public string Name = "n"; }

public class ScriptRuleTests
{
    /// <summary>
    /// Answers every name with text, so the order in which external locators are asked becomes
    /// visible.
    /// </summary>
    class Fallback : IScriptExternalLocator { public object GetObject(string n) { return "fallback:" + n; } }
    /// <summary>
    /// Counts its updates; OnUpdate lets a test act in the middle of a manager pass.
    /// </summary>
    class CountScript : IScript
    {
        public int N; public Action OnUpdate;
        public void Update() { N++; if (OnUpdate != null) OnUpdate(); }
    }

    /// <summary>
    /// Builds a fresh application, installs a locator whose ScriptApplicationManagerLocator
    /// resolves "$" names and "^" types against the services, then registers a RuleSvc as "Svc".
    /// </summary>
    static RuleSvc Setup()
    {
        if (ApplicationManager.Initialized) ApplicationManager.Clear();
        ApplicationManager.Initialize();
        ScriptLocator loc = new ScriptLocator();
        loc.AddExternalLocator(new ScriptApplicationManagerLocator());
        ScriptManager.Locator = loc;
        RuleSvc svc = new RuleSvc();
        ApplicationManager.Services.Add("Svc", svc);
        return svc;
    }

    [Fact]
    public void MethodTextSplitsIntoPathNameAndTopLevelParams()
    {
        // ObjectStack holds the path before the method name. Params are split only on top-level
        // commas, keeping nested parentheses and leading spaces, as in " f.g(y, z)".
        ScriptMethodInfo m = new ScriptMethodInfo("$A.b.Call(x, f.g(y, z), (p, q))");
        Assert.Equal(new[] { "$A", "b" }, m.ObjectStack);
        Assert.Equal("Call", m.MethodName);
        Assert.Equal(new[] { "x", " f.g(y, z)", " (p, q)" }, m.Params);
        Assert.Equal(new[] { "g(h(1), 2)" }, new ScriptMethodInfo("o.F(g(h(1), 2))").Params);
        // Empty parentheses give one empty-string parameter, not an empty array.
        Assert.Equal(new[] { "" }, new ScriptMethodInfo("o.Go()").Params);
    }

    [Fact]
    public void AliasesApplyInFileOrderEachOnThePreviousResult()
    {
        Setup();
        ScriptManager sm = new ScriptManager();
        sm.Aliases = new ScriptAliasesDef { Aliases = new List<ScriptAliasDef> {
            new ScriptAliasDef { Key = "A", Value = "B" }, new ScriptAliasDef { Key = "B", Value = "C" } } };
        string t = "A-B";
        // Each alias replaces every occurrence on the result of the previous one: A→B makes "B-B",
        // then B→C makes "C-C".
        sm.ApplyAliases(ref t);
        Assert.Equal("C-C", t);
        sm.Aliases.Aliases.Reverse();
        t = "A-B";
        // Reversed, B→C runs first and gives "A-C", then A→B gives "B-C".
        sm.ApplyAliases(ref t);
        Assert.Equal("B-C", t);
        string none = null;
        sm.ApplyAliases(ref none);
        Assert.Null(none);
        // The game's file: @EVENT( brings @ID, which brings @ITEM, listed later.
        ScriptManager real = new ScriptManager("Alias");
        t = "@EVENT(X)";
        real.ApplyAliases(ref t);
        Assert.Equal("$EventManager.ReadEvent(*.Parent.Parent.Parent.Parent.Def.ID, X)", t);
    }

    [Fact]
    public void LocatorResolvesServicesMembersAndCurrentConditionAndMarksMissingMembers()
    {
        RuleSvc svc = Setup();
        ScriptLocator loc = ScriptManager.Locator;
        // "$" looks a service up by name and "^" by type name; unknown names give null, and a bare
        // name gives null while no locator answers it.
        Assert.Same(svc, loc.GetObject("$Svc"));
        Assert.Same(ApplicationManager.Services.Get<IDataLoader>(), loc.GetObject("^IDataLoader"));
        Assert.Null(loc.GetObject("^NoSuchType"));
        Assert.Null(loc.GetObject("$Nobody"));
        Assert.Null(loc.GetObject("Svc"));
        // Members are read whether public or private, field or property, and the path keeps going:
        // Pub.Length is 1.
        Assert.Equal("s", loc.GetObject("$Svc.secret"));
        Assert.Equal("p", loc.GetObject("$Svc.Pub"));
        Assert.Equal(7, loc.GetObject("$Svc.Hidden"));
        Assert.Equal(1, loc.GetObject("$Svc.Pub.Length"));
        // A missing member returns an ObjectNotFoundException object instead of throwing, and the
        // marker survives the rest of the path.
        Assert.IsType<ObjectNotFoundException>(loc.GetObject("$Svc.missing"));
        Assert.IsType<ObjectNotFoundException>(loc.GetObject("$Svc.missing.Length"));
        // A null midway sends the next name back to the external locators.
        Assert.Same(svc, loc.GetObject("$Svc.NullField.$Svc"));
        // With CurrentCondition set, "*" resolves to that condition and "*.Parent" reads its
        // members.
        ScriptCondition cond = new ScriptCondition { Parent = svc };
        loc.CurrentCondition = cond;
        Assert.Same(cond, loc.GetObject("*"));
        Assert.Same(svc, loc.GetObject("*.Parent"));
        // Locators are asked in registration order; the first non-null answer wins.
        loc.AddExternalLocator(new Fallback());
        Assert.Same(svc, loc.GetObject("$Svc"));
        // Only Fallback answers the bare "Svc", because ScriptApplicationManagerLocator returns
        // null for it.
        Assert.Equal("fallback:Svc", loc.GetObject("Svc"));
    }

    [Fact]
    public void CallResolvesParamsAsCallsPathsOrTextAndRetriesAfterAMissingMember()
    {
        RuleSvc svc = Setup();
        ScriptLocator loc = ScriptManager.Locator;
        // The nested call is evaluated first: Echo(a) gives "a!", which is passed to Take.
        Assert.Equal("took", loc.GetMethod("$Svc.Take($Svc.Echo(a))").Call());
        // " 10 " is trimmed and passed as the text "10", not as a number.
        loc.GetMethod("$Svc.Take( 10 )").Call();
        loc.GetMethod("$Svc.Take($Svc.Pub)").Call();
        Assert.Equal(new[] { "take:a!:String", "take:10:String", "take:p:String" }, svc.Log);
        svc.Inner = 5;
        ScriptMethodInstance m = loc.GetMethod("$Svc.Take($Svc.Inner.Name)");
        // Inner is the int 5, which has no Name, so Call returns null and Take is not called (the
        // log stays at 3).
        Assert.Null(m.Call());
        Assert.Equal(3, svc.Log.Count);
        svc.Inner = new RuleNamed();
        // The same method instance resolves its parameters again on each Call, so it succeeds once
        // Inner holds a RuleNamed.
        Assert.Equal("took", m.Call());
        Assert.Equal("take:n:String", svc.Log[3]);
        Assert.Equal("s", loc.GetMethod("$Svc.Peek()").Call());
        // An unknown method, a throwing method, text without parentheses and an unknown object all
        // end in null rather than an exception.
        Assert.Null(loc.GetMethod("$Svc.NoSuch()").Call());
        Assert.Null(loc.GetMethod("$Svc.Boom()").Call());
        Assert.Null(loc.GetMethod("$Svc.Pub"));
        Assert.Null(loc.GetMethod("$Nobody.Go()"));
    }

    [Theory]
    [InlineData(true, true)]
    [InlineData(false, false)]
    [InlineData("True", false)]
    public void ConditionRunsOnTrueCallsInOrderOnlyForABoxedTrue(object result, bool runs)
    {
        RuleSvc svc = Setup();
        // A constructed ScriptManager registers itself as the application's
        // XMLScript.IScriptManager, as the last test checks; this registration is the only
        // reference kept.
        new ScriptManager();
        svc.Result = result;
        // OnTrue is split on ';' and each call is trimmed. The unresolvable "$Nobody.Go()" and
        // "$Svc.Note" without parentheses are skipped, and the others still run in order.
        ScriptConditionDef def = new ScriptConditionDef { Expression = "$Svc.Check()", OnTrue = " $Svc.Note(a) ; $Nobody.Go(); $Svc.Note;$Svc.Note(b)" };
        // Only a boxed bool true runs OnTrue; false and the string "True" do not.
        def.Instantiate(svc).Update();
        Assert.Equal(runs ? new[] { "a", "b" } : new string[0], svc.Log);
    }

    [Fact]
    public void NestedConditionsOfAnOnTrueElementRunAfterItsTextWithTheConditionAsParent()
    {
        RuleSvc svc = Setup();
        new ScriptManager();
        string xml = "<Script><Condition Expression='$Svc.Check()' OnTrue='$Svc.Note(attr)'><OnTrue>$Svc.Note(o1); $Svc.Note(o2)"
            + "<Condition Expression='$Svc.See(*)' OnTrue='$Svc.Note(inner)'/></OnTrue></Condition></Script>";
        ScriptDef def = (ScriptDef)new XmlSerializer(typeof(ScriptDef)).Deserialize(new StringReader(xml));
        ScriptCondition cond = def.Conditions[0].Instantiate(svc);
        cond.Update();
        // The OnTrue element's text replaces the attribute, so "attr" is never logged; the nested
        // condition runs after o1 and o2.
        Assert.Equal(new[] { "o1", "o2", "inner" }, svc.Log);
        // Inside the nested condition, "*" is that new nested condition, whose Parent is the outer
        // one.
        Assert.NotSame(cond, svc.Seen);
        Assert.Same(cond, svc.Seen.Parent);
        // An OnTrue element with no call text still runs its nested conditions.
        svc.Log.Clear();
        xml = "<Script><Condition Expression='$Svc.Check()'><OnTrue><Condition Expression='$Svc.Check()' OnTrue='$Svc.Note(nested)'/>"
            + "</OnTrue></Condition></Script>";
        def = (ScriptDef)new XmlSerializer(typeof(ScriptDef)).Deserialize(new StringReader(xml));
        def.Conditions[0].Instantiate(svc).Update();
        Assert.Equal(new[] { "nested" }, svc.Log);
    }

    [Fact]
    public void ManagerAppliesQueuedAddsAndRemovesAtTheNextUpdate()
    {
        RuleSvc svc = Setup();
        ScriptManager sm = new ScriptManager();
        CountScript a = new CountScript(), b = new CountScript();
        sm.AddScript(a);
        Assert.Equal(0, a.N);
        // Adds are queued until the next Update, so a first runs only then.
        sm.Update();
        Assert.Equal(1, a.N);
        sm.RemoveScript(a);
        sm.AddScript(b);
        Assert.Equal(0, b.N);
        sm.Update();
        // The queued removal took a out before that pass, so its count stays at 1.
        Assert.Equal(1, a.N);
        Assert.Equal(1, b.N);
        // Removals run before additions: removed and re-added in one frame, it stays.
        sm.RemoveScript(b);
        sm.AddScript(b);
        sm.Update();
        Assert.Equal(2, b.N);
        // A script added during a pass waits for the next one.
        CountScript c = new CountScript();
        b.OnUpdate = () => { sm.AddScript(c); b.OnUpdate = null; };
        sm.Update();
        Assert.Equal(0, c.N);
        sm.Update();
        Assert.Equal(1, c.N);
        Assert.Equal(4, b.N);
        sm.AddScript(a);
        // ClearAll drops both the running scripts and the queued add, so neither a nor b runs in
        // the next pass.
        sm.ClearAll();
        sm.Update();
        Assert.Equal(1, a.N);
        Assert.Equal(4, b.N);
        // Added and removed in one frame, it never runs.
        CountScript d = new CountScript();
        sm.AddScript(d);
        sm.RemoveScript(d);
        sm.Update();
        Assert.Equal(0, d.N);
        // A Script queues itself on creation and its removal on Destroy.
        Script script = new ScriptDef { Conditions = new List<ScriptConditionDef> {
            new ScriptConditionDef { Expression = "$Svc.Check()", OnTrue = "$Svc.Note(x)" } } }.Instantiate(null);
        Assert.Empty(svc.Log);
        sm.Update();
        // Check returns true, so the single Update logs "x" once.
        Assert.Single(svc.Log);
        script.Destroy();
        sm.Update();
        // After Destroy and the following Update, the script no longer runs.
        Assert.Single(svc.Log);
    }

    static string Ids(List<TimeLineNode> nodes) { return string.Join(",", nodes.Select(n => n.StateDef.ID)); }

    [Fact]
    public void TimeOdisseyTreeLinksForwardAsNextBackwardAsPrevAndFindsForkAndJoin()
    {
        Setup();
        // The "TimeOdissey" definition is loaded through IDataLoader and initialized before the
        // tree is built from it.
        SubGameDef def = ((IDataLoader)ApplicationManager.Services.Get<IDataLoader>()).Load<SubGameDef>("TimeOdissey");
        def.Initialize();
        TimeLineTree t = new TimeLineTree(def);
        // The tree is rooted at A5 and holds 15 nodes. A forward link from A5 leads to A4 and a
        // backward one to A6.
        Assert.Equal("A5", t.Root.StateDef.ID);
        Assert.Equal(15, t.ByID.Count);
        Assert.Equal("A4", Ids(t.ByID["A5"].Next));
        Assert.Equal("A6", Ids(t.ByID["A5"].Prev));
        // A4 has two Prev links, A5 and B4, and counts as a fork; B4, whose Next is A4, counts as
        // a join.
        Assert.Equal("A5,B4", Ids(t.ByID["A4"].Prev));
        Assert.Same(t.ByID["A4"], t.ByID["B4"].Next[0]);
        Assert.True(t.HasTimeLineFork("A4"));
        Assert.False(t.HasTimeLineFork("A5"));
        Assert.False(t.HasTimeLineFork("B4"));
        Assert.True(t.HasTimeLineJoin("B4"));
        Assert.False(t.HasTimeLineJoin("A4"));
        Assert.False(t.HasTimeLineJoin("B5"));
        // A11 has a Next but no Prev, A0 has a Prev but no Next, and B6 has no Prev.
        Assert.True(t.HasNext("A11"));
        Assert.False(t.HasNext("A0"));
        Assert.True(t.HasPrev("A0"));
        Assert.False(t.HasPrev("A11"));
        Assert.False(t.HasPrev("B6"));
        Assert.False(t.HasNextButNotInSameTimeLine("A5"));
        // B4's Next is A4, which the query treats as another time line; A5's Next is in its own
        // line, and A0 has none.
        Assert.True(t.HasNextButNotInSameTimeLine("B4"));
        Assert.False(t.HasNextButNotInSameTimeLine("A0"));
        foreach (Func<string, bool> f in new Func<string, bool>[] { t.HasNext, t.HasPrev, t.HasTimeLineFork, t.HasTimeLineJoin, t.HasNextButNotInSameTimeLine })
            Assert.False(f("C4"));
        // At the start only time line A is active.
        Assert.True(t.TimeLinesActive["A"]);
        Assert.False(t.TimeLinesActive["B"]);
    }

    /// <summary>
    /// Each condition uses the same text for Expression and OnTrue; passing null conditions gives a
    /// state with no Script.
    /// </summary>
    static StateScriptableObjectStateDef St(string id, string extends, params string[] conds)
    {
        return new StateScriptableObjectStateDef { ID = id, Extends = extends, Script = conds == null ? null
            : new ScriptDef { Conditions = conds.Select(c => new ScriptConditionDef { Expression = c, OnTrue = c }).ToList() } };
    }

    [Fact]
    public void SmallTreeTrimsIdsSkipsNonLinksAndReusesVisitedNodes()
    {
        StateScriptableObjectDef def = new StateScriptableObjectDef { States = new List<StateScriptableObjectStateDef> {
            St("A5", null, "$SG.TimeForwardTo( A4 )", "$SG.Say(hi)", "$SG.TimeBackwardTo(A6)"),
            St("A4", null, "$SG.TimeBackwardTo(A5)"),
            St("A6", null, "$SG.TimeForwardTo(A5)") } };
        // A condition with only an Expression and no OnTrue adds no link.
        def.States[0].Script.Conditions.Add(new ScriptConditionDef { Expression = "x" });
        def.Initialize();
        TimeLineTree t = new TimeLineTree(def);
        // " A4 " is trimmed and the Say call adds no link. A4's backward link to A5 reuses the
        // root node instead of creating a new one, so there are 3 nodes.
        Assert.Equal("A4", Ids(t.Root.Next));
        Assert.Equal("A6", Ids(t.Root.Prev));
        Assert.Same(t.Root, t.ByID["A4"].Prev[0]);
        Assert.Same(t.Root, t.ByID["A6"].Next[0]);
        Assert.Equal(3, t.ByID.Count);
    }

    [Fact]
    public void ExtendedStatesAppendTheBaseConditionsOnceAndOnlyWithTheirOwnScript()
    {
        // States are listed child first, and Initialize runs twice.
        StateScriptableObjectDef def = new StateScriptableObjectDef { States = new List<StateScriptableObjectStateDef> {
            St("c", "b", "c1"), St("b", "a", "b1"), St("a", null, "a1", "a2"), St("n", "a", null) } };
        def.Initialize();
        def.Initialize();
        Func<string, string> exprs = id => string.Join(",", def.ByID[id].Script.Conditions.Select(c => c.Expression));
        Assert.Equal("a1,a2", exprs("a"));
        // A state's own conditions come first, then those of its base chain: c gets c1, b1, a1,
        // a2. The second Initialize adds nothing again, and n without a script keeps a null
        // Script.
        Assert.Equal("b1,a1,a2", exprs("b"));
        Assert.Equal("c1,b1,a1,a2", exprs("c"));
        Assert.Null(def.ByID["n"].Script);
        // Inherited conditions are the same objects as the base's, not copies.
        Assert.Same(def.ByID["a"].Script.Conditions[0], def.ByID["c"].Script.Conditions[2]);
    }

    /// <summary>
    /// Records Initialize, Update and Destroy in a static log, noting when StateManager was not
    /// already the expected manager at Initialize.
    /// </summary>
    public class RecState : State
    {
        public static List<string> Log = new List<string>();
        public static IStateManager Expected;
        public override void Initialize() { Log.Add(GetType().Name + ".Init" + (StateManager == Expected ? "" : "(no manager)")); }
        public override void Update() { Log.Add(GetType().Name + ".Update"); }
        public override void Destroy() { Log.Add(GetType().Name + ".Destroy"); }
    }
    public class RecA : RecState { }
    public class RecB : RecState { }

    [Fact]
    public void StateChangesDestroyTheOldStateAndGiveTheManagerBeforeInitialize()
    {
        StateManager m = new StateManager();
        RecState.Expected = m;
        RecState.Log.Clear();
        IState a = m.Change<RecA>();
        Assert.Same(a, m.Current);
        IState b = m.Change(typeof(RecB));
        Assert.Same(b, m.Current);
        Assert.IsType<RecB>(b);
        // A null type throws ApplicationException and leaves the current state unchanged.
        Assert.Throws<ApplicationException>(() => m.Change((Type)null));
        Assert.Same(b, m.Current);
        RecA given = new RecA();
        Assert.Same(given, m.Change(given));
        // Changing to the instance that is already current destroys it and initializes it again,
        // giving the RecA.Destroy and RecA.Init pair in the log.
        m.Change(given);
        m.Update();
        m.Change<RecB>();
        Assert.Equal(new[] { "RecA.Init", "RecA.Destroy", "RecB.Init", "RecB.Destroy", "RecA.Init", "RecA.Destroy", "RecA.Init",
            "RecA.Update", "RecA.Destroy", "RecB.Init" }, RecState.Log);
        RecState.Log.Clear();
        // Destroy destroys the current state and clears it; the later Update and Destroy with no
        // state do nothing.
        m.Destroy();
        Assert.Null(m.Current);
        m.Update();
        m.Destroy();
        Assert.Equal(new[] { "RecB.Destroy" }, RecState.Log);
    }

    [Fact]
    public void EventBufferReadConsumesOnceAndIsPerDispatcher()
    {
        EventManager em = new EventManager();
        object d1 = new object(), d2 = new object();
        Assert.False(em.ReadEvent(d1, "E"));
        em.WriteEvent(d1, "E");
        // Two writes do not stack: the next read returns true once, and the one after returns
        // false.
        em.WriteEvent(d1, "E");
        Assert.False(em.ReadEvent(d2, "E"));
        Assert.False(em.ReadEvent(d1, "F"));
        // Events are kept per dispatcher, so another dispatcher, another name or a null dispatcher
        // reads false.
        Assert.False(em.ReadEvent(null, "E"));
        Assert.True(em.ReadEvent(d1, "E"));
        Assert.False(em.ReadEvent(d1, "E"));
        // Scripts name dispatchers as text, so equal strings are one dispatcher.
        em.WriteEvent(new string("TimeMap".ToCharArray()), "LINK");
        Assert.True(em.ReadEvent("TimeMap", "LINK"));
    }

    class Disp { public event EventHandler Fired; public void Raise() { if (Fired != null) Fired(this, EventArgs.Empty); } }
    class Lsn { public int N; void OnFired(object s, EventArgs e) { N++; } }

    [Fact]
    public void EventListenersAreBoundAndUnboundByHandlerName()
    {
        EventManager em = new EventManager();
        Disp d = new Disp();
        Lsn l = new Lsn();
        // The handler is found by name even though OnFired is private, and it is bound to the
        // dispatcher's event.
        em.AddEventListener(d, "Fired", l, "OnFired");
        d.Raise();
        Assert.Equal(1, l.N);
        em.RemoveEventListener(d, "Fired", l, "OnFired");
        d.Raise();
        Assert.Equal(1, l.N);
        // An unknown handler name binds nothing and throws nothing.
        em.AddEventListener(d, "Fired", l, "NoSuchHandler");
        d.Raise();
        Assert.Equal(1, l.N);
    }

    class Rec
    {
        public List<string> Calls = new List<string>();
        public object Sender;
        public Action OnB;
        public void A(object from, EventArgs e) { Calls.Add("a"); Sender = from; }
        public void B(object from, EventArgs e) { Calls.Add("b"); if (OnB != null) OnB(); }
    }

    [Fact]
    public void DispatcherAddsAListenerOnceRemovesItAndDispatchesASnapshot()
    {
        EventSystem.EventDispatcher d = new EventSystem.EventDispatcher();
        Rec r = new Rec();
        d.AddEventListener("x", r.A);
        // Adding the same handler twice keeps one entry; the sender passed to it is the
        // dispatcher, and an event with no listeners does nothing.
        d.AddEventListener("x", r.A);
        d.DispatchEvent("x");
        d.DispatchEvent("none");
        Assert.Equal(new[] { "a" }, r.Calls);
        Assert.Same(d, r.Sender);
        d.RemoveEventListener("x", r.A);
        // Removing from an event with no listeners is harmless.
        d.RemoveEventListener("none", r.A);
        d.DispatchEvent("x");
        Assert.Single(r.Calls);
        d.AddEventListener("x", r.B);
        d.AddEventListener("x", r.A);
        // B removes A during the dispatch, yet A still runs in that dispatch because the listeners
        // were taken as a snapshot; the next dispatch calls only b.
        r.OnB = () => d.RemoveEventListener("x", r.A);
        r.Calls.Clear();
        d.DispatchEvent("x");
        d.DispatchEvent("x");
        Assert.Equal(new[] { "b", "a", "b" }, r.Calls);
        d.AddEventListener("x", r.A);
        // Only A remains afterwards, and it is not duplicated even though it was already
        // registered.
        d.AddThisEventListenerAndDeleteOthers("x", r.A);
        r.Calls.Clear();
        d.DispatchEvent("x");
        Assert.Equal(new[] { "a" }, r.Calls);
    }

    [Fact]
    public void GenericDispatcherAddsAListenerOnceAndRemovesIt()
    {
        GenericEventSystem.EventDispatcher d = new GenericEventSystem.EventDispatcher();
        Rec r = new Rec();
        d.AddEventListener("x", r.A);
        d.AddEventListener("x", r.A);
        d.DispatchEvent("x");
        Assert.Equal(new[] { "a" }, r.Calls);
        Assert.Same(d, r.Sender);
        d.RemoveEventListener("x", r.A);
        d.DispatchEvent("x");
        Assert.Single(r.Calls);
    }

    /// <summary>
    /// Marker interfaces used only as type keys; SvcA implements neither, and it is still
    /// registered under them.
    /// </summary>
    interface IRa : IService { }
    interface IRb : IService { }
    class SvcA : IService { }

    [Fact]
    public void ServiceLocatorKeepsByTypeAndByNameAndRemovesEveryKeyOfAService()
    {
        ServiceLocator l = new ServiceLocator();
        SvcA a = new SvcA(), b = new SvcA();
        Assert.Same(a, l.Add<IRa>(a));
        Assert.Same(a, l.Get<IRa>());
        Assert.Same(a, l.Get(typeof(IRa)));
        Assert.Null(l.Get<IRb>());
        Assert.Null(l.Get((Type)null));
        // A type key is not visible under its name, so "IRa" finds nothing.
        Assert.Null(l.Get("IRa"));
        Assert.Same(b, l.Add("b", b));
        Assert.Same(b, l.Get("b"));
        // Registers a under both the IRb type key and the name "both".
        Assert.Same(a, l.Add<IRb>("both", a));
        Assert.Same(a, l.Get<IRb>());
        Assert.Same(a, l.Get("both"));
        l.Add("alias", a);
        l.Remove("b");
        Assert.Null(l.Get("b"));
        // Removing the service itself clears every key that points to it: IRa, IRb, "both" and
        // "alias".
        l.Remove(a);
        Assert.Null(l.Get<IRa>());
        Assert.Null(l.Get<IRb>());
        Assert.Null(l.Get("both"));
        Assert.Null(l.Get("alias"));
        l.Add<IRa>(a);
        // Adding under an existing type key replaces the earlier service.
        l.Add<IRa>(b);
        Assert.Same(b, l.Get<IRa>());
        l.Clear();
        Assert.Null(l.Get<IRa>());
        // The game registers both script managers; they are different keys.
        Setup();
        ScriptManager xml = new ScriptManager();
        Assert.Same(xml, ApplicationManager.Services.Get<XMLScript.IScriptManager>());
        Assert.IsType<MVCScript.ScriptManager>(ApplicationManager.Services.Get<MVCScript.IScriptManager>());
    }
}

/*
 * View-side scriptable item read from XML. Position, rotation, scale and colour arrive as strings,
 * and Initialize converts them after linking and initializing the Script. InitializeBehaviours
 * attaches each script behaviour class to this item or to a named child through overridable hooks.
 * It then routes the instance's MouseUp, MouseDown, Drop and InputText to handlers that launch the
 * matching script events. Parameters are parsed lazily into a ParamsGroup that falls back to the
 * "ByUD" group.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Xml.Serialization;
using MVCScript;

public class ViewItem : ViewElement, IScriptable {
	
	public event MVCScript.ScriptManager.ScriptEventHandler MouseUp;
	public event MVCScript.ScriptManager.ScriptEventHandler MouseDown;
	public event MVCScript.ScriptManager.ScriptEventHandler Drop;
	public event MVCScript.ScriptManager.ScriptEventHandler InputText;
	
	[XmlIgnore]
	public IViewTemplate Template;
	
	[XmlAttribute ("ID")]public string ID { get; set; }
	[XmlAttribute ("Template")]public string TemplateName { get; set; }
	protected string _paramsString;
	[XmlAttribute ("Params")]public string ParamsString{
		get{return _paramsString;}	
		set{_paramsString = value;}
	}
	/// <summary>
	/// ID of the group in Parameters.LastCreated that supplies values for keys this item does not
	/// set itself.
	/// </summary>
	protected string _paramsDefault = "ByUD";
	/// <summary>
	/// Stays null until the first parameter access; after that, ParamsString is not parsed again.
	/// </summary>
	protected ParamsGroup _params = null;
	
	[XmlAttribute ("Position")]public string PositionString = "0,0,0";	
	[XmlIgnore] protected Vector3 _position = new Vector3(0,0,0);
	[XmlIgnore] public Vector3 Position{get{return _position;}set{_position = value;}}
	
	[XmlAttribute ("Rotation")]public string RotationString = "0,0,0";	
	[XmlIgnore] protected Quaternion _rotation = new Quaternion(0,0,0,1);
	[XmlIgnore] public Quaternion Rotation{get{return _rotation;}set{_rotation = value;}}
	
	[XmlAttribute ("Scale")]public string ScaleString = "1,1,1";
	[XmlIgnore] protected Vector3 _scale = new Vector3(1,1,1);
	[XmlIgnore] public Vector3 Scale{get{return _scale;}set{_scale = value;}}
	
	[XmlAttribute ("Color")]public string ColorString = "#FFFFFF";
	[XmlIgnore] protected Color _color = Color.white;
	[XmlIgnore] public Color Color{get{return _color;}set{
		_color = value;
	}}
	[XmlElement("Script")]public Script Script;
	
    public ViewItem():base(){
    }
	
	/// <summary>
	/// Expects comma-separated x,y,z values read with the invariant culture, so "1.5,0,-2" parses
	/// the same in every locale. Input with fewer than three parts throws.
	/// </summary>
	protected Vector3 GetVector3(string str)
	{
		string[] cords = str.Split(',');
		return new Vector3(float.Parse(cords[0],CultureInfo.InvariantCulture),float.Parse(cords[1],CultureInfo.InvariantCulture),float.Parse(cords[2],CultureInfo.InvariantCulture));
	}
	/// <summary>
	/// The three values are Euler angles in degrees; for example, "0,90,0" is a quarter turn about
	/// y.
	/// </summary>
	protected Quaternion GetQuaternion(string str)
	{
		string[] cords = str.Split(',');
		return Quaternion.Euler(float.Parse(cords[0],CultureInfo.InvariantCulture),float.Parse(cords[1],CultureInfo.InvariantCulture),float.Parse(cords[2],CultureInfo.InvariantCulture));
	}
	
	/// <summary>
	/// Reads the hex digits as RGB, with alpha fixed at 1. For example, "#FF8000" gives r=1,
	/// g=128/255≈0.502 and b=0. Blank or whitespace-only input returns white.
	/// </summary>
	public Color GetColor(string hexColor)
	{
		if(hexColor.Trim()==string.Empty) return Color.white;
		
		hexColor = hexColor.Replace ("#", string.Empty);
		Color c = new Color();
      	int v = int.Parse(hexColor, System.Globalization.NumberStyles.AllowHexSpecifier);
		
		
		
		c.r = ((v & 0xff0000) >> 16)/255.0f;
		c.g = ((v & 0xff00) >> 8)/255.0f;
		c.b = (v & 0xff)/255.0f;
		c.a = 1.0f;
		return c;
	}
	
	/// <summary>
	/// The string fields are converted only here, so they must already hold their XML or default
	/// values before this call.
	/// </summary>
	override public void Initialize(){
		base.Initialize();	
		if(Script!=null){
			Script.Parent = this;
			Script.Initialize();
		}
		
		_position = GetVector3(PositionString);
		_scale = GetVector3(ScaleString);
		_rotation = GetQuaternion(RotationString);
		_color = GetColor(ColorString);
		
		
	}
	
	/// <summary>
	/// An empty Target attaches the behaviour to this item, and a child target that cannot be
	/// resolved skips it. Only a non-null instance is stored on the behaviour and wired to this
	/// item's handlers.
	/// </summary>
	public virtual void InitializeBehaviours(){
		if(Script==null)return;
		foreach (ScriptBehaviour sb in Script.Behaviours) {		
			object behaviourInstance = null;
			if(sb.Target!=string.Empty){
				ViewItem child = GetChild(sb.Target) as ViewItem;					
				
				if(child!=null)
				{
					behaviourInstance = AddBehaviourToChild(child,sb.Class);		
				}
				
			}else{					
				behaviourInstance = AddBehaviourToThis(sb.Class);				
			}
			//handle return
			if(behaviourInstance!=null)
			{					
				
				sb.Instance = behaviourInstance;
				
				IEventManager eventManager = ApplicationManager.Services.Get<IEventManager>() as IEventManager;
				eventManager.AddEventListener(behaviourInstance,"MouseUp",this,"hMouseUp");
				eventManager.AddEventListener(behaviourInstance,"MouseDown",this,"hMouseDown");
				eventManager.AddEventListener(behaviourInstance,"Drop",this,"hDrop");
				eventManager.AddEventListener(behaviourInstance,"InputText",this,"hInput");				
				
			}
		}
		
	}
	
	/// <summary>
	/// The default hooks return null, so without an override nothing is attached and no events are
	/// wired.
	/// </summary>
	protected	virtual object AddBehaviourToChild(ViewItem child,Type behaviourClass){		
		return null;
	}
	protected virtual object AddBehaviourToThis(Type behaviourClass){
		return null;
	}
	
	public virtual void ManageTemplate(){		
		if(!string.IsNullOrEmpty(TemplateName))
		{
			// Looks up "View" plus TemplateName, and reports an error instead of instantiating
			// when no such class exists.
			Type t = Type.GetType("View"+TemplateName);
			if(t!=null)
			{
				Template = Activator.CreateInstance(t) as IViewTemplate;	
				Template.InitializeView(this);
			}else
			{
				ApplicationManager.Error(this+">Can't find Template called '"+TemplateName+"'");
			}
		}
	}
	
	/// <summary>
	/// Returns null here, so child targets in InitializeBehaviours resolve only when a subclass
	/// overrides this.
	/// </summary>
	public virtual ViewItem GetChild(string id){		
		return null;
	}
	
	protected void ProcessParams(){
		if(_params != null)return;	
		
		_params = ParamsGroup.CreateFromCSV(this.ID,_paramsDefault,_paramsString);
	}
	
	public string GetParam(string key){		
		ProcessParams();
		// Concatenating with string.Empty turns the returned object into a string, so a missing
		// key comes back as an empty string.
		return string.Empty+_params.GetValue(key);		
	}
	/// <summary>
	/// If the key exists only in the default group, that shared item is the one updated; a key
	/// found nowhere is added to this item's group.
	/// </summary>
	public void SetParam(string key,string val){
		ProcessParams();
		_params.SetValue(key,val);		
	}
	/// <summary>
	/// Copies the fully resolved value from the other item, including its defaults and bracket
	/// substitutions.
	/// </summary>
	public void CopyParam(string key,ViewItem fromitem){
		ProcessParams();
		SetParam(key,fromitem.GetParam(key));
	}
	
	
	/// <summary>
	/// Names are matched case-insensitively, and only the first matching event is dispatched.
	/// </summary>
	public void LaunchEvent(string EventName){
		if(Script==null)return;
		if(Script.Events == null)return;
		foreach (var ev in Script.Events) {
			if(ev.Name.ToLower()==EventName.ToLower())
			{
				ev.Dispatch();
				break;
			}
		}
	}
	
	/// <summary>
	/// Unlike LaunchEvent, names are compared case-sensitively here.
	/// </summary>
	public bool IsEventProcessed(ScriptEvent scriptEvent){		
		if(Script==null)return false;
		if(Script.Events == null)return false;
		foreach (var ev in Script.Events) {
			if(ev.Name==scriptEvent.Name && ev.Processed)
			{
				return true;
			}
		}
		return false;
	}
	
	
	
	/// <summary>
	/// Each of these handlers, wired by InitializeBehaviours, launches the script event of the same
	/// name; hInput launches "InputText".
	/// </summary>
	public virtual void hMouseUp(object sender, System.EventArgs args) {
		LaunchEvent("MouseUp");
		
	}
	public virtual void hMouseDown(object sender, System.EventArgs args) {
		
		LaunchEvent("MouseDown");
		
	}
	public virtual void hDrop(object sender, System.EventArgs args) {
		
		LaunchEvent("Drop");
		
	}

	public virtual void hInput(object sender, System.EventArgs args) {
		LaunchEvent("InputText");
		
	}
}

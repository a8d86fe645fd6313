/*
 * Logic-side scriptable item read from XML, taking its ID, template name, parameter string and
 * optional Script from attributes and elements. Initialize links the Script to this item and
 * initializes it. ManageTemplate instantiates a template class by name. LaunchEvent and
 * IsEventProcessed search the Script's events. Parameters are parsed into a dictionary with
 * lowercased keys whenever ParamsString is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MVCScript;

public class LogicItem : LogicElement, IScriptable {
	[XmlIgnore]
	public ILogicTemplate Template;
	
	[XmlAttribute ("ID")]public string ID { get; set; }
	[XmlAttribute ("Template")]public string TemplateName { get; set; }	
	
	[XmlIgnore] public Dictionary<string,object> Params = new Dictionary<string,object>();
	protected string _paramsString;
	/// <summary>
	/// Setting this reparses the string at once, so XML deserialization fills Params as soon as it
	/// assigns the attribute.
	/// </summary>
	[XmlAttribute ("Params")]public string ParamsString { 
		get{
			return _paramsString;
		}set{
			_paramsString = value;       		
			ProcessParams();
		}
	}
	[XmlElement("Script")]public Script Script;	
	
	
    public LogicItem():base(){
    }
	
	override public void Initialize(){
		base.Initialize();	
		if(Script!=null){
			Script.Parent = this;
			Script.Initialize();
		}
		
	}	
	public virtual void ManageTemplate(){		
		if(!string.IsNullOrEmpty(TemplateName))
		{
			// The class name is "Logic" plus TemplateName; for example, "Door" resolves LogicDoor.
			Type t = Type.GetType("Logic"+TemplateName);
			Template = Activator.CreateInstance(t) as ILogicTemplate;	
			Template.InitializeLogic(this);			
		}
	}
	
	public override void Destroy(){
		base.Destroy();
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
	/// Entries are comma-separated key=value pairs, and keys are lowercased. For example,
	/// "Speed=3,dir=left" stores speed as "3" and dir as "left". A repeated key overwrites the
	/// earlier value, and old entries are never cleared.
	/// </summary>
	protected void ProcessParams(){
		string[] paramsStrList = _paramsString.Split(',');
		foreach (string paramStr in paramsStrList) {			
			if(paramStr.Trim()==string.Empty)continue;
			string[] splitted = paramStr.Split('=');
			string key = splitted[0].ToLower();
			string val = splitted[1];
			Params[key] = val;
		}
	}
	public object GetParam(string key,object defaultValue){
		// The key is lowercased so that it matches the keys stored by ProcessParams.
		key = key.ToLower();
		if(Params.ContainsKey(key))return Params[key];
		return defaultValue;
	}
	
}

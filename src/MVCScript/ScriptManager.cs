/*
 * Binds script events to C# events on their dispatcher and runs handler text by reflection.
 * AddScriptEventListener subscribes EventHandler to the named event and marks the script event
 * processed; when the event fires, EventHandler runs Call for each script event of that name. Call
 * runs each ';'-separated call on a target found either through a bracketed path from "this" or
 * "parent" or through a [$Name] service lookup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace MVCScript
{
	public class ScriptManager : IService, IScriptManager
	{	
		public delegate void ScriptEventHandler(ScriptEvent scriptEvent);
        public ScriptManager()
        {

        }
		public void AddScriptEventListener(ScriptEvent scriptEvent)
		{
			string eventName = scriptEvent.Name;
			IScriptable dispatcher = scriptEvent.Parent.Parent;
			if(dispatcher.IsEventProcessed(scriptEvent))return;
			EventInfo def = dispatcher.GetType().GetEvent(eventName);
			if(def == null)def = dispatcher.GetType().BaseType.GetEvent(eventName);
			if(def != null)
			{
				MethodInfo method = this.GetType().GetMethod("EventHandler",BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance);
				// The delegate is created for the event's own handler type, so that type must
				// accept a single ScriptEvent argument or CreateDelegate throws.
				Delegate del = Delegate.CreateDelegate(def.EventHandlerType,this,method);
				def.AddEventHandler(dispatcher,del);
				scriptEvent.Processed = true;
			}
			else
			{
				ApplicationManager.Error(this + " > Event '" + eventName +"' not Found in " + dispatcher);
			}
		}
		public void EventHandler(ScriptEvent scriptEvent)
		{
			// Every handler registered under this event name on the same script runs, not only the
			// entry whose delegate fired.
			foreach(ScriptEvent sEvent in scriptEvent.Parent.Events)
			{
				if(sEvent.Name == scriptEvent.Name)
				{ 
					Call(sEvent.Handler, sEvent.Parent);
				}
			}
		}
		public void RemoveEventListener(object dispatcher, string eventName, string scriptString)
		{
		}
		public void Call(string scriptString, object target)
		{
			Script script = (Script)target;
			object actual = null;
			Dictionary<string,object> objectByKey = new Dictionary<string,object>();
			objectByKey["this"] = script;
			objectByKey["parent"] = script.Parent;
			// Each ';'-separated part is one call, e.g. "[parent>Hud].Show();[$Audio].Play(click)"
			// makes two calls in order.
			string[] methodsStack = scriptString.Split(';');
			foreach(string methodAlone in methodsStack)
			{
				if(methodAlone.Trim() == string.Empty)continue;
				actual = null;
				string[] methodAndArgArray = methodAlone.Split('(');
				string methodPath = methodAndArgArray[0].Replace("(", string.Empty);
				string argString = methodAndArgArray[1].Replace(")", string.Empty);
				argString = argString.Replace(";", string.Empty);
				// Arguments are passed as the raw text between the parentheses; an empty list
				// becomes null so a parameterless method can be invoked.
				object[] args = argString.Split(',');
				if(args.Length > 0)
				{
					if((string)args[0] == string.Empty)args = null;
				}else{args = null;}
				
				
				Regex baliseRegExp = new Regex(@"\[.+?\]");
				Match baliseMatch = baliseRegExp.Match(methodPath);
				
				// For "[parent>Hud].Show()" the path starts at the script's Parent and reads its
				// public field Hud, leaving "Show" as the method; a segment that matches nothing
				// leaves the current object unchanged.
				if(!methodPath.Contains("[$"))
				{
					string tag = baliseMatch.ToString().Replace("[",string.Empty).Replace("]", string.Empty);
					
					string[] subClasses = tag.Split('>');
					foreach(string subClass in subClasses)
					{
						if(actual == null)
						{
							if(objectByKey.ContainsKey(subClass))
							{
								actual = objectByKey[subClass];
							}
						}
						else
						{
							FieldInfo field = actual.GetType().GetField(subClass);
							if(field != null)
							{
								actual = field.GetValue(actual);
							}
						}
					}
					methodPath = methodPath.Replace("[" + tag +"].", string.Empty);
				}
				else
				{
					string[] objectAndMethod = methodPath.Split('.');
					string objectName = objectAndMethod[0];
					objectName = objectName.Replace("[$",string.Empty).Replace("]",string.Empty);
					methodPath = objectAndMethod[1];
					actual = ApplicationManager.Services.Get(objectName);
				}
				
				
				MethodInfo method = actual == null ? null : actual.GetType().GetMethod(methodPath);
				if(method != null)
				{
					method.Invoke(actual, args);
				}
				else
				{
					ApplicationManager.Error(this + " >" + methodPath +"() Not found in " + actual);
				}
			}
		}
	}
}

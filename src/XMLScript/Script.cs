/*
 * Loads XML-described condition scripts, updates them every frame and calls methods named in their
 * text by reflection. ScriptManager registers as the IScriptManager service, keeps the running
 * scripts, owns the static ScriptLocator and rewrites texts with aliases. Each Script creates one
 * ScriptCondition per definition and queues itself with the manager; each condition resolves its
 * Expression through the locator and, when that call returns true, runs its OnTrue calls and
 * nested conditions.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using UnityEngine;

namespace XMLScript
{
	[XmlRoot("ScriptAliases")]
	public class ScriptAliasesDef
	{
		[XmlElement("ScriptAlias")]
		public List<ScriptAliasDef> Aliases{get;set;}
	}
	[XmlType("ScriptAlias")]
	public class ScriptAliasDef
	{
		[XmlAttribute("Key")]
		public string Key{get;set;}
		[XmlAttribute("Value")]
		public string Value{get;set;}
	}
	public class ScriptManager : Process, IProcess, IService, IScriptManager
	{	
		public static ScriptLocator Locator = new ScriptLocator();
		public ScriptAliasesDef Aliases;
		public static void Error(string text)
		{
			UnityEngine.Debug.LogError(text);
		}
		protected List<IScript> _scripts = new List<IScript>();
		/// <summary>
		/// Changes are only queued and applied at the start of the next Update, so a script that
		/// adds or removes scripts mid-pass does not alter the list being iterated.
		/// </summary>
		protected List<IScript> _scriptsToRemove = new List<IScript>();
		protected List<IScript> _scriptsToAdd = new List<IScript>();
		public override void Initialize()
		{
			base.Initialize();
			// Script and ScriptCondition fetch the manager from this registration, so a manager
			// must be constructed before any script is instantiated.
			ApplicationManager.Services.Add<IScriptManager>(this);
		}
		public ScriptManager()
		{ 
			Initialize();
		}
		public ScriptManager(string aliasesFileName)
		{ 
			IDataLoader dataLoader = ApplicationManager.Services.Get<IDataLoader>() as IDataLoader;
			Aliases  = dataLoader.Load<ScriptAliasesDef>(aliasesFileName);
			Initialize();
		}
		public override void Update()
		{
			base.Update();
			if(_scriptsToRemove.Count > 0)
			{
				// Removals run before additions, so a script removed and re-added in the same
				// frame stays in the list.
				foreach(IScript script in _scriptsToRemove)
				{
					_scripts.Remove(script);
				}				
				_scriptsToRemove = new List<IScript>();
			}
			if(_scriptsToAdd.Count > 0)
			{
				foreach(IScript script in _scriptsToAdd)
				{
					_scripts.Add(script);
				}
				_scriptsToAdd = new List<IScript>();
			}
			foreach(IScript script in _scripts)
			{
				script.Update();
			}
		}
		public IScript AddScript(IScript script)
		{
			_scriptsToAdd.Add(script);
			return script;
		}
		public IScript RemoveScript(IScript script)
		{
			_scriptsToAdd.Remove(script);
			_scriptsToRemove.Add(script);
			return script;
		}
		public void ClearAll()
		{
			_scriptsToRemove = new List<IScript>();
			_scriptsToAdd = new List<IScript>();
			_scripts = new List<IScript>();
		}
		public void ApplyAliases(ref string text)
		{
			if(Aliases == null)return;
			if(text == null)return;
			// Aliases apply in file order, each to the result of the previous one: with A→B listed
			// before B→C, "A" ends up as "C".
			foreach(ScriptAliasDef alias in Aliases.Aliases)
			{
				text = text.Replace(alias.Key,alias.Value);
			}
		}
	}
	/**********************************************************************
	 **********************************************************************
	 *	LOCATOR
	 **********************************************************************
	 **********************************************************************/
	public interface IScriptExternalLocator
	{
		object GetObject(string objectName);
	}
	/// <summary>
	/// Resolves dotted paths: the first name goes to the external locators in registration order,
	/// and each later name is read as a field or property of the object before it.
	/// </summary>
	public class ScriptLocator
	{
		/// <summary>
		/// Set by ScriptCondition.Update; any first path name containing '*' resolves to it.
		/// </summary>
		public ScriptCondition CurrentCondition;
		
		protected List<IScriptExternalLocator> _externalLocators = new List<IScriptExternalLocator>();

		public ScriptMethodInstance GetMethod(string methodString)
		{
			if(!methodString.Contains("("))
			{
				return null;
			}
			ScriptMethodInfo methodInfo = new ScriptMethodInfo(methodString);
			// The method is looked up by name on the resolved object's runtime type; a missing
			// method leaves Method null, so Call returns null.
			object obj = GetObject(methodInfo.ObjectStack);
			if(obj != null)
			{
				return new ScriptMethodInstance(){ Info = methodInfo, ObjectCaller = obj,
					Method = obj.GetType().GetMethod(methodInfo.MethodName)};
			}
			return null;
		}
		public object GetObject(string objectName, object parent )
		{
			if(parent == null)
			{
				if(objectName.Contains("*")){ return CurrentCondition;}
				object result = null;
				foreach(IScriptExternalLocator locator in _externalLocators)
				{
					result = locator.GetObject(objectName);
					if(result != null)return result;
				}
				return null;
			}
			// Public and non-public, instance and static members are all searched, and a field
			// wins over a property of the same name.
			FieldInfo finfo= parent.GetType ().GetField (objectName, BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Static );
			PropertyInfo pinfo = parent.GetType ().GetProperty (objectName, BindingFlags.Public|BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Static );
			if(finfo != null) return finfo.GetValue(parent);
			if(pinfo != null)
			{
				return pinfo.GetValue(parent,null);
			}
			return new ObjectNotFoundException();
		}
		public object GetObject(string[] objectStack)
		{
			object current = null;
			foreach(string objectName in objectStack)
			{
				// Each name is looked up on the previous result; a null midway sends the next name
				// back to the external locators, and a not-found marker stays one to the end.
				current = GetObject (objectName, current);
			}
			return current;
		}
		public object GetObject(string ObjectStackString)
		{
			return GetObject(ObjectStackString.Split('.'));
		}
		public void AddExternalLocator(IScriptExternalLocator externalLocator)
		{
			_externalLocators.Add(externalLocator);
		}
	}
	/// <summary>
	/// A plain marker class, not an exception type, returned by GetObject instead of null when a
	/// named member is missing; UpdateParams checks for it.
	/// </summary>
	public class ObjectNotFoundException
	{
	}
	/**********************************************************************
	 **********************************************************************
	 *	SCRIPT DEFINITION
	 **********************************************************************
	 **********************************************************************/
	public class ScriptComponentDef
	{
		
	}
	/// <summary>
	/// XML form of one condition: Expression is a call expected to return bool, and OnTrue and
	/// OnFalse hold ';'-separated calls given as attributes or as child elements that may also hold
	/// nested conditions.
	/// </summary>
	[XmlType("Condition")]
	public class ScriptConditionDef: ScriptComponentDef
	{
		[XmlElement("Condition")]
		public List<ScriptConditionDef> Conditions {get; set;}
		
		[XmlAttribute("Expression")]
		public string Expression;
		
		[XmlAttribute("OnTrue")]
		public string OnTrue;
		
		[XmlAttribute("OnFalse")]
		public string OnFalse;

		[XmlElement("OnTrue")]
		public SubConditionNode OnTrueNode;
		
		[XmlElement("OnFalse")]
		public SubConditionNode OnFalseNode;
		[XmlIgnore]
		public bool AliasApplied = false;
		
		public ScriptCondition Instantiate(object parent)
		{	
			// Child element text replaces the attribute value, so an <OnTrue> element wins over an
			// OnTrue attribute.
			if(OnTrueNode != null){OnTrue = OnTrueNode.Text;}
			if(OnFalseNode != null){OnFalse = OnFalseNode.Text;}
			ScriptCondition condition = new ScriptCondition();
			condition.Def = this;
			condition.Parent = parent;
			condition.Initialize();
			
			return condition;
		}
	}
	/// <summary>
	/// Content of an &lt;OnTrue&gt; or &lt;OnFalse&gt; element: its text is the call list and its
	/// &lt;Condition&gt; children are nested conditions.
	/// </summary>
	public class SubConditionNode
	{
		[XmlElement("Condition")]
		public List<ScriptConditionDef> Conditions {get; set;}
		[XmlText]
		public string Text;
	}
		/**********************************************************************
	 **********************************************************************
	 *	SCRIPTABLE_DEFINITION
	 **********************************************************************
	 **********************************************************************/
	[XmlType("Script")]
	public class ScriptDef
	{
		[XmlElement("Condition")]
		public List<ScriptConditionDef> Conditions{get;set;}
		
		public Script Instantiate(IScriptable parent)
		{
			Script script = new Script();
			script.Def = this;
			script.Parent = parent;
			// Initialize builds the conditions and queues the script with the manager, so it
			// starts updating on the manager's next Update.
			script.Initialize();
			return script;
		}
		public void  CopyFrom(ScriptDef otherDef)
		{
			
			
			// Appends the other definition's condition objects by reference, so both definitions
			// share them and their alias flags; Conditions must already be non-null.
			foreach(ScriptConditionDef cond in otherDef.Conditions)
			{
				Conditions.Add(cond);
			}
		}
	}
	public class ScriptableDef
	{
		[XmlElement("Script")]
		public ScriptDef Script{get;set;}
	}
	/**********************************************************************
	 **********************************************************************
	 *	SCRIPT
	 **********************************************************************
	 **********************************************************************/
	public class Script: Process, IProcess, IScript
	{
		public ScriptDef Def;
		public IScriptable Parent;
		protected List<ScriptCondition> _conditions = new List<ScriptCondition>();
		public Script()
		{
			
		}
		public override void Initialize()
		{
			base.Initialize();
			foreach(ScriptConditionDef def in this.Def.Conditions)
			{
				_conditions.Add(def.Instantiate(this));
			}
			IScriptManager scriptManager = ApplicationManager.Services.Get<IScriptManager>() as IScriptManager;
			scriptManager.AddScript(this);
		}
		public override void Update()
		{
			base.Update();
			foreach(ScriptCondition cond in _conditions)
			{
				cond.Update();
			}
		}
		public override void Destroy()
		{
			IScriptManager scriptManager = ApplicationManager.Services.Get<IScriptManager>() as IScriptManager;
			// Removal is only queued, so a script destroyed during a manager pass can still be
			// updated later in that pass.
			scriptManager.RemoveScript(this);
			base.Destroy();
		}
	}
	/**********************************************************************
	 **********************************************************************
	 *	SCRIPT COMPONENT
	 **********************************************************************
	 **********************************************************************/
	public class ScriptComponent : Process
	{
		/// <summary>
		/// The owner: the Script for top-level conditions, the enclosing ScriptCondition for nested
		/// ones.
		/// </summary>
		public object Parent;
	}
	/**********************************************************************
	 **********************************************************************
	 *	CONDITION
	 **********************************************************************
	 **********************************************************************/
	public class ScriptCondition : ScriptComponent
	{
		public ScriptConditionDef Def;
		protected ScriptLocator Locator;
		/// <summary>
		/// Resolved lazily on the first Update and then reused, so the expression's target object
		/// is fixed once found.
		/// </summary>
		protected ScriptMethodInstance ExpressionInstance;
		public override void Initialize()
		{
			base.Initialize();
			// Aliases are applied once per definition and written back into it, since several
			// instances can share one definition and must not substitute twice.
			if(!Def.AliasApplied)
			{
				IScriptManager scriptManager = ApplicationManager.Services.Get<IScriptManager>() as IScriptManager;
				scriptManager.ApplyAliases(ref Def.Expression);
				scriptManager.ApplyAliases(ref Def.OnTrue);
				scriptManager.ApplyAliases(ref Def.OnFalse);
				if(Def.OnTrueNode != null){scriptManager.ApplyAliases(ref Def.OnTrueNode.Text);}
				if(Def.OnFalseNode != null){scriptManager.ApplyAliases(ref Def.OnFalseNode.Text);}
				Def.AliasApplied = true;
			}
			Locator = ScriptManager.Locator;
		}
		public override void Update()
		{
			base.Update();
			// Set before evaluation so a '*' path in the expression or its arguments resolves to
			// this condition.
			ScriptManager.Locator.CurrentCondition = this;
			
			if(ExpressionInstance == null )
			{
				// If the text has no '(' or its path resolves to null, this stays null and the
				// lookup is retried next frame.
				ExpressionInstance = Locator.GetMethod(Def.Expression);
			}
			if(ExpressionInstance != null)
			{
				object result = ExpressionInstance.Call();
				// Only a boxed true counts; false, null, non-bool results and failed calls do
				// nothing.
				if(result is bool && ((bool)result) == true)
				{
					OnTrue();
				}
			}
		}
		public override void Destroy()
		{
			base.Destroy();
		}
		public virtual void OnTrue()
		{
			// Each non-blank trimmed part is resolved and called in order, e.g. "Door.Open();
			// Sound.Play(bell)" calls Open then Play.
			string[] onTrueStack = (Def.OnTrue ?? string.Empty).Split(';');
			foreach(string onTrueMethodString in onTrueStack)
			{
				if(onTrueMethodString == null)continue;
				if(onTrueMethodString.Trim() == string.Empty)continue;
				string methodCall = onTrueMethodString.Replace(";",string.Empty);
				methodCall = methodCall.Trim();
				Debug.Log(methodCall);
				ScriptMethodInstance onTrueMethod = ScriptManager.Locator.GetMethod(methodCall);
				if(onTrueMethod != null)onTrueMethod.Call();
				
			}
			if(Def.OnTrueNode != null)
			{
				// Nested conditions are created fresh on every true evaluation, updated once
				// immediately with this condition as parent, and not kept afterwards.
				foreach(ScriptConditionDef condDef in Def.OnTrueNode.Conditions)
				{
					ScriptCondition cond = condDef.Instantiate(this);
					cond.Update();
				}
			}
		}
	}
	/**********************************************************************
	 **********************************************************************
	 *	SCRIPT METHOD
	 **********************************************************************
	 **********************************************************************/
	public class ScriptMethodInfo
	{
		/// <summary>
		/// Parses call text of the form object path, '.', method name, then parameters in
		/// parentheses.
		/// </summary>
		public const  string OPEN_PARAMS = "(";
		public const  string CLOSE_PARAMS = ")";
		public const  char OBJECT_SEPARATOR = '.';
		public const  char PARAMS_SEPARATOR = ',';
		
		private string ObjectStackAndMethodNameString;
		private string ObjectStackString;
		private string MethodNameString;
		private string ParamsString;
		
		public string[] ObjectStack;
		public string MethodName;
		public string[] Params;
		
		public ScriptMethodInfo(string methodString)
		{
			int indexOpenParams = methodString.IndexOf(OPEN_PARAMS);
			int indexCloseParams = methodString.LastIndexOf(CLOSE_PARAMS);
			
			// For "Vars.IsGreater(Score, 10)" the '(' is at index 14, giving ObjectStack ["Vars"],
			// MethodName "IsGreater" and ParamsString "Score, 10"; the text must hold a '.' before
			// its first '('.
			ObjectStackAndMethodNameString = methodString.Substring(0,indexOpenParams);
			ParamsString = methodString.Substring(indexOpenParams + 1, indexCloseParams - indexOpenParams  - 1);
			
			int lastIndexObjectSeparator = ObjectStackAndMethodNameString.LastIndexOf(OBJECT_SEPARATOR);
			ObjectStackString = ObjectStackAndMethodNameString.Substring(0,lastIndexObjectSeparator);
			MethodNameString = ObjectStackAndMethodNameString.Substring(lastIndexObjectSeparator + 1, ObjectStackAndMethodNameString.Length - (lastIndexObjectSeparator + 1));
			
			ObjectStack = ObjectStackString.Split(OBJECT_SEPARATOR);
			MethodName = MethodNameString;
			Params = Split(ParamsString, PARAMS_SEPARATOR);
		}
		/// <summary>
		/// Splits only at parenthesis depth zero, so "a, f(b, c)" gives "a" and " f(b, c)"; an
		/// empty string gives one empty element.
		/// </summary>
		private string[] Split(string stringToSplit, char separator)
		{
			List<string> result = new List<string>();
			char[] list = stringToSplit.ToCharArray();
			int parenthesesDepth = 0;
			string res = string.Empty;
			foreach(char chr in list)
			{
				if(chr == '(')parenthesesDepth++;
				if(chr == ')')parenthesesDepth--;
				if(chr == separator)
				{
					if(parenthesesDepth <=  0)
					{
						result.Add(res);
						res =  string.Empty;
					}
					else
					{
						res += chr;
					}
				}
				else
				{
					res+=chr;
				}
			}
			result.Add(res);
			return result.ToArray();
		}
	}
	/// <summary>
	/// A resolved call: target object, MethodInfo and parsed text, with argument values resolved on
	/// the first successful call and reused afterwards.
	/// </summary>
	public class ScriptMethodInstance
	{
		public ScriptMethodInfo Info;
		public object ObjectCaller;
		public MethodInfo Method;
		private string _paramString;
		private object[] _paramsObjects;
		protected bool _called;
		public object Call()
		{
			if(Method == null)return null;
			if(ObjectCaller == null)return null;
			if(UpdateParams())
			{
				_called = true;
				// "Go()" parses to one empty parameter, which is replaced by no arguments so a
				// parameterless method can be invoked.
				if(_paramsObjects != null
					&& _paramsObjects.Length == 1
					&& _paramsObjects[0] != null
					&& _paramsObjects[0].ToString() == string.Empty)
				{
					_paramsObjects = null;
				}
					try
				{
					// Exceptions from the invocation are logged with the method name and resolved
					// argument text, and the call returns null.
					return Method.Invoke(ObjectCaller, _paramsObjects);
				}
				catch (Exception ex)
				{
					ScriptManager.Error(Method.Name + ":" + _paramString + ">  " + ex.Message);
				}
			}
			return null;
		}
		/// <summary>
		/// Each trimmed parameter is tried as a nested call, then as an object path, else kept as
		/// text, so "10" stays the string "10" unless a locator resolves it.
		/// </summary>
		public bool UpdateParams()
		{
			if(_called)return true;
			_paramsObjects = new object[Info.Params.Length];
			for(int i=0;i<Info.Params.Length;i++)
			{
				string param = Info.Params[i].Trim();
				ScriptMethodInstance instance = ScriptManager.Locator.GetMethod(param);
				object obj = ScriptManager.Locator.GetObject(param);
				if(instance != null)
				{
					_paramsObjects[i] = instance.Call();
				}
				else if (obj != null)
				{
					_paramsObjects[i] = obj;
					// A failed member lookup aborts resolution, so Call returns null without
					// invoking and retries the whole resolution next time.
					if(obj is ObjectNotFoundException)
					{
						ScriptManager.Error("ObjectNotFound '" +param+"' called by "+Info.MethodName);
					_paramsObjects[i]  = param;
						return false;
					}
				}
				else
				{
					_paramsObjects[i] = param;
				}
				_paramString+=_paramsObjects[i]+"|";
			}
			return true;
		}
	}
}

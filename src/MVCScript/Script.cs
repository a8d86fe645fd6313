/*
 * A script model read by XmlSerializer: a Script holds lists of Event, Behaviour and Params
 * elements that sit directly under it. Initialize links each event and behaviour back to the
 * script and initializes it, and runs only once. Initializing an event registers it with the
 * IScriptManager found in ApplicationManager.Services, so that service must be registered first.
 * Dispatch goes from the event to its script, then to the script's Parent. There it finds a
 * non-public field named after the event, and calls Invoke on that field's value with the event. A
 * behaviour resolves its Name to a Type, and setting its Instance pushes its Params string into
 * that instance.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace MVCScript {
	/// <summary>
	/// Lo script rappresenta l'output di una trasformazione
	/// verso un tipo di strumento.
	/// Lo script sarà fatto di eventi e di azioni.
	/// Quando un evento viene dispachato, viene indetificato
	/// lo script associato e viene eseguito.
	/// </summary>
	public class Script {
		/// <summary>
		/// Not serialized, so the owner must set it after loading. ScriptEvent.Dispatch reads it as
		/// Parent.Parent.
		/// </summary>
		[XmlIgnoreAttribute]
		public IScriptable Parent;
		
		public Script() {
		}
		
		[XmlElement("ID")]
		public string ID
		{
			get;set;
		}
		
		/// <summary>
		/// Because there is no wrapper element, each &lt;Event&gt; child of the script element
		/// becomes one list item.
		/// </summary>
		[XmlElement("Event")]
		public List<ScriptEvent> Events
		{
			get;set;
		}
		
		[XmlElement("Behaviour")]
		public List<ScriptBehaviour> Behaviours
		{
			get;set;
		}
		
		[XmlElement("Params")]
		public List<ScriptParams> Params
		{
			get;set;
		}
		
		protected bool _initialized;
		/// <summary>
		/// Null lists are replaced by empty ones so the loops below can run. Params entries are
		/// neither parented nor initialized.
		/// </summary>
		public void Initialize() {
			if (_initialized) return;
			
			// inizializzo gli eventi
			if (Events==null)
				Events = new List<ScriptEvent>();
			
			foreach (ScriptEvent scriptEvent in Events) {
				scriptEvent.Parent = this;
				scriptEvent.Initialize();
			}
			
			// inizializzo comportamenti
			if (Behaviours==null)
				Behaviours = new List<ScriptBehaviour>();
			
			foreach (ScriptBehaviour scriptBehaviour in Behaviours) {
				scriptBehaviour.Parent = this;
				scriptBehaviour.Initialize();
			}
			
			_initialized = true;
		}
	}
	
	/// <summary>
	/// ScriptElement.
	/// </summary>
	public class ScriptElement {
		public Script Parent;
		
		public ScriptElement() {
		}
		
		public virtual void Initialize() {
		}
	}
	
	[XmlTypeAttribute("Event")]
	public class ScriptEvent : ScriptElement {
		[XmlIgnoreAttribute]
		public bool Processed;
		
		[XmlAttributeAttribute("Name")]
		public string Name = string.Empty;
		
		[XmlAttributeAttribute("Handler")]
		public string Handler = string.Empty;
		
		[XmlAttributeAttribute("Params")]
		public string Params = string.Empty;
		
		public ScriptEvent() {
		}
		
		public override void Initialize() {
			base.Initialize();
			
			// If no IScriptManager is registered, the as-cast gives null and the next call cannot
			// proceed.
			IScriptManager manager = ApplicationManager.Services.Get<IScriptManager>() as IScriptManager;
			manager.AddScriptEventListener(this);
		}
		
		public void Dispatch() {
			IScriptable scriptable = Parent.Parent;
			// Only non-public instance fields are searched, first on the exact type and then one
			// base class up. A field declared higher or public is not found, and Dispatch then
			// does nothing. A null field value is skipped.
			System.Reflection.FieldInfo fieldInfo  = scriptable.GetType().GetField(Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			if (fieldInfo==null) fieldInfo = scriptable.GetType().BaseType.GetField(Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			if (fieldInfo!=null) {
				object temp = fieldInfo.GetValue(scriptable);
				
				if (temp!=null)
					temp.GetType().GetMethod("Invoke").Invoke(temp, new object[]{this});
			}
		}
	}
	
	/// <summary>
	/// ScriptBehaviour.
	/// </summary>
	[XmlTypeAttribute("Behaviour")]
	public class ScriptBehaviour : ScriptElement {
		[XmlIgnoreAttribute]
		public System.Type Class;
		
		protected object _instance;
		
		[XmlAttributeAttribute("Name")]
		public string Name = string.Empty;
		
		[XmlAttributeAttribute("Params")]
		public string Params = string.Empty;
		
		[XmlAttributeAttribute("Target")]
		public string Target = string.Empty;
		
		public ScriptBehaviour() {
		}
		
		[XmlIgnoreAttribute]
		public object Instance {
			get {
				return _instance;
			}
			// The setter stores the value and then copies Params into it. Any failure, such as a
			// null value or one that is not a ScriptInstance, is caught and reported through
			// ApplicationManager.Error.
			set {
				_instance = value;
				UpdateInstance();
			}
		}

		public override void Initialize ()
		{
			base.Initialize ();
			// Without an assembly-qualified name, Type.GetType searches only the calling assembly
			// and the core library. An unknown name leaves Class unchanged.
			System.Type type = System.Type.GetType(Name);
			if (type!=null) Class = type;
		}
		
		protected void UpdateInstance() {
			try {
				((ScriptInstance)Instance).Params = this.Params;
			} catch (System.Exception err) {
				ApplicationManager.Error(this+">" + err.Message);
			}
		}
	}
	
	/// <summary>
	/// ScriptParams.
	/// </summary>
	[XmlTypeAttribute("Params")]
	public class ScriptParams : ScriptElement {
		[XmlAttributeAttribute("Name")]
		public string Name = string.Empty;
		
		/// <summary>
		/// The element's inner text becomes Value, and the Name attribute labels it.
		/// </summary>
		[XmlTextAttribute]
		public string Value = string.Empty;
		
		public ScriptParams() {
		}
	}
}

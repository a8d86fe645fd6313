/*
 * Holds named parameter groups loaded from XML. Parameters.Create loads a document through the
 * data loader, indexes its groups by ID and keeps it as LastCreated. Groups built from CSV strings
 * join that last instance. A group resolves a missing key through its Default group, recursively.
 * ParamItem.GetValue replaces each [key] in its text with that key's value from the same group.
 */
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[XmlRoot]
public class Parameters
{
	/// <summary>
	/// Set by Create, and CreateFromCSV attaches new groups here, so Create must have run first.
	/// </summary>
	public static Parameters LastCreated;
		
	[XmlElement("ParamsGroup")]	public List<ParamsGroup> ParamsGroups = new List<ParamsGroup>();
	
	[XmlIgnore]protected Dictionary<string,ParamsGroup> _byID = new Dictionary<string,ParamsGroup>();
	
	public static Parameters Create (string URL) {
		IDataLoader dataLoader = ApplicationManager.Services.Get<IDataLoader>() as IDataLoader;
		Parameters parameters = dataLoader.Load<Parameters>(URL);
		parameters.Initialize();
		LastCreated = parameters;
		return parameters;		
	}
	/// <summary>
	/// Rerunning overwrites dictionary entries instead of adding duplicates, which CreateFromCSV
	/// depends on. When IDs repeat, the last group wins lookups.
	/// </summary>
	public void Initialize(){
		foreach(ParamsGroup paramGroup in ParamsGroups){
			_byID[paramGroup.ID] = paramGroup;
			paramGroup.Parent = this;
			paramGroup.Initialize();
		}
	}
	/// <summary>
	/// Unknown IDs are logged and give null.
	/// </summary>
	public	ParamsGroup Get(string groupID){
		if(!_byID.ContainsKey(groupID))
		{
			Debug.LogError(groupID+" NOT FOUND");			
			return null;
		}
		return _byID[groupID];
	}
	
		
}

[XmlType ("ParamsGroup")]
public class ParamsGroup {
	[XmlIgnore]	public Parameters Parent;
	[XmlAttribute ("ID")]	public string ID = string.Empty;
	
	[XmlAttribute ("Default")]	public string Default;
	protected ParamsGroup _defaultParams=null;
	
	[XmlElement("ParamItem")]	public List<ParamItem> ParamsItems = new List<ParamItem>();
	[XmlIgnore]protected Dictionary<string,ParamItem> _byID = new Dictionary<string,ParamItem>();
	
	/// <summary>
	/// Pairs are split on ';' and then on the first '=', so "a=1;b=x=y" gives a as "1" and b as
	/// "x=y". Keys are lowercased and values kept as written. The new group is appended to
	/// LastCreated, and the whole set is then reinitialized.
	/// </summary>
	public static ParamsGroup CreateFromCSV(string id, string defaultid, string csv)
	{		
		ParamsGroup paramsGroup = new ParamsGroup();
		paramsGroup.ID = id;
		paramsGroup.Default = defaultid;
		paramsGroup.Parent = Parameters.LastCreated;
		
		if(!string.IsNullOrEmpty(csv))
		{
			string[] paramsStrList = csv.Split(';');
			foreach (string paramStr in paramsStrList) {			
				if(paramStr.Trim()==string.Empty)continue;				
				string[] splitted = paramStr.Replace(";","").Split(new char[]{'='}, 2);
				string key = splitted[0].ToLower();
				string val = splitted[1];
				ParamItem paramItem = new ParamItem();
				paramItem.ID = key;
				paramItem.Value = val;
				paramItem.Parent = paramsGroup;
				paramsGroup.ParamsItems.Add(paramItem);
				
			}			
		}
		
		paramsGroup.Parent.ParamsGroups.Add(paramsGroup);
		paramsGroup.Parent.Initialize();
		
		return  paramsGroup;
	}
	
	/// <summary>
	/// Writes one pair with a trailing ';'; for example, ("a","1") gives "a=1;", the format
	/// CreateFromCSV reads.
	/// </summary>
	public static string CreateToCSV(string paramName,string paramValue){	
		return paramName+"="+paramValue+";";
	}
	
	/// <summary>
	/// A later item with the same ID replaces an earlier one in the index.
	/// </summary>
	public void Initialize(){
		InitializeDefault();
		foreach(ParamItem paramItem in ParamsItems){
			paramItem.Parent = this;
			_byID[paramItem.ID] = paramItem;			
			paramItem.Initialize();
		}		
	}
	
	/// <summary>
	/// Resolved once; if the default group is not found, the lookup is retried on later misses.
	/// </summary>
	protected void InitializeDefault(){
		if(_defaultParams!=null)return;
		if(!string.IsNullOrEmpty(Default))
		{
			_defaultParams = Parent.Get(Default);	
		}
	}
	
	/// <summary>
	/// Keys are matched exactly here, while CSV keys are stored lowercased. A miss is passed on to
	/// the default group, which may pass it to its own default.
	/// </summary>
	public	ParamItem Get(string itemID){		
		if(!_byID.ContainsKey(itemID))
		{
			InitializeDefault();
			if(_defaultParams!=null)
			{
				return _defaultParams.Get(itemID);
			}else{
				return null;
			}			
		}
		return _byID[itemID];
	}
	
	/// <summary>
	/// A missing item yields an empty string rather than null.
	/// </summary>
	public	object GetValue(string itemID){		
		ParamItem p = Get(itemID);
		if(p==null)
		{
			return string.Empty;			
		}
		return p.GetValue();
	}
	
	/// <summary>
	/// Updates the item wherever Get finds it, the default group included; only a key found nowhere
	/// is added to this group.
	/// </summary>
	public void SetValue(string itemID, string itemValue)
	{
		ParamItem p = Get(itemID);
		if(p!=null)
		{
			p.Value = itemValue;
		}else{
			p = new ParamItem();
			p.ID = itemID;
			p.Value = itemValue;
			p.Parent = this;
			ParamsItems.Add(p);
			_byID[itemID] = p;			
			p.Initialize();
		}
	}
}

[XmlType ("ParamItem")]
public class ParamItem {
	[XmlIgnore]	public ParamsGroup Parent;
	[XmlAttribute ("ID")]	public string ID = string.Empty;
	[XmlText]	public string Value = string.Empty;
	
	
	
	public void Initialize(){
	}
	
	
	/// <summary>
	/// Looks up the bracketed name in the owning group, defaults included, and leaves an unknown
	/// name as plain text.
	/// </summary>
	public string GetReplacement(Match match) {
		string key = match.Value;
		ParamItem p = Parent.Get(key);
		if(p!=null)
		{		
			return p.Value;
		}
		
    	return key;
	}
	
	
	
	public string GetValue(){
	
		// The pattern captures the text between '[' and ']' without the brackets, which are
		// stripped afterwards. For example, with width set to "10", "[width]px" gives "10px".
		// Substitution is a single pass, so brackets inside a replaced value are removed rather
		// than expanded.
		Regex regexKeys = new Regex(@"(?<=\[).*?(?=\])");		
		string result = regexKeys.Replace(Value, GetReplacement);
		result = result.Replace("[","").Replace("]","");
		
		return result;
	}
}

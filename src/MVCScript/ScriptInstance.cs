/*
 * Unity component holding parameters keyed by lowercase name; setting Params parses a
 * semicolon-separated key=value string into that table, and GetParam and SetParam read and write
 * the same table.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MVCScript
{
	public class ScriptInstance : MonoBehaviour
	{
		protected Dictionary<string,object> _paramsById = new Dictionary<string,object>();
		protected string _paramsString = string.Empty;
		public string Params
		{
			get
			{
				return _paramsString;
			}
			set
			{
				_paramsString = value;
				UpdateParams();
			}
		}
		public object GetParam(string key, object defaultValue)
		{
			key = key.ToLower();
			if(_paramsById.ContainsKey(key))return _paramsById[key];
			return defaultValue;
		}
		public void SetParam(string key, object val)
		{
			key = key.ToLower();
			_paramsById[key] = val;
		}
		protected void UpdateParams()
		{
			string[] strs =  _paramsString.Split(';');
			foreach(string str in strs)
			{
				if(str.Trim() == string.Empty)continue;
				string[] subStr = str.Replace(";", string.Empty).Split(new char[]{'='}, 2);
				// "Speed=3;" gives key "speed" with the string value "3"; keys absent from a new
				// Params string keep their old values because the table is never cleared.
				string key = subStr[0].ToLower();
				string val = subStr[1];
				_paramsById[key] = val;
			}
		}
	}
}

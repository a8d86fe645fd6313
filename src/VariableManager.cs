/*
 * Numeric helpers for scripts: MathOperatorManager compares two strings as floats, and
 * VariableManager keeps named variables whose Add, IsGreater and IsEquals parse both the stored
 * value and the operand as floats. A name with no stored variable is tried as a locator path, and
 * a name that itself parses as a number stands for that number.
 */
using System.Collections.Generic;
using UnityEngine;

public class MathOperatorManager : IService{
	public MathOperatorManager()
	{
		
	}
	public bool IsGreater(string a,string b)
	{
		// Text that does not parse counts as 0, so IsGreater("abc", "-1") is true.
		float af = 0,bf = 0;
		float.TryParse(a,out af);
		float.TryParse(b,out bf);
		return af > bf;
	}
}
public class VariableManager{
	public Dictionary<string,object> _variables = new Dictionary<string, object>();
	public VariableManager(){
		
	}
	public object Set(string name, object val){
		_variables[name]=val;
		return val;
	}
	public object Get(string name,object _default){
		if(_variables.ContainsKey(name))return _variables[name];
		// Reading a missing name stores the default; IsGreater and IsEquals pass "0" first, so an
		// unset variable compares as 0.
		_variables[name]=_default;
		return _default;
	}

	public object GetObjectFromString(string name)
	{
		float outf=0;
		object obj = Get(name,null);
		if(obj == null)obj = XMLScript.ScriptManager.Locator.GetObject(name);
		if(float.TryParse(name,out outf))obj = float.Parse(name);
		return obj;
	}

	public object Add(string name,object val)
	{
		float outf = 0; float valfloat = 0;
		if(float.TryParse(string.Empty + val, out valfloat))
		{
			object obj = GetObjectFromString(name);
			if(float.TryParse(string.Empty + obj,out outf))
			{
				outf += valfloat;
				Set(name,string.Empty+outf);
			}else{Debug.Log("CAN'T convert " + Get(name,null) + " ("+name+")");}
		}
		return outf;
	}

	public bool IsGreater(string name,object val)
	{
		float outf = 0; float valfloat = 0;
		Get(name,"0");
		if(float.TryParse(string.Empty+val,out valfloat))
		{
			object obj = GetObjectFromString(name);
			if(float.TryParse(string.Empty+obj,out outf))
				if(outf > valfloat)return true;
		}
		return false;
	}
	public bool IsEquals(string name,object val)
	{
		float outf = 0; float valfloat = 0;
		Get(name,"0");
		if(float.TryParse(string.Empty+val,out valfloat))
		{
			object obj = GetObjectFromString(name);
			if(float.TryParse(string.Empty+obj,out outf))
				if(outf == valfloat)return true;
		}
		return false;
	}
}

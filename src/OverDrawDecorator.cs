/*
 * Swaps the shaders of an object's materials for the shader named "Overdraw". It recurses into
 * every child, adding this component where it is missing. Reset walks the same tree to put the
 * saved shaders back. The shader is looked up once and kept in a static field shared by all
 * instances. OverDraw saves the current shaders before replacing them, so Reset relies on OverDraw
 * having run first.
 */
using UnityEngine;

public class OverDrawDecorator : MonoBehaviour {
	
	protected static Shader OverDrawShader;
	
	protected Shader[] _oldShaders;
	
	
	private static void Initialize()
	{
		if(OverDrawShader == null)
		{
			OverDrawShader = Shader.Find("Overdraw");
		}
	}
	
	/// <summary>
	/// Records each material's shader by index. Without a renderer, _oldShaders keeps its earlier
	/// value.
	/// </summary>
	public void SaveOldShader()
	{
		Initialize();
		
		if(gameObject.renderer != null)
		{
			Material[] materials = gameObject.renderer.materials;
			this._oldShaders = new Shader[materials.Length+1];
			
			for(int i = 0; i < materials.Length; i++)
			{
				this._oldShaders[i] = materials[i].shader;
			}
		}
	}
	
	public void AddDecoratorToChild(GameObject go)
	{
	    for(int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			OverDrawDecorator od = child.GetComponent(typeof(OverDrawDecorator)) as OverDrawDecorator;
			if(od == null)
			{
				od = child.AddComponent(typeof(OverDrawDecorator)) as OverDrawDecorator;
			}
		}
	}
	
	public void OverDraw()
	{
		SaveOldShader();
		
		bool canOverDraw = true;
		
	    if(this.gameObject == null) 
		{
			canOverDraw = false;
		}
		
		if(this.gameObject.renderer == null)
		{
			canOverDraw = false;
		}
		
		if(canOverDraw == true)
		{
		    // renderer.materials returns this object's own material instances, so changing their
		    // shaders affects only this object.
		    Material[] materials = gameObject.renderer.materials;
			
			for(int j = 0; j < materials.Length; j++)
			{
				Initialize();
				materials[j].shader = OverDrawShader;
			}
			
		}
		
		
		// Each child gets its own decorator, which saves its own shaders and recurses, so the
		// whole hierarchy below is converted.
		for(int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject child = gameObject.transform.GetChild(i).gameObject;
			OverDrawDecorator od = child.GetComponent(typeof(OverDrawDecorator)) as OverDrawDecorator;
			if(od == null)
			{
				od = child.AddComponent(typeof(OverDrawDecorator)) as OverDrawDecorator;
			}
			
			od.OverDraw();
		}
	}
	
	public void Reset()
	{
		bool canReset = true;
		
		if(this.gameObject == null) 
		{
			canReset = false;
		}
		
		if(this.gameObject.renderer == null)
		{
			canReset = false;
		}
		
		if(canReset == true)
		{
		    Material[] materials = gameObject.renderer.materials;
			
			int index = 0;
			foreach(Material m in materials)
			{
				m.shader = this._oldShaders[index];
				index++;
			}
		
		}
		
		
		for(int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject child = gameObject.transform.GetChild(i).gameObject;
			OverDrawDecorator od = child.GetComponent(typeof(OverDrawDecorator)) as OverDrawDecorator;
			if(od == null)
			{
				od = child.AddComponent(typeof(OverDrawDecorator)) as OverDrawDecorator;
			}
			
			od.Reset();
		}
	}
	
	public void Update()
	{
	}
}

/*
 * Builds GUI gadgets by turning the requested interface name into a concrete class name, replacing
 * "IGUI" with "GUI3D". Parenting links the two gadgets' game-object transforms.
 */
using UnityEngine;


public class GUI3DFactory : IGUIFactory, IService {
	
	public T Get<T>() where T : IGUIGadget
	{
		// For example, a request for IGUIButton looks up a class named GUI3DButton.
		string concreteName = typeof(T).Name.Replace("IGUI","GUI3D");
		System.Type concreteType = System.Type.GetType (concreteName);
		
		if(concreteType == null)
		{
			ApplicationManager.Error(this+"> Cant find concrete Class named '"+concreteName+"' for '"+typeof(T).Name+"' interfaces");
			
			return default(T);
		}
		return (T)System.Activator.CreateInstance(concreteType);
	}
	
	public void Parent(IGUIGadget child, IGUIGadget parent)
	{
		GUI3DGadget gChild = (GUI3DGadget)child;
		GUI3DGadget gParent = (GUI3DGadget)parent;
		gChild.GameObject.transform.parent = gParent.GameObject.transform;
	}	
}

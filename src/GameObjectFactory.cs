using UnityEngine;

/// <summary>
/// Derives from UnityEngine.Object so that Instantiate can be called directly.
/// </summary>
public class GameObjectFactory : Object, IGameObjectFactory, IService {
	
	protected GameObject _parentTarget;
	
	public GameObjectFactory() {
		
	}
	
	public GameObject ParentTarget {
		set { _parentTarget = value; }
	}
	
	/// <summary>
	/// Every object it creates goes through SetParentTarget, so it ends up under ParentTarget when
	/// one is set.
	/// </summary>
	public GameObject CreateFromPrefab(Object original) {
		GameObject go = (GameObject)Instantiate(original);
		SetParentTarget( go );
		return go;
	}
	
	public GameObject CreateFromPrefabByPath(string prefabPath) {
		return CreateFromPrefab(Resources.Load( prefabPath ));
	}
	
	public GameObject CreateEmpty() {
		GameObject go = new GameObject();
		SetParentTarget(go);
		return go;
	}
	
	protected void SetParentTarget(GameObject gameobject) {
		// With no parent target, the new object stays at the scene root.
		if (_parentTarget != null) gameobject.transform.parent = _parentTarget.transform;
	}
	
	public GameObject Find(string name) {
		return GameObject.Find(name);
	}
	
	public void AddComponent(GameObject gameObject, string componentName) {
		gameObject.AddComponent(componentName);
	}
	
	public void SendMessageToComponent(GameObject gameObject, string componentName, string message) {
		gameObject.GetComponent(componentName).SendMessage(message);
	}
	
	public float GetGameObjectDistance(GameObject a, GameObject b) {
		return (a.transform.position-b.transform.position).magnitude;
	}
}

/*
 * On start, creates the trail prefab through the game-object factory service, parents it to this
 * object and places it three units forward in local space.
 */
using UnityEngine;

public class AddTrailScript : MonoBehaviour {
	
	private void Start () {
		
		IGameObjectFactory factory = ApplicationManager.Services.Get<IGameObjectFactory>() as IGameObjectFactory;
		
		GameObject particleTrail = factory.CreateFromPrefab(Resources.Load("GUI/Templates/Trailer"));
		particleTrail.transform.parent = gameObject.transform;
		particleTrail.transform.localPosition = Vector3.forward*3;
		
		
	}
		
	private void Update () {		
	}
}

/*
 * Service creating game objects from prefabs or empty, under a settable parent.
 */
using UnityEngine;

public interface IGameObjectFactory : IService
{
	GameObject ParentTarget { set; }
	GameObject CreateFromPrefab (UnityEngine.Object original);
	GameObject CreateEmpty ();
}

/*
 * Empty MonoBehaviour base that GUIManager derives from.
 */
using UnityEngine;

public class BaseBehaviour : MonoBehaviour {
	public BaseBehaviour(){}
}

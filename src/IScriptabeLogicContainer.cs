/*
 * Owner that exposes its state-based scriptable logic and can be destroyed.
 */
using UnityEngine;

public interface IScriptabeLogicContainer
{
	StateScriptableObjectLogic GetScriptableLogic();
	void Destroy();
}

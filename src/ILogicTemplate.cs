/*
 * Logic set up from a LogicItem whose rules are then checked together.
 */
using UnityEngine;

public interface ILogicTemplate
{
	void InitializeLogic (LogicItem item);
	void CheckAll ();
}

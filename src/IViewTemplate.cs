/*
 * View set up from a ViewItem, updated per frame, with check and resolve passes.
 */
using UnityEngine;

public interface IViewTemplate
{
	void InitializeView (ViewItem item);
	
	void Update ();
	void CheckAll ();
    void ResolveAll();
}

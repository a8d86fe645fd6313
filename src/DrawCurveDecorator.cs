/*
 * When Target is set, draws black bezier connectors in screen space from 8 units above Target to a
 * point just beside this object.
 */
using UnityEngine;

public class DrawCurveDecorator : MonoBehaviour 
{
	
	public GameObject Target;
	
	public void OnGUI ()
	{
		if (Target == null)
			return;
		
		Vector2 v = Camera.main.WorldToScreenPoint(Target.transform.position+Vector3.up*8.0f);
		// Screen coordinates put y=0 at the bottom while GUI puts it at the top, so y is flipped.
		v.y = Screen.height - v.y;
		
		Vector2 w = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		w.y = Screen.height - w.y;
		w += Vector2.right*15.0f;
		w += Vector2.up*10.0f;
		
		// Draws eight curves in all. For each of two widths, four endpoints are offset right, up,
		// left and down by 1 or 2 pixels, which thickens the line.
		for (int a = 0; a < 2; a++)
		for (int i = 0; i < 4; i++)
		{
			Drawing.DrawBezierLine(v,
			                       v+Vector2.right*70.0f,
			                       w + Vector2.right*Mathf.Cos(i*90*Mathf.Deg2Rad)*(1 + a) + Vector2.up*Mathf.Sin(i*90*Mathf.Deg2Rad)*(1+a), 
			                       w-Vector2.right*70.0f, Color.black, 0.5f*(a+1), true, 20);		
		}
	}
}

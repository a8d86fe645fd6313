/*
 * Line drawing on the GUI: a cubic Bézier curve is drawn as a chain of straight pieces, each a
 * one-pixel texture stretched along the piece and turned with GUI.matrix.
 */
using UnityEngine;

public class Drawing
{
	protected static Texture2D _lineTexture;

	public static void DrawBezierLine(Vector2 start, Vector2 startTangent, Vector2 end, Vector2 endTangent, Color color, float width, bool antiAlias, int segments)
	{
		if (_lineTexture == null)
			_lineTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);

		Matrix4x4 matrix = GUI.matrix;
		Color guiColor = GUI.color;
		GUI.color = color;
		Vector2 last = start;
		for (int i = 1; i <= segments; i++)
		{
			float t = i / (float)segments;
			float u = 1 - t;
			Vector2 point = start * (u * u * u) + startTangent * (3 * u * u * t) + endTangent * (3 * u * t * t) + end * (t * t * t);
			float angle = Mathf.Atan2(point.y - last.y, point.x - last.x) / Mathf.Deg2Rad;
			GUI.matrix = matrix * Matrix4x4.TRS(last, Quaternion.Euler(0, 0, angle), Vector3.one);
			GUI.DrawTexture(new Rect(0, -width / 2, (point - last).magnitude, width), _lineTexture);
			last = point;
		}
		GUI.matrix = matrix;
		GUI.color = guiColor;
	}
}

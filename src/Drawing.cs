/*
 * Draws a straight line in immediate-mode GUI by stretching and rotating one 1x1 texture through
 * GUI.matrix; every overload ends in the two-point, color and width version, which defaults to
 * GUI.contentColor and width 1, and GUI.matrix and GUI.color are put back after the single
 * DrawTexture call.
 */
using UnityEngine;

public class Drawing
{
	public static Texture2D lineTex;

	public static void DrawLine(Rect rect)
	{
		DrawLine(rect, GUI.contentColor, 1.0f);
	}

	public static void DrawLine(Rect rect, Color color)
	{
		DrawLine(rect, color, 1.0f);
	}

	public static void DrawLine(Rect rect, float width)
	{
		DrawLine(rect, GUI.contentColor, width);
	}

	public static void DrawLine(Rect rect, Color color, float width)
	{
		// The rect is taken as a diagonal from (x, y) to (x + width, y + height), not drawn as a
		// box.
		DrawLine(new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color, width);
	}

	public static void DrawLine(Vector2 pointA, Vector2 pointB)
	{
		DrawLine(pointA, pointB, GUI.contentColor, 1.0f);
	}

	public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color)
	{
		DrawLine(pointA, pointB, color, 1.0f);
	}

	public static void DrawLine(Vector2 pointA, Vector2 pointB, float width)
	{
		DrawLine(pointA, pointB, GUI.contentColor, width);
	}

	public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width)
	{
		//保存当前的GUI矩阵 
		Matrix4x4 matrix = GUI.matrix;

		if (!lineTex) { lineTex = new Texture2D(1, 1); }
		Color savedColor = GUI.color;
		GUI.color = color;
		float angle = Vector3.Angle(pointB - pointA, Vector2.right);
		// Vector3.Angle is unsigned, so the sign comes from this y test: with GUI y growing
		// downward, A(0,0) to B(10,-10) gives 45, negated to -45, which turns the strip up toward
		// B.
		if (pointA.y > pointB.y) { angle = -angle; }

		GUIUtility.ScaleAroundPivot(new Vector2((pointB - pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));
		GUIUtility.RotateAroundPivot(angle, pointA);
		GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1, 1), lineTex);
		GUI.matrix = matrix;
		GUI.color = savedColor;
	}
}

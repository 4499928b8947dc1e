// Stand-in for NGUI's UIWidget: holds the colour, alpha and pivot the game sets.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Center,
	}

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;

	public override float alpha
	{
		get
		{
			return color.a;
		}
		set
		{
			color = new Color(color.r, color.g, color.b, value);
		}
	}
}

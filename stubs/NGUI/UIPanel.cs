// Stand-in for NGUI's UIPanel: holds the clip offset of a scrolled panel.
using UnityEngine;

public class UIPanel : UIRect
{
	public Vector2 clipOffset = Vector2.zero;
}

// Stand-in for NGUI's UIScrollView: nothing scrolls on a console, so ResetPosition does nothing.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}

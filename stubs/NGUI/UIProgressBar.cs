// Stand-in for NGUI's UIProgressBar: holds the bar's value, kept between 0 and 1; a change of the
// value calls the onChange list, as the inspector wires a slider to its handler.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get
		{
			return mValue;
		}
		set
		{
			float old = mValue;
			mValue = value < 0f ? 0f : (value > 1f ? 1f : value);
			if (mValue != old)
				EventDelegate.Execute(onChange);
		}
	}
}

// Stand-in for NGUI's UIInput: holds the text typed into the field.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mValue = string.Empty;

	public string value
	{
		get
		{
			return mValue;
		}
		set
		{
			mValue = value == null ? string.Empty : value;
		}
	}
}

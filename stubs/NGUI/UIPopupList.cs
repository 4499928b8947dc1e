// Stand-in for NGUI's UIPopupList: holds its items and the chosen one; a new choice raises onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mSelectedItem;

	// As in NGUI, onChange runs only when the choice changes.
	public string value
	{
		get
		{
			return mSelectedItem;
		}
		set
		{
			if (mSelectedItem == value)
				return;

			mSelectedItem = value;

			if (mSelectedItem != null)
				EventDelegate.Execute(onChange);
		}
	}

	public void Clear()
	{
		items.Clear();
	}

	public void AddItem(string _Item)
	{
		items.Add(_Item);
	}
}

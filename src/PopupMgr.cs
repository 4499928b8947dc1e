/*
 * Keeps open popups as a stack. Escape closes the most recently added popup, or, when none is
 * open, offers a quit confirmation through the two-button dialog. ClearPopup closes everything at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupMgr : SingleTon<PopupMgr>
{
	private List<GameObject> _PopupList = new List<GameObject>();

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (_PopupList.Count > 0)
				_PopupList[(_PopupList.Count - 1)].SendMessage("Click_Close");
			else
			{
				// The quit prompt appears only once the language table has entries.
				if (SingleTon<TableMgr>.Instance.GetLanguageCnt() > 0)
					SingleTon<TwoButtonMgr>.Instance.Show(SingleTon<SystemMgr>.Instance.Quit, null, 2, 3, 772, 4);
			}
		}
	}

	public int PopupCnt()
	{
		return _PopupList.Count;
	}

	public void AddPopup(GameObject _Popup)
	{
		if (!_PopupList.Contains(_Popup))
			_PopupList.Add(_Popup);
	}

	public void RemovePopup(GameObject _Popup)
	{
		if (_PopupList.Contains(_Popup))
			_PopupList.Remove(_Popup);
	}

	public void ClearPopup()
	{
		SingleTon<BottomUIMgr>.Instance.Click_Close();

		// Closing from the top down keeps the index valid if a close handler removes its own
		// popup, and Clear then empties the list either way.
		for (int i = _PopupList.Count - 1; i >= 0; i--)
		{
			_PopupList[i].SendMessage("Click_Close");
		}

		_PopupList.Clear();
	}
}

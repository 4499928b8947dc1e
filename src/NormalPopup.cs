using UnityEngine;

/// <summary>
/// A popup: Open shows its panels and puts it on top of PopupMgr's stack, Close hides them and
/// takes it off.
/// </summary>
public class NormalPopup<T> : SingleTon<T>
{
	public GameObject[] _Visible;

	public void Open()
	{
		for (int i = 0; i < _Visible.Length; i++)
			_Visible[i].SetActive(true);

		// The tutorial's overlay sits above the popups and is not one of them: each of its steps
		// opens it and then clears the popups. Nor is the bottom bar, which ClearPopup folds on its
		// own and whose Click_Close folds it without closing it.
		if (!(this is TutorialMgr) && !(this is BottomUIMgr))
			SingleTon<PopupMgr>.Instance.AddPopup(gameObject);
	}

	public void Close()
	{
		for (int i = 0; i < _Visible.Length; i++)
			_Visible[i].SetActive(false);

		SingleTon<PopupMgr>.Instance.RemovePopup(gameObject);
	}
}

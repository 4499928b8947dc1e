using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A scroll list: SetCnt makes or reuses one row of _Item per entry and hides the rest, SetList
/// gives each shown row its number and lets it draw itself.
/// </summary>
public class DynamicScroll : MonoBehaviour
{
	public GameObject _Item;

	private List<GameObject> _Items = new List<GameObject>();
	private int _Cnt;
	private int _Position;

	public void SetCnt(int _Cnt)
	{
		this._Cnt = _Cnt;

		while (_Items.Count < _Cnt)
		{
			GameObject item = Instantiate(_Item);
			item.name = _Item.name + _Items.Count;
			item.transform.SetParent(transform);
			_Items.Add(item);
		}

		for (int i = 0; i < _Items.Count; i++)
			_Items[i].SetActive(i < _Cnt);
	}

	public void SetList()
	{
		for (int i = 0; i < _Cnt; i++)
		{
			DynamicScrollItem item = _Items[i].GetComponent<DynamicScrollItem>();
			item._Num = i;
			item.SetScreen();
		}
	}

	public GameObject GetItem(int _Num)
	{
		return _Items[_Num];
	}

	/// <summary>
	/// Scrolls back to the first row.
	/// </summary>
	public void PositionReset()
	{
		_Position = 0;
	}

	/// <summary>
	/// Springs the view to the current row; SpringNext to the one after it.
	/// </summary>
	public void SpringMove()
	{
		_Position = Mathf.Clamp(_Position, 0, Mathf.Max(0, _Cnt - 1));
	}

	public void SpringNext()
	{
		_Position = Mathf.Clamp(_Position + 1, 0, Mathf.Max(0, _Cnt - 1));
	}
}

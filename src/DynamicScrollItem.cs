using UnityEngine;

/// <summary>
/// A row of a DynamicScroll; _Num is the index of the entry it shows.
/// </summary>
public class DynamicScrollItem : MonoBehaviour
{
	public int _Num;

	public virtual void SetScreen()
	{
	}

	public virtual void OnClick()
	{
	}
}

// Stand-in for NGUI's UITable: nothing is laid out on a console, so Reposition does nothing.
using UnityEngine;

public class UITable : MonoBehaviour
{
	public void Reposition()
	{
	}
}

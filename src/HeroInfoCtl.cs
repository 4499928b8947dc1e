/*
 * Forwards clicks and horizontal drag distance to HeroInfoMgr's hero preview.
 */
using UnityEngine;

public class HeroInfoCtl : MonoBehaviour
{
	void OnClick()
	{
		SingleTon<HeroInfoMgr>.Instance.Click_Hero();
	}

    void OnDrag(Vector2 _Delta)
	{
		SingleTon<HeroInfoMgr>.Instance.Drag_Hero(_Delta.x);
	}
}

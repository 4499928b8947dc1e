/*
 * Hides every renderer in the hierarchy of any collider that stays inside this trigger and shows
 * them again when it leaves, walking children recursively.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
	void OnTriggerStay(Collider _Obj)
	{
		SetRenderersEnable(_Obj.transform, false);
	}
	
	void OnTriggerExit(Collider _Obj)
	{
		SetRenderersEnable(_Obj.transform, true);
	}
	
	void SetRenderersEnable(Transform _Target, bool _IsEnable)
	{
		Renderer renderer = _Target.GetComponent<Renderer>();
		if(renderer != null)
			renderer.enabled = _IsEnable;
		
		for(int ii = 0 ; ii < _Target.childCount ; ii++)
			SetRenderersEnable(_Target.GetChild(ii), _IsEnable);
	}
}

// Stand-in for NGUI's UIButtonMessage: a click sends functionName to the target object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	// NGUI calls this when the object is clicked; with no target the message goes to this object.
	void OnClick()
	{
		if (string.IsNullOrEmpty(functionName))
			return;

		GameObject _Target = target != null ? target : gameObject;

		_Target.SendMessage(functionName);
	}
}

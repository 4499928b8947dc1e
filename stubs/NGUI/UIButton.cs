// Stand-in for NGUI's UIButton: holds whether the button is enabled, its normal sprite and the
// handlers a tap on it sends.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;

	// As the prefab wires it; NGUI sends nothing while the button is off.
	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;

	// As in NGUI, the normal sprite starts as the name of the button's own sprite, and setting it
	// shows it on that sprite (a placeholder button gets one then).
	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null)
			{
				UISprite _Sprite = GetComponent<UISprite>();

				if (_Sprite != null)
					return _Sprite.spriteName;
			}
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value;

			UISprite _Sprite = GetComponent<UISprite>();

			if (_Sprite == null)
				_Sprite = gameObject.AddComponent<UISprite>();
			_Sprite.spriteName = value;
		}
	}
}

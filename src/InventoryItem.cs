/*
 * Draws one inventory slot of a dynamic scroll from the InventoryMgr arrays at this item's _Num
 * and reports a click back to InventoryMgr. The item's type chooses between an artifact view with
 * enchant, equip mark and stars and a counted item view.
 */
using UnityEngine;
public class InventoryItem : DynamicScrollItem {
	public UISprite _ObjSlot;
	public GameObject _ObjUpgrade;
	public GameObject _ObjEquip;
	public GameObject _ObjPiece;
	public UISprite _SpriteItem;
	public UISprite _SpriteArtifact;
	public UISprite _SpriteAlarm;
	public UILabel _LabelCnt;
	public UILabel _LabelUpgrade;
	public UISprite[] _SpriteStar;
	/// <summary>
	/// _ItemType, _ItemIDX and _ItemAlarm are read at the same _Num, so they must stay parallel.
	/// Stars are hidden first because the slot may be reused; a type other than 0 to 3 updates only
	/// the alarm and stars and leaves the other widgets as last set.
	/// </summary>
	public override void SetScreen() {	
		int _Type = SingleTon<InventoryMgr>.Instance._ItemType[_Num];
		int _Idx = SingleTon<InventoryMgr>.Instance._ItemIDX[_Num];
		_SpriteAlarm.gameObject.SetActive(SingleTon<InventoryMgr>.Instance._ItemAlarm[_Num]);
		for(int i=0; i<_SpriteStar.Length; i++) {
			_SpriteStar[i].gameObject.SetActive(false);
		}
		switch(_Type) {
			case 0: {
				int _ArtifactType = SingleTon<PlayerMgr>.Instance.GetArtifactType(_Idx);
				_ObjSlot.color = SingleTon<SystemMgr>.Instance.GetItemFrameColor( SingleTon<PlayerMgr>.Instance.GetArtifactGrade(_Idx) );
				_SpriteItem.gameObject.SetActive(false);
				_SpriteArtifact.gameObject.SetActive(true);
				_SpriteArtifact.spriteName = "Artifact" + (_ArtifactType);
				_LabelCnt.gameObject.SetActive(false);
				_ObjUpgrade.SetActive(true);
				// The equip mark shows only when GetArtifactEquip is positive.
				_ObjEquip.SetActive(( SingleTon<PlayerMgr>.Instance.GetArtifactEquip(_Idx) > 0 ));
				_ObjPiece.SetActive(false);
				// Enchant 3 is shown as "+3".
				_LabelUpgrade.text = "+" + SingleTon<PlayerMgr>.Instance.GetArtifactEnchant(_Idx);
				// One star per awaken level, so awaken must not exceed _SpriteStar.Length; with
				// awaken 2, stars 0 and 1 show.
				for(int i=0; i<SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(_Idx); i++) {
					_SpriteStar[i].gameObject.SetActive(true);
				}
				break;
			}
			case 1:	// 영웅
				// Non-artifact slots pass -1 to GetItemFrameColor instead of a grade.
				_ObjSlot.color = SingleTon<SystemMgr>.Instance.GetItemFrameColor(-1);
				_SpriteItem.gameObject.SetActive(true);
				_SpriteArtifact.gameObject.SetActive(false);
				_SpriteItem.spriteName = "Item" + (_Idx);
				_LabelCnt.gameObject.SetActive(true);
				_ObjUpgrade.SetActive(false);
				_ObjEquip.SetActive(false);
				_ObjPiece.SetActive(true);
				_LabelCnt.text = SingleTon<PlayerMgr>.Instance.GetResource(_Idx).ToString();
				break;
			case 2:
			case 3:	// 재화
				_ObjSlot.color = SingleTon<SystemMgr>.Instance.GetItemFrameColor(-1);
				_SpriteItem.gameObject.SetActive(true);
				_SpriteArtifact.gameObject.SetActive(false);
				_SpriteItem.spriteName = "Item" + (_Idx);
				_LabelCnt.gameObject.SetActive(true);
				_ObjUpgrade.SetActive(false);
				_ObjEquip.SetActive(false);
				// Same as type 1 except the piece marker stays hidden.
				_ObjPiece.SetActive(false);
				_LabelCnt.text = SingleTon<PlayerMgr>.Instance.GetResource(_Idx).ToString();
				break;
		}
	}
	public override void OnClick() {	
		// Only the slot index goes to SelectItem, which reads it against InventoryMgr's own
		// arrays.
		SingleTon<InventoryMgr>.Instance.SelectItem(_Num);
	}
}

/*
 * Fills one row of the fairy album for fairy _Num: owned fairies show a portrait, a white name and
 * a change button, others a gray frame, no portrait and the text on how to get them. Click_Change
 * selects the fairy, refreshes HeroAndFairyMgr and closes the album.
 */
using UnityEngine;

public class FairyAlbumItem : DynamicScrollItem {
    public UILabel _Name;
    public UILabel _GetCondition;
    public UITexture _Portrait;
    public UISprite _Frame;
    public UIButton _ChangeButton;
    public GameObject _NotHave;

    public UILabel _SkillDescription;

    public override void SetScreen() {
        _Name.text = SingleTon<TableMgr>.Instance.GetFairyName(_Name, _Num);
        _SkillDescription.text = SingleTon<TableMgr>.Instance.GetFairySkillDescription(_SkillDescription, _Num);

        if (SingleTon<PlayerMgr>.Instance.GetHasFairyAlbum(_Num) == true)
        {
            _Name.color = Color.white;
            _Portrait.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("fairy", _Num);
            _Frame.spriteName = "Frame_S_Fairy";
            _ChangeButton.gameObject.SetActive(true);
            // An owned fairy shows fixed text 91 in place of its get condition.
            _GetCondition.text = SingleTon<TableMgr>.Instance.GetLanguage(_GetCondition, new int[] { 91 });
            _NotHave.SetActive(false);
        }
        else {
            _Name.color = Color.gray;
            _Portrait.mainTexture = null;
            _Frame.spriteName = "Frame_S_Fairy_Grey";
            _ChangeButton.gameObject.SetActive(false);
            _GetCondition.text = SingleTon<TableMgr>.Instance.GetFairyDescription(_GetCondition, _Num);
            _NotHave.SetActive(true);
        }
    }

    public void Click_Change() {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        // Selecting before the refresh lets HeroAndFairyMgr paint the new fairy.
        SingleTon<PlayerMgr>.Instance.SelectFairy(_Num);
        SingleTon<HeroAndFairyMgr>.Instance.SetScreen();
        SingleTon<FairyAlbumMgr>.Instance.Close();
    }
}

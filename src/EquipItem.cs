/*
 * Scroll row for one artifact slot, where _Num is the row index. SetScreen shows one of three
 * states: a locked slot, an empty slot whose button leads to the inventory, or an equipped
 * artifact with its enchant level, awaken stars and upgrade cost. The upgrade button's sprite
 * doubles as a flag: SetScreen sets Button_005 only when enchanting is allowed and affordable, and
 * Click_Upgrade acts only on that sprite. After changing artifact data, the handlers call
 * EquipMgr.SetScreen to redraw the rows.
 */
using UnityEngine;

public class EquipItem : DynamicScrollItem
{
    public UISprite _Artifact;
    public UISprite _Grade;
    public UISprite _PriceIcon;
    public GameObject _Add;
    public GameObject[] _Star;
    public UILabel[] _Label;
    public UIButton[] _Button;
    public UILabel[] _ButtonLabel;


    public override void SetScreen()
    {
        // The comparison is strictly greater, so a row whose index equals the slot count is not
        // locked and falls through to the next checks. The unlock text gets _Num * 5; for example,
        // row 4 gives 20.
        if(_Num > SingleTon<EquipMgr>.Instance.GetSlotCnt())
        {
            _Artifact.gameObject.SetActive(false);
            _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 6);
            _Label[1].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 117), _Num * 5);
            _Label[2].text = "-";
            _Add.SetActive(true);
            // Both buttons are hidden here, so neither click handler can run for a locked row.
            _Button[0].gameObject.SetActive(false);
            _Button[1].gameObject.SetActive(false);
            _Grade.color = SingleTon<SystemMgr>.Instance.GetItemFrameColor(-1);

            for(int i = 0; i < _Star.Length; i++)
            {
                _Star[i].SetActive(false);
            }
        }
        else if (_Num >= SingleTon<EquipMgr>.Instance.GetArtifactIDXCnt())
        {
            _Artifact.gameObject.SetActive(false);
            _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], 577);
            // The label keeps whatever pivot was last assigned, so this branch centers it and the
            // artifact branch sets TopLeft.
            _Label[1].pivot = UIWidget.Pivot.Center;
            _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], 578);
            _Label[2].text = "-";
            _Add.SetActive(true);
            _Button[0].gameObject.SetActive(true);
            _Button[1].gameObject.SetActive(false);
            _ButtonLabel[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel[2], 567);
            _Grade.color = SingleTon<SystemMgr>.Instance.GetItemFrameColor(-1);

            for (int i = 0; i < _Star.Length; i++)
            {
                _Star[i].SetActive(false);
            }
        }
        else
        {
            int idx = SingleTon<EquipMgr>.Instance.GetArtifactIDX(_Num);
            int type = SingleTon<PlayerMgr>.Instance.GetArtifactType(idx);
            int ench = SingleTon<PlayerMgr>.Instance.GetArtifactEnchant(idx);
            int awak = SingleTon<PlayerMgr>.Instance.GetArtifactAwaken(idx);
            int maxEnch = SingleTon<PlayerMgr>.Instance.GetArtifactMaxEnchant(idx);
            int pType = SingleTon<TableMgr>.Instance.GetArtifactPriceType(type);
            // Upgrade cost grows linearly with the enchant level: a base of 100, an addition of 50
            // and enchant 3 give 100 + 50 × 3 = 250.
            int pValue = SingleTon<TableMgr>.Instance.GetArtifactPriceValue(type) + (SingleTon<TableMgr>.Instance.GetArtifactAddPriceValue(type) * ench);
            _Artifact.gameObject.SetActive(true);
            _Artifact.spriteName = "Artifact" + type;
            _Label[0].text = SingleTon<TableMgr>.Instance.GetArtifactName(_Label[0], type);
            _Label[1].pivot = UIWidget.Pivot.TopLeft;
            _Label[1].text = SingleTon<TableMgr>.Instance.GetArtifactDescription(_Label[1], type, ench, awak);
            _Label[2].text = string.Format("+{0} (MAX {1})", ench, maxEnch);
            _Add.SetActive(false);
            _Button[0].gameObject.SetActive(true);
            _Button[1].gameObject.SetActive(true);

            // At max enchant, the price is replaced by text 8 and the button gets Button_006,
            // whatever the player can afford.
            if(ench < maxEnch)
            {
                _ButtonLabel[1].text = pValue.ToString();
                if (SingleTon<PlayerMgr>.Instance.GetResource(pType) >= pValue)
                {
                    _Button[1].normalSprite = "Button_005";
                }
                else
                {
                    _Button[1].normalSprite = "Button_006";
                }
            }
            else
            {
                _ButtonLabel[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel[1], 8);
                _Button[1].normalSprite = "Button_006";
            }

            _ButtonLabel[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel[0], 576);
            _ButtonLabel[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_ButtonLabel[2], 574);
            _Grade.color = SingleTon<SystemMgr>.Instance.GetItemFrameColor(SingleTon<TableMgr>.Instance.GetArtifactGrade(type));

            // The first awak stars are lit: awaken 2 lights stars 0 and 1, and any value above the
            // star count lights them all.
            for (int i = 0; i < _Star.Length; i++)
            {
                if (i < awak)
                {
                    _Star[i].SetActive(true);
                }
                else
                {
                    _Star[i].SetActive(false);
                }
            }

            // Both diamond types share one icon, and any unlisted price type shows a transparent
            // sprite.
            switch(pType)
            {
                case CommonResourceType.NEW_DIA:
                case CommonResourceType.DIA:
                    _PriceIcon.spriteName = "UI_Diamond";
                    break;
                case CommonResourceType.NEW_GOLD:
                    _PriceIcon.spriteName = "UI_Gold";
                    break;
                case CommonResourceType.SS:
                    _PriceIcon.spriteName = "UI_ReincarnationStone";
                    break;
                default:
                    _PriceIcon.spriteName = "Transparent";
                    break;
            }
        }
        
    }

    public void Click_Equip()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // For an empty row this button opens the inventory on its artifact tab; for an artifact
        // row it passes 0 to SetArtifactEquip for that artifact and redraws the list.
        if(_Num >= SingleTon<EquipMgr>.Instance.GetArtifactIDXCnt())
        {
            //인벤토리로 이동
            SingleTon<BottomUIMgr>.Instance.Click_Close();
            SingleTon<InventoryMgr>.Instance.Show();
            SingleTon<InventoryMgr>.Instance.Tab_Artifact();
        }

        else
        {
            int idx = SingleTon<EquipMgr>.Instance.GetArtifactIDX(_Num);
            SingleTon<PlayerMgr>.Instance.SetArtifactEquip(idx, 0);
            SingleTon<EquipMgr>.Instance.SetScreen();
        }
    }

    public void Click_Upgrade()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // This proceeds only when SetScreen last judged the upgrade possible. The enchant limit is
        // checked again, and UseResource reports whether payment went through.
        if(_Button[1].normalSprite == "Button_005")
        {
            int idx = SingleTon<EquipMgr>.Instance.GetArtifactIDX(_Num);
            int type = SingleTon<PlayerMgr>.Instance.GetArtifactType(idx);
            int ench = SingleTon<PlayerMgr>.Instance.GetArtifactEnchant(idx);
            int maxEnch = SingleTon<PlayerMgr>.Instance.GetArtifactMaxEnchant(idx);
            int pType = SingleTon<TableMgr>.Instance.GetArtifactPriceType(type);
            int pValue = SingleTon<TableMgr>.Instance.GetArtifactPriceValue(type) + (SingleTon<TableMgr>.Instance.GetArtifactAddPriceValue(type) * ench);

            if(ench < maxEnch && SingleTon<PlayerMgr>.Instance.UseResource(pType, pValue))
            {
                // Enchant rises by one only after payment succeeds, and the redraw then shows the
                // new level with the next, higher price.
                SingleTon<PlayerMgr>.Instance.AddArtifactEnchant(idx, 1);
                SingleTon<EquipMgr>.Instance.SetScreen();
            }
        }
    }
}

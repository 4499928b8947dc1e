/*
 * Secret store popup with a two-item banner list, a tabbed product list and a refresh control that
 * rerolls the selected tab's products. Show opens it, and SetScreen builds both lists and starts a
 * 0.025-second loop that keeps the crystal count current. Update switches the refresh control
 * between its free state and a countdown with the diamond price. _Selected is the tab every
 * SecretStoreItem reads through GetSelected, so the product list is rebuilt whenever the tab
 * changes or the store is reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SecretStoreMgr : ScrollPopup<SecretStoreMgr>
{
    public UISprite[] _Tab;
    public UILabel[] _Label;

    public GameObject _Obj_Diamond;

    /// <summary>
    /// Diamond price of a paid refresh, shared by the label, the affordability check and the
    /// charge.
    /// </summary>
    int _ChangeCost = 100;

    public List<int> _Banner = new List<int>();

    private void Update()
    {
        if (_Visible[0].activeSelf)
        {
            if (SingleTon<PlayerMgr>.Instance.GetChargedItem((int)ShopType.Store) >= 1)
            {
                _Label[3].text = string.Empty;
                _Label[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], new int[] { 1797 });

                _Obj_Diamond.SetActive(false);
            }
            else
            {
                // The remaining time is the table's charge time plus GetChargedTime minus the
                // current timestamp. For example, 3600 + (1000 - 1600) = 3000 in the same units,
                // which is then formatted with mode 3.
                _Label[3].text = string.Format("{0}\n{1}", SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], new int[] { 1795 }), SingleTon<SystemMgr>.Instance.GetDateTime(SingleTon<TableMgr>.Instance.GetChargedItemTime((int)ShopType.Store) + (SingleTon<PlayerMgr>.Instance.GetChargedTime((int)ShopType.Store) - SingleTon<SystemMgr>.Instance.GetTimestamp()), 3));
                _Label[4].text = string.Format("{0}\n    {1}", SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], new int[] { 1796 }), _ChangeCost);

                _Obj_Diamond.SetActive(true);
            }
        }
    }

    public int _Selected;

    IEnumerator EventScroll()
    {
        // The banner waits 5 seconds times the play speed. A speed of 0 is treated as 1 so the
        // wait never becomes zero.
        float _Speed = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();

        if (_Speed == 0)
        {
            _Speed = 1f;
        }

        yield return new WaitForSeconds(5f * _Speed);
        _DynamicScroll[0].SpringNext();
        _DynamicScroll[0].SpringMove();
        StopCoroutine("EventScroll");
        StartCoroutine("EventScroll");
    }

    public void Show(int _Store = 0)
    {
        Open();

        SetScreen(_Store);
    }

    public void SetScreen(int _Store)
    {
        _DynamicScroll[0].SetCnt(2);
        _DynamicScroll[0].SetList();
        _DynamicScroll[0].SpringMove();

        //-Resource
        StopCoroutine("SetResource");
        StartCoroutine("SetResource");

        //-Store
        switch (_Store)
        {
            case 0:
                Tab_Store0();
                break;
        }

        _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], new int[1] { 1684 });
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], new int[1] { 1794 });
    }

    IEnumerator SetResource()
    {
        // n0 adds group separators and no decimals, so 12345 shows as 12,345 in English cultures.
        _Label[1].text = string.Format("{0:n0}", SingleTon<PlayerMgr>.Instance.GetResource((int)ResourceID.Crystal));

        yield return new WaitForSeconds(0.025f);
        StartCoroutine("SetResource");
    }

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        StopCoroutine("EventScroll");
        Close();
    }

    public void Tab_Store0()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // The previous tab is set back to Tab002 before the new one gets Tab001, so only one tab
        // stays highlighted.
        _Tab[_Selected].spriteName = "Tab002";
        _Selected = 0;
        _Tab[_Selected].spriteName = "Tab001";

        // Twenty product rows are rebuilt, and each one reads its data through GetSelected.
        _DynamicScroll[1].SetCnt(20);
        _DynamicScroll[1].SetList();
        _DynamicScroll[1].PositionReset();
    }

    public int GetSelected()
    {
        return _Selected;
    }

    public void Click_Change()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();

        // A free charge is offered first. Otherwise diamonds are checked against _ChangeCost, and
        // a player who can't pay is offered the diamond store.
        if (SingleTon<PlayerMgr>.Instance.GetChargedItem((int)ShopType.Store) >= 1)
        {
            SingleTon<TwoButtonMgr>.Instance.Show(FreeChange, null, 2, 3, 772, 1808);
        }
        else
        {
            if (SingleTon<PlayerMgr>.Instance.GetResource((int)ResourceID.Diamond) >= _ChangeCost)
            {
                SingleTon<TwoButtonMgr>.Instance.Show(DiamondChange, null, 2, 3, 772, 1809);
            }
            else
            {
                SingleTon<TwoButtonMgr>.Instance.Show(SingleTon<PlayerMgr>.Instance.DiaStore, null, 2, 3, 772, 21);
            }
        }
    }

    public void FreeChange()
    {
        // Uses up the free charge, resets the selected tab's products and rebuilds the list so the
        // rows show the new products.
        SingleTon<PlayerMgr>.Instance.UseChargedItem((int)ShopType.Store);

        SingleTon<PlayerMgr>.Instance.ResetSecret_Store(_Selected);

        switch (_Selected)
        {
            case 0:
                Tab_Store0();
                break;
        }
    }

    public void DiamondChange()
    {
        // Whether the player can afford this was checked in Click_Change before this dialog was
        // opened.
        SingleTon<PlayerMgr>.Instance.UseResource((int)ResourceID.Diamond, _ChangeCost);

        SingleTon<PlayerMgr>.Instance.ResetSecret_Store(_Selected);

        switch (_Selected)
        {
            case 0:
                Tab_Store0();
                break;
        }
    }
}

/*
 * Fills one day cell of the attendance board. SetItem stores the day index, and SetScreen reads
 * that day's reward type, id and count from TableMgr and picks the icon by type. It then colours
 * the cell and toggles its two markers by comparing the index with the player's attendance count.
 */
using UnityEngine;
using System;

public class AttendanceItem : MonoBehaviour
{
    public Color[] _Color;
    /// <summary>
    /// Zero-based day index, shown to the player as one higher.
    /// </summary>
    public int _Num = 0;
    public UILabel[] _Label;
    public UISprite[] _Sprite;
    public UITexture _Texture;
    public GameObject[] _Obj;

    public void SetItem(int _Num)
    {
        this._Num = _Num;
        SetScreen();
    }

    void SetScreen()
    {
        int Type = SingleTon<TableMgr>.Instance.GetAttendanceRewardType(_Num);
        int Idx = SingleTon<TableMgr>.Instance.GetAttendanceRewardIDX(_Num);
        int Count = SingleTon<TableMgr>.Instance.GetAttendanceRewardCount(_Num);

        _Label[0].text = (_Num + 1).ToString();
        _Label[1].text = string.Format("x {0}", Count);

        // Types 0, 1, 2 and 4 are handled. Any other type leaves the sprites and texture from the
        // previous call untouched.
        switch (Type)
        {
            // Item
            case 0:
                _Sprite[1].spriteName = string.Format("Item{0}", Idx);
                _Sprite[2].spriteName = "Empty";
                _Texture.mainTexture = null;
                break;

            // Hero
            case 1:
                _Sprite[1].spriteName = "Empty";
                _Sprite[2].spriteName = "Empty";
                // A hero reward uses a face texture instead of a sprite, so both sprites are
                // blanked.
                _Texture.mainTexture = SingleTon<ResourceMgr>.Instance.GetTexture("face", Idx);
                break;

            // Artifact
            case 2:
                _Sprite[1].spriteName = "Empty";
                _Sprite[2].spriteName = string.Format("Artifact{0}", Idx);
                _Texture.mainTexture = null;
                break;

            case 4:
                _Sprite[1].spriteName = string.Format("TreasureChest_01");
                _Sprite[2].spriteName = "Empty";
                _Texture.mainTexture = null;
                break;
        }

        // With an attendance count of 3, days 0 to 2 get the first colour and both markers. Day 3
        // gets the second colour and only the first marker, and day 4 onward gets the first colour
        // with no markers.
        if (_Num < SingleTon<PlayerMgr>.Instance.GetAttendance())
        {
            _Sprite[0].color = _Color[0];
            _Obj[0].SetActive(true);
            _Obj[1].SetActive(true);
        }
        else if (_Num == SingleTon<PlayerMgr>.Instance.GetAttendance())
        {
            _Sprite[0].color = _Color[1];
            _Obj[0].SetActive(true);
            _Obj[1].SetActive(false);
        }
        else
        {
            _Sprite[0].color = _Color[0];
            _Obj[0].SetActive(false);
            _Obj[1].SetActive(false);
        }
    }
}

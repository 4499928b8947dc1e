/*
 * Shows a two-choice popup. Three Show overloads store OK and close callbacks and fill four labels
 * (message, two button captions and title) from table text ids. The third overload also shows a
 * sprite with two captions under the message, while the other two blank that area. The click
 * handlers play the click sound, close the popup, then run their slot's callback. The callbacks
 * are not cleared afterwards, so they stay set until the next Show replaces them.
 */
using System;
using UnityEngine;
public class TwoButtonMgr : NormalPopup<TwoButtonMgr>
{
    #region [시스템]
    public UILabel[] _Label;
    public UISprite _SpriteInfo2;
    public UILabel[] _LabelInfo2;
    #endregion
    #region [내부변수]
    private GameObject _CallObj;
    /// <summary>
    /// Slot 0 is run by Click_OK and slot 1 by Click_Close; every Show overwrites both.
    /// </summary>
    private Action[] _OnFinished = new Action[2];
    #endregion

    public void Show(Action _OnFinished1,Action _OnFinished2, int _Button1, int _Button2, int _Title, int _Info)
    {
        Open();
        _OnFinished[0] = _OnFinished1;
        _OnFinished[1] = _OnFinished2;
        _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], _Info);
        _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], _Button1);
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], _Button2);
        _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], _Title);
        // The sprite and its captions are reset so that content from an earlier third-overload
        // call does not remain visible.
        _SpriteInfo2.spriteName = "Empty";
        _LabelInfo2[0].text = string.Empty;
        _LabelInfo2[1].text = string.Empty;
    }

    public void Show(Action _OnFinished1, Action _OnFinished2, int _Button1, int _Button2, int _Title,string _Info)
    {
        Open();
        _OnFinished[0] = _OnFinished1;
        _OnFinished[1] = _OnFinished2;
        // Here the message is shown as given, without a table lookup.
        _Label[0].text = _Info;
        _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], _Button1);
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], _Button2);
        _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], _Title);
        _SpriteInfo2.spriteName = "Empty";
        _LabelInfo2[0].text = string.Empty;
        _LabelInfo2[1].text = string.Empty;
    }

    public void Show(Action _OnFinished1, Action _OnFinished2, int _Button1, int _Button2, int _Title, int _Info, string _Sprite,int SpriteLabel0, string _SpriteLabel1)
    {
        Open();
        _OnFinished[0] = _OnFinished1;
        _OnFinished[1] = _OnFinished2;
        // A newline is appended after the message, as in the three-button popup's id-based
        // overload.
        _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], _Info)+"\n";
        _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], _Button1);
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], _Button2);
        _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], _Title);
        _SpriteInfo2.spriteName = _Sprite;
        // No label is passed to GetLanguage for this caption; only the id is resolved.
        _LabelInfo2[0].text=SingleTon<TableMgr>.Instance.GetLanguage(null, SpriteLabel0);
        // The second caption is shown exactly as passed.
        _LabelInfo2[1].text = _SpriteLabel1;
    }

    public void Click_OK()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        // Close runs before the callback, so the popup is already closed when the callback
        // executes.
        Close();
        // Either callback may be null; a null slot just closes the popup.
        if (_OnFinished[0] != null)
        {
            _OnFinished[0]();
        }
    }

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
        if (_OnFinished[1] != null)
        {
            _OnFinished[1]();
        }
    }
}

/*
 * Shows a three-choice popup. Each Show overload stores one callback per button slot and fills
 * five labels (message, three button captions and title) from table text ids. One overload
 * resolves the message from ids, and the other takes ready-made text. Each click plays the click
 * sound, closes the popup, then runs its slot's callback once and clears it, so that callback
 * cannot fire again on a later click.
 */
using System;
using UnityEngine;
public class ThreeButtonMgr : NormalPopup<ThreeButtonMgr>
{
    #region [시스템]
    public UILabel[] _Label;
    #endregion
    #region [내부변수]
    /// <summary>
    /// Slot 0 belongs to Click_1, slot 1 to Click_Close and slot 2 to Click_3; both Show overloads
    /// overwrite all three slots on every call.
    /// </summary>
    private Action[] _OnFinished=new Action[3];
    #endregion

    public void Show(Action _OnFinish1, Action _OnFinish2, Action _OnFinish3, int _Button1, int _Button2, int _Button3, int _Title, params int[] _Info)
    {
        Open();
        _OnFinished[0] = _OnFinish1;
        _OnFinished[1] = _OnFinish2;
        _OnFinished[2] = _OnFinish3;
        // The message ids are passed through as the params array, and a newline is appended after
        // the resolved text.
        _Label[0].text = string.Format("{0}\n",SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], _Info));
        _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], _Button1);
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], _Button2);
        _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], _Button3);
        _Label[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], _Title);
    }

    public void Show(Action _OnFinish1, Action _OnFinish2, Action _OnFinish3, int _Button1, int _Button2, int _Button3, int _Title,string _Info)
    {
        Open();
        _OnFinished[0] = _OnFinish1;
        _OnFinished[1] = _OnFinish2;
        _OnFinished[2] = _OnFinish3;
        _Label[0].text = _Info;
        _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], _Button1);
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], _Button2);
        _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], _Button3);
        _Label[4].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], _Title);
    }

    public void Click_1()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        // Close runs before the callback, so the popup is already closed when the callback
        // executes.
        Close();
        if (_OnFinished[0] != null)
        {
            _OnFinished[0]();
            // Clearing after the call means the slot is null until the next Show, so a repeated
            // click only plays the sound and closes.
            _OnFinished[0] = null;
        }
    }

    public void Click_Close()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
        if (_OnFinished[1] != null)
        {
            _OnFinished[1]();
            _OnFinished[1] = null;
        }
    }

    public void Click_3()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        Close();
        if (_OnFinished[2] != null)
        {
            _OnFinished[2]();
            _OnFinished[2] = null;
        }
    }
}

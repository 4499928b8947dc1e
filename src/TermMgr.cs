/*
 * Shows a terms popup with two term texts, loaded from language-specific text assets, and two
 * checkmarks that toggle between two colors. The checkmark state is kept only in the sprite
 * colors. When both equal _Color[1], acceptance is saved to prefs and the popup closes. Closing
 * always hands control back to the title screen's login check.
 */
using UnityEngine;

public class TermMgr : NormalPopup<TermMgr>
{
    #region [시스템]
    public UILabel _Title;
    public UILabel[] _TermTitle;
    public UILabel[] _TermText;
    public UILabel[] _Agree;
    public UISprite[] _TermCheck;
    /// <summary>
    /// Entry 0 is the unaccepted tint and entry 1 the accepted tint; every toggle and the
    /// acceptance test compare against these two entries only.
    /// </summary>
    public Color[] _Color;
    #endregion

    public void Show()
    {
        Open();
        _Title.text = SingleTon<TableMgr>.Instance.GetLanguage(_Title, 773);
        _TermTitle[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_TermTitle[0], 198);
        _TermTitle[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_TermTitle[1], 199);
        _Agree[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Agree[0], 200);
        _Agree[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Agree[1], 200);
        _TermText[0].text = LoadTermText(0);
        _TermText[1].text = LoadTermText(1);
    }

    /// <summary>
    /// Close is hidden with new, so the login check runs only when the call goes through a TermMgr
    /// reference, as TermCheck's call does.
    /// </summary>
    new public void Close()
    {
        base.Close();
        SingleTon<TitleUIMgr>.Instance.LoginCheck();
    }

    public void Click_Term0()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        // Any color other than _Color[0] flips to _Color[0], so a tint that matches neither entry
        // becomes unaccepted on the first click.
        if (_TermCheck[0].color == _Color[0])
        {
            _TermCheck[0].color = _Color[1];
        }
        else
        {
            _TermCheck[0].color = _Color[0];
        }
        TermCheck();
    }

    public void Click_Term1()
    {
        SingleTon<SystemMgr>.Instance._FX[0].Play();
        if (_TermCheck[1].color == _Color[0])
        {
            _TermCheck[1].color = _Color[1];
        }
        else
        {
            _TermCheck[1].color = _Color[0];
        }
        TermCheck();
    }

    private void TermCheck()
    {
        // Acceptance needs both marks in the accepted tint; unticking either one afterwards has no
        // effect here once the popup has closed.
        if (_TermCheck[0].color == _Color[1] && _TermCheck[1].color == _Color[1])
        {
            SingleTon<PrefsMgr>.Instance.SetTerm(1);
            Close();
        }
    }

    private string LoadTermText(int _Num)
    {
        // The asset path is "Term/" plus the language list entry plus the index, so an entry "xx"
        // with index 1 loads Term/xx1.
        TextAsset _Text = Resources.Load<TextAsset>(string.Format("Term/{0}{1}", SingleTon<SystemMgr>.Instance._LanguageList[SingleTon<PrefsMgr>.Instance.GetLanguage()],_Num));
        if (_Text == null)
        {
            // A missing asset gives an empty label rather than an error.
            return string.Empty;
        }
        string _Term = _Text.text;
        // The text is held in a local before the asset is unloaded, so the label keeps the string
        // after the asset's memory is released.
        Resources.UnloadAsset(_Text);
        return _Term;
    }
}

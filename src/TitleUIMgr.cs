/*
 * Drives the title scene. Start loads prefs, tables and player arrays, sets up the purchase
 * backend chosen by market type, starts the network calls, then runs the terms check. A
 * self-restarting coroutine animates the dancer sprite and the loading dots until TermCheck or
 * Maintenance stops it. TermCheck leads either to the terms popup or straight to LoginCheck.
 * LoginCheck either shows the login popup or logs in through the network manager, and Login
 * finally picks the Prologue or Stage scene.
 */
using System.Collections;
using UnityEngine;

public class TitleUIMgr : SingleTon<TitleUIMgr>
{
    #region [시스템]
    public UISprite _Dance;
    public UILabel _Loading;
    public UILabel _Copyright;
    #endregion
    #region [내부변수]
    /// <summary>
    /// Counts animation ticks: the value mod 2 picks the sprite frame, and mod 4 gives the number
    /// of dots.
    /// </summary>
    private int _LoadingState;
    private bool _VerOK;
    #endregion

    void Start()
    {
        _Copyright.text = SingleTon<ConfigMgr>.Instance.GetCopylight();
        // The coroutine is started by name so that LoadingStop can stop it with the same string.
        StartCoroutine("LoadingStart");
        Time.timeScale = 1.0f;
        SingleTon<PrefsMgr>.Instance.LoadPrefs();
        SingleTon<TableMgr>.Instance.LoadTable();
        SingleTon<PlayerMgr>.Instance.SetArray();
        // Market type 0 uses its own store manager, 1 and 2 use UnityIAPMgr, and any other value
        // sets up no purchasing.
        switch (SingleTon<ConfigMgr>.Instance.GetMarketType())
        {
            case 0:
                SingleTon<OneStoreMgr>.Instance.SetOneStore();
                break;
            case 1:
            case 2:
                SingleTon<UnityIAPMgr>.Instance.SetUnityIAP();
                break;
        }
        SingleTon<NetworkMgr>.Instance.StartPost();
        SingleTon<ConfigMgr>.Instance._Test = true;
        SingleTon<NetworkMgr>.Instance.TestCheck();
        SingleTon<NetworkMgr>.Instance.Time();
        // TermCheck stops the loading animation started above before choosing between the terms
        // popup and login.
        TermCheck();
    }

    private IEnumerator LoadingStart()
    {
        yield return new WaitForSeconds(0.5f);
        // Each run waits 0.5 s, bumps the state and starts a fresh copy of itself; state 3 shows
        // Dance1 with three dots, and state 4 shows Dance0 with none.
        _LoadingState++;
        _Dance.spriteName = "Dance" + (_LoadingState % 2);
        // The text is reset every tick before dots are appended, so it never shows more than
        // three.
        _Loading.text = (SingleTon<TableMgr>.Instance.GetLanguage(_Loading, 195));
        for (int a = 0; a < (_LoadingState % 4); a++)
        {
            _Loading.text += ".";
        }
        StartCoroutine("LoadingStart");
    }

    public void LoadingStop()
    {
        StopCoroutine("LoadingStart");
        _Dance.spriteName = "Empty";
        _Loading.text = string.Empty;
    }

    public void Maintenance()
    {
        LoadingStop();
        SingleTon<OneButtonMgr>.Instance.Show(new System.Action(SingleTon<SystemMgr>.Instance.Quit), (int)E_OneButtonType.OneButton, 772, 1);
    }

    public void Version()
    {
        Application.OpenURL(SingleTon<ConfigMgr>.Instance.GetStore());
        SingleTon<SystemMgr>.Instance.Quit();
    }

    public void TermCheck()
    {
        LoadingStop();
        // The terms popup appears only while the stored flag is 0 and the market type is not 2;
        // otherwise login follows directly.
        if (SingleTon<PrefsMgr>.Instance.GetTerm() == 0 && SingleTon<ConfigMgr>.Instance.GetMarketType() != 2)
        {
            SingleTon<TermMgr>.Instance.Show();
        }
        else
        {
            LoginCheck();
        }
    }

    public void LoginCheck()
    {
        switch (SingleTon<PrefsMgr>.Instance.GetLoginType())
        {
            // A stored login type of "None" opens the login popup; any other value is reused for a
            // network login.
            case "None":
                SingleTon<LoginMgr>.Instance.Show();
                break;
            default:
                SingleTon<NetworkMgr>.Instance.Login();
                break;
        }
    }

    public void Login()
    {
        // The Prologue scene loads until prefs report that it has been shown, and Stage loads
        // after that.
        if (!SingleTon<PrefsMgr>.Instance.GetPrologueShowed())
        {
            SingleTon<SystemMgr>.Instance.MoveScene("Prologue", false);
        }
        else
        {
            SingleTon<SystemMgr>.Instance.MoveScene("Stage", false);
        }
    }
}

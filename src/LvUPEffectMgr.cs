/*
 * Shows a popup comparing the bonus before and after the current GetLv value, then closes itself
 * after a countdown. Show opens the popup, plays the particle and calls SetScreen, which fills the
 * labels and restarts CloseTimer. CloseTimer refreshes the countdown label once per real-time
 * second and starts a fresh copy of itself until _Timer reaches zero, then closes through
 * Click_Close.
 */
using System.Collections;
using UnityEngine;

public class LvUPEffectMgr : NormalPopup<LvUPEffectMgr>
{
    public UILabel[] _Label;
    public UILabel[] _LabelBefore;
    public UILabel[] _LabelAfter;
    public ParticleSystem _Particle;

    int _Timer = 5;

    public void Show()
    {
        Open();
        _Particle.Play(true);
        SetScreen();
    }


    public void SetScreen()
    {
        _Label[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[0], new int[1] { 121 });
        _Label[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[1], new int[1] { 123 });
        _Label[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[2], new int[1] { 124 });
        _Label[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Label[3], new int[1] { 125 });

        // The before value is one below GetLv, clamped at 0. For example, GetLv 3 gives before 2
        // and after 3, shown as 3 and 4 with 10% and 15%.
        int bonusBefore = Mathf.Max(0, SingleTon<PlayerMgr>.Instance.GetLv() - 1);
        int bonusAfter = SingleTon<PlayerMgr>.Instance.GetLv();

        _LabelBefore[0].text = (bonusBefore + 1).ToString();
        _LabelAfter[0].text = (bonusAfter + 1).ToString();

        string str = bonusBefore * 5 + "%";
        _LabelBefore[3].text = str;
        _LabelBefore[2].text = str;
        _LabelBefore[1].text = str;

        str = bonusAfter * 5 + "%";
        _LabelAfter[3].text = str;
        _LabelAfter[2].text = str;
        _LabelAfter[1].text = str;

        _Timer = 5;
        // Stopping first keeps a repeated Show from running two countdowns on the shared _Timer.
        StopCoroutine("CloseTimer");
        StartCoroutine("CloseTimer");
    }


    public void Click_Close()
    {
        Close();
        StopCoroutine("CloseTimer");
    }


    IEnumerator CloseTimer()
    {
        _Label[4].text = string.Format(SingleTon<TableMgr>.Instance.GetLanguage(_Label[4], new int[1] { 1735 }), _Timer);

        yield return new WaitForSecondsRealtime(1f);

        _Timer--;
        if (_Timer > 0)
        {
            StartCoroutine("CloseTimer");
        }
        else
        {
            Click_Close();
        }
    }
}

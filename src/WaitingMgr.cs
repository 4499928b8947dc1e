/*
 * Waiting popup: Show opens it and restarts a self-rescheduling coroutine that, every 0.5 s, flips
 * the dancer sprite and puts 0 to 3 dots after the loading text; Close stops it.
 */
using System.Collections;
using System.Text;
using UnityEngine;
public class WaitingMgr : NormalPopup<WaitingMgr>
{
    #region [시스템]
    public UISprite _Dance;
    public UILabel _Loading;
    #endregion
    #region [내부변수]
    private int _WaitingState;
    #endregion

    public void Show()
    {
        Open();
        // Stopping first keeps repeated Show calls from running two animation chains.
        StopCoroutine("WaitingStart");
        StartCoroutine("WaitingStart");
    }

    public void Close()
    {
        base.Close();
        StopCoroutine("WaitingStart");
    }

    private IEnumerator WaitingStart()
    {
        yield return new WaitForSeconds(0.5f);
        // The state is read before the increment, so state 5 shows Dance1 with one dot.
        _Dance.spriteName = string.Format("Dance{0}",_WaitingState%2);
        StringBuilder sb = new StringBuilder(SingleTon<TableMgr>.Instance.GetLanguage(null, 195));
        for (int a=0;a<(_WaitingState%4);a++)
        {
            sb.Append('.');
        }
        _Loading.text = sb.ToString();
        _WaitingState++;
        StartCoroutine("WaitingStart");
    }
}

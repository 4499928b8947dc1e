/*
 * Result popup that opens and shows only the win object or only the lose object.
 */
using UnityEngine;

public class ColosseumResultMgr : NormalPopup<ColosseumResultMgr>
{
    public GameObject _Win;
    public GameObject _Lose;

    public void Show(bool _IsWin)
    {
        Open();
        _Win.SetActive(_IsWin);
        _Lose.SetActive(!_IsWin);
    }

    public void Close()
    {
        base.Close();
    }
}

/*
 * Routes in-game UI clicks to the profile and bottom menus, and runs one fade tween that keeps a
 * single callback for FadeEnd to invoke.
 */
using UnityEngine;

public class InGameUIMgr : MonoSingleton<InGameUIMgr> {
  public UILabel[] _LabelEpisode;
  public UILabel[] _LabelPlayer;
  System.Action _OnFinished;
  public TweenAlpha _Fade;

  public virtual void SetScreen() { }

  public void Click_Profile() {
    SingleTon<SystemMgr>.Instance._FX[0].Play();
    SingleTon<ProfileMgr>.Instance.Show();
  }

  public void Click_Background() {
    SingleTon<BottomUIMgr>.Instance.Click_Close();
  }

  public void FadeShow(float _Duration, System.Action _OnFinished) {
    // Each fade call overwrites the stored callback, so FadeEnd runs only the most recent one.
    this._OnFinished = _OnFinished;
    _Fade.duration = _Duration;
    // Show plays the tween backward and Hide plays it forward; the alphas reached come from the
    // tween's own settings.
    _Fade.PlayReverse();
  }

  public void FadeHide(float _Duration, System.Action _OnFinished) {
    this._OnFinished = _OnFinished;
    _Fade.duration = _Duration;
    _Fade.PlayForward();
  }

  public void FadeEnd() {
    _OnFinished.Invoke();
  }
}

/*
 * Plays a skill effect on Set and returns it to EffectMgr by _Num when done: when Update sees its
 * particles stop or, with an Animator, after the first clip's length.
 */
using UnityEngine;

public class SkillEffect : MonoBehaviour {
  public int _Num;
  public ParticleSystem _ParticleSystem;
  public Animator _Animator;

  bool _Enable;

	void Update () {
    if(_Enable) {
      if(_ParticleSystem != null && _ParticleSystem.isStopped) {
        _Enable = false;
        Reset();
      }
    }
	}

  public void Set() {
    if(_ParticleSystem != null) {
      _Enable = true;

      _ParticleSystem.Play();
    }

    if(_Animator != null) {
      // Turns off particle polling so only the timed Reset returns this effect.
      _Enable = false;

      _Animator.Play(0);
      Invoke("Reset", _Animator.runtimeAnimatorController.animationClips[0].length);
    }
  }

  void Reset() {
    SingleTon<EffectMgr>.Instance.RemoveSkillEffect(this, _Num);
  }
}

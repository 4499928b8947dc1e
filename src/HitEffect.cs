/*
 * Plays a particle hit effect when Set is called, then hands itself back to EffectMgr under _Num
 * once the particles stop or are gone.
 */
using UnityEngine;

public class HitEffect : MonoBehaviour {
  public int _Num;
  public ParticleSystem _ParticleSystem;

  private bool _Enable;

  private void Update() {
    if(_Enable) {
      if(_ParticleSystem == null) {
        // Cleared first so removal runs only once per Set.
        _Enable = false;
        SingleTon<EffectMgr>.Instance.RemoveHitEffect(this, _Num);
      } else if(_ParticleSystem.isStopped) {
        _Enable = false;
        SingleTon<EffectMgr>.Instance.RemoveHitEffect(this, _Num);
      }
    }
  }

  public void Set() {
    _Enable = true;

    if(_ParticleSystem != null) {
      _ParticleSystem.Play();
    }
  }
}

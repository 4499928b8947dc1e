/*
 * Plays timed captions on one label. For each element it waits _ShowDelay, fades the text in over
 * _ShowDuration, holds it for _Duration and fades it out over _HideDuration. _IsPlaying stays true
 * from Play until the last element ends or Stop is called, and PrologueMgr polls it.
 */
using UnityEngine;
using System.Collections;

public class PrologueTextMgr : SingleTon<PrologueTextMgr>
{
	[System.Serializable]
	public class Element
	{
		public int _LanguageIDX;

		public float _ShowDelay;

		public float _ShowDuration;

		public float _Duration;

		public float _HideDuration;
	}

	public UILabel _Label;

	public Element[] _Elements;

	public bool _HideTextInTestMode;

	bool _IsPlaying;

	new void Awake()
	{
		base.Awake();

		Stop();
	}

	public bool GetIsPlaying()
	{
		return _IsPlaying;
	}

	public void Play()
	{
		_IsPlaying = true;
		_Label.text = string.Empty;
		StartCoroutine("PlayRoutine");
	}

	public void Stop()
	{
		StopCoroutine("PlayRoutine");
		StopCoroutine("ShowTextRoutine");
		StopCoroutine("HideTextRoutine");
		_Label.text = string.Empty;
		_IsPlaying = false;
	}

	IEnumerator PlayRoutine()
	{
		for(int i = 0; i < _Elements.Length; ++i)
		{
			yield return new WaitForSeconds(_Elements[i]._ShowDelay);
			yield return StartCoroutine(ShowTextRoutine(_Elements[i]._LanguageIDX, _Elements[i]._ShowDuration));
			yield return new WaitForSeconds(_Elements[i]._Duration);
			yield return StartCoroutine(HideTextRoutine(_Elements[i]._HideDuration));
		}

		_Label.text = string.Empty;
		_IsPlaying = false;
	}

	IEnumerator ShowTextRoutine(int _LanguageIDX, float _Duration)
	{
		// A negative index shows an empty caption. Without a TableMgr the raw index is shown,
		// unless _HideTextInTestMode is set.
		if(_LanguageIDX < 0)
		{
			_Label.text = string.Empty;
		}
		else if(SingleTon<TableMgr>.Instance != null)
		{
			_Label.text = SingleTon<TableMgr>.Instance.GetLanguage(_Label, _LanguageIDX);
		}
		else
		{
			if(_HideTextInTestMode)
			{
				_Label.text = string.Empty;
			}
			else
			{
				_Label.text = _LanguageIDX.ToString();
			}
		}

		_Label.alpha = 0;

		float t = 0;

		// Alpha rises linearly with scaled time, e.g. 0.5 after 1 s of a 2 s fade. It is set to
		// exactly 1 afterwards because the last frame may stop short.
		while(t <= _Duration)
		{
			_Label.alpha = t / _Duration;
			yield return null;
			t += Time.deltaTime;
		}

		_Label.alpha = 1;
	}

	IEnumerator HideTextRoutine(float _Duration)
	{
		_Label.alpha = 1;

		float t = _Duration;

		// Mirror of the fade-in: alpha falls from 1 toward 0, and the text is then cleared.
		while(t >= 0)
		{
			_Label.alpha = t / _Duration;
			yield return null;
			t -= Time.deltaTime;
		}

		_Label.alpha = 0;
		_Label.text = string.Empty;
	}
}

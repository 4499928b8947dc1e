// Stand-in for NGUI's UITweener: runs a tween from 0 to 1 (or back) over duration seconds and then
// calls its onFinished list.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	// As in NGUI, a tween runs on real time unless told otherwise, so it still plays while the game
	// is paused with Time.timeScale = 0.
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	float mSign = 1f;
	bool mRunning = false;

	public Direction direction
	{
		get
		{
			return mSign < 0f ? Direction.Reverse : Direction.Forward;
		}
	}

	public void PlayForward()
	{
		Play(1f);
	}

	public void PlayReverse()
	{
		Play(-1f);
	}

	// Goes back to the start of the current direction and shows it.
	public void ResetToBeginning()
	{
		mFactor = mSign < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	void Play(float _Sign)
	{
		mSign = _Sign;
		mRunning = true;
		enabled = true;
	}

	// Protected rather than private, so that the frame loop finds it on each kind of tween.
	protected void Update()
	{
		if (!mRunning)
			return;

		float _Delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		mFactor += duration > 0f ? mSign * _Delta / duration : mSign;

		if ((mSign > 0f && mFactor >= 1f) || (mSign < 0f && mFactor <= 0f))
		{
			mFactor = mFactor > 1f ? 1f : (mFactor < 0f ? 0f : mFactor);
			OnUpdate(mFactor);
			mRunning = false;
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			OnUpdate(mFactor);
		}
	}

	// Shows the tween at _Factor, 0 being its start and 1 its end; each kind of tween says how.
	protected virtual void OnUpdate(float _Factor)
	{
	}
}

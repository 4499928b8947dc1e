/*
 * Plays the prologue as six animated panels shown one after another, each for its own time, while
 * PrologueTextMgr plays the captions. Awake hides all panels and sets the time scale from the
 * player's play speed, and Start then steps through the panels. After the last panel it waits for
 * the captions to end. A confirmed skip sets _Skip, which cuts every remaining wait short and
 * stops the captions. At the end the prologue is marked as seen, and the Stage scene loads when a
 * SystemMgr exists.
 */
using UnityEngine;
using System.Collections;

public class PrologueMgr : SingleTon<PrologueMgr>
{
	[System.Serializable]
	public class Element
	{
		public Animator _Animator;

		public float _ShowTime = 10f;
	}

	public Element[] _Elements;

	public GameObject _SkipButton;

	public bool _HideSkipInTestMode;

	bool _Skip;

	new void Awake()
	{
		base.Awake();

		Time.timeScale = SingleTon<PlayerMgr>.Instance.GetPlaySpeed();

		for(int i = 0; i < _Elements.Length; ++i)
		{
			_Elements[i]._Animator.gameObject.SetActive(false);
		}

		// Only when no SystemMgr instance exists does _HideSkipInTestMode decide whether the skip
		// button is visible.
		if(SingleTon<SystemMgr>.Instance == null)
		{
			_SkipButton.SetActive(!_HideSkipInTestMode);
		}
	}

	IEnumerator Start()
	{
		SingleTon<PrologueTextMgr>.Instance.Play();

		_Elements[0]._Animator.gameObject.SetActive(true);
		yield return StartCoroutine(WaitForSeconds(_Elements[0]._ShowTime));
		_Elements[0]._Animator.gameObject.SetActive(false);

		_Elements[1]._Animator.gameObject.SetActive(true);
		yield return StartCoroutine(WaitForSeconds(_Elements[1]._ShowTime));
		_Elements[1]._Animator.gameObject.SetActive(false);

		_Elements[2]._Animator.gameObject.SetActive(true);
		yield return StartCoroutine(WaitForSeconds(_Elements[2]._ShowTime));
		_Elements[2]._Animator.gameObject.SetActive(false);

		_Elements[3]._Animator.gameObject.SetActive(true);
		yield return StartCoroutine(WaitForSeconds(_Elements[3]._ShowTime));
		_Elements[3]._Animator.gameObject.SetActive(false);

		_Elements[4]._Animator.gameObject.SetActive(true);
		yield return StartCoroutine(WaitForSeconds(_Elements[4]._ShowTime));
		_Elements[4]._Animator.gameObject.SetActive(false);

		_Elements[5]._Animator.gameObject.SetActive(true);
		yield return StartCoroutine(WaitForSeconds(_Elements[5]._ShowTime));

		while(SingleTon<PrologueTextMgr>.Instance.GetIsPlaying())
		{
			if(_Skip)
				break;

			yield return null;
		}

		_Elements[5]._Animator.gameObject.SetActive(false);

		if(SingleTon<PrefsMgr>.Instance != null)
			SingleTon<PrefsMgr>.Instance.SetPrologueShowed(true);

		if(SingleTon<SystemMgr>.Instance != null)
		{
			SingleTon<SystemMgr>.Instance.MoveScene("Stage", false);
		}
	}

	/// <summary>
	/// Counts scaled frame time instead of using Unity's timed yield, so the skip flag is checked
	/// every frame; once _Skip is set it returns without waiting.
	/// </summary>
	IEnumerator WaitForSeconds(float seconds)
	{
		float t = 0;

		while(t <= seconds)
		{
			if(_Skip)
				break;

			yield return null;

			t += Time.deltaTime;
		}
	}

	public void Click_Skip()
	{
		SingleTon<TwoButtonMgr>.Instance.Show(SkipOK, null, 2, 3, 772, 106);
	}

	void SkipOK()
	{
		_Skip = true;
		SingleTon<PrologueTextMgr>.Instance.Stop();
	}
}

/*
 * Popup shown after an upgrade. It fills four captions from the language table and three
 * before/after rate pairs, plays a particle effect and closes itself after 3 seconds unless closed
 * by hand.
 */
using UnityEngine;

public class UpgradeResultMgr : NormalPopup<UpgradeResultMgr>
{
	public UILabel[] _Labels;

	public UILabel[] _Befores;

	public UILabel[] _Afters;

	public ParticleSystem _Particle;

	public void Show(int _Grade)
	{
		Open();
		_Particle.Play(true);
		SetScreen(_Grade);
	}

	void SetScreen(int _Grade)
	{
		_Labels[0].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[0], 122);
		_Labels[1].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[1], 123);
		_Labels[2].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[2], 124);
		_Labels[3].text = SingleTon<TableMgr>.Instance.GetLanguage(_Labels[3], 125);

		// The rate is 5 * g * (g + 1) percent. Grade 3 shows 30% before and 60% after; grade 1
		// shows 0% and 10%. At grade 0 the before grade is clamped to 0, so both show 0%.
		int _Before = GetGradeRate(Mathf.Max(_Grade-1, 0));
		int _After = GetGradeRate(_Grade);

		_Befores[0].text = string.Format("{0}%", _Before);
		_Befores[1].text = string.Format("{0}%", _Before);
		_Befores[2].text = string.Format("{0}%", _Before);

		_Afters[0].text = string.Format("{0}%", _After);
		_Afters[1].text = string.Format("{0}%", _After);
		_Afters[2].text = string.Format("{0}%", _After);

		// Cancelling first stops a timer from an earlier Show from closing the reopened popup
		// early.
		CancelInvoke("Close");
		Invoke("Close", 3f);
	}

	public void Close()
	{
		base.Close();
	}

	public void Click_Close()
	{
		CancelInvoke("Close");
		Close();
	}

	int GetGradeRate(int _Grade)
	{
		return _Grade*(_Grade+1)*50/10;
	}
}

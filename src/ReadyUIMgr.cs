using UnityEngine;
using GooglePlayGames;

public class ReadyUIMgr : SingleTon<ReadyUIMgr>
{
	public UILabel _Copyright;

	void Start()
	{
		SingleTon<ConfigMgr>.Instance.LoadConfig();

		_Copyright.text = SingleTon<ConfigMgr>.Instance.GetCopylight();

		SingleTon<ADColonyMgr>.Instance.SetADColony();

		PlayGamesPlatform.Activate();

		Facebook.Unity.FB.Init(null, null, null);

		SingleTon<SystemMgr>.Instance.SetSystem();


		SingleTon<SystemMgr>.Instance.MoveScene("Title", false);
	}
}

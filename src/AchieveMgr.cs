/// <summary>
/// The achievements list, opened from the HUD.
/// </summary>
public class AchieveMgr : ScrollPopup<AchieveMgr>
{
	public void Show()
	{
		throw new System.NotImplementedException("issue 8");
	}

	public void Click_Close()
	{
		SingleTon<SystemMgr>.Instance._FX[0].Play();
		Close();
	}
}

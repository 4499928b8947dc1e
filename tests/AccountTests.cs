using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Sign-in, options, coupons, the profile, the mailbox, rankings, attendance, the daily event and
/// achievements, from a new player's start.
/// </summary>
[Collection("Game")]
public class AccountTests : IDisposable
{
	static PlayerMgr Me
	{
		get { return SingleTon<PlayerMgr>.Instance; }
	}

	static GameServer.Account Account
	{
		// Looked up afresh on every read from the login type and ID stored in PrefsMgr, so it
		// follows a log-out, a new sign-in or a deletion, and it is null once the server holds no
		// account for them.
		get { return Harness.Server.Find(SingleTon<PrefsMgr>.Instance.GetLoginType(), SingleTon<PrefsMgr>.Instance.GetLoginID()); }
	}

	public AccountTests()
	{
		Harness.Reset();
		Harness.NewPlayerToStage();
	}

	public void Dispose()
	{
		// Both IDs are static, so resetting them keeps a sign-in set by one test out of the next;
		// the last check makes any error logged during the test fail it, even if its own
		// assertions passed.
		Social.StandInUserID = null;
		Facebook.Unity.FB.StandInUserID = null;
		Assert.Empty(Engine.Errors);
	}

	static string Screen()
	{
		return Player.Commands.Screen();
	}

	/// <summary>
	/// A new start of the program and the server; _Change alters what the server keeps.
	/// </summary>
	static void Restart(Action _Change = null)
	{
		// The server is restarted before _Change runs, so the change edits the data the following
		// boot will read; Engine.Run(1) then advances the engine once more after Stage is reached,
		// before the caller reads the screen.
		Harness.RestartServer();
		if (_Change != null)
			_Change();
		Harness.Boot();
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage"));
		Engine.Run(1);
	}

	/// <summary>
	/// Links the guest account to Google, as a guest has no logout, then logs out.
	/// </summary>
	static void LogOut()
	{
		Social.StandInUserID = "id-7";
		Harness.Tap("StageUIMgr Click_Option");
		Harness.Tap("OptionMgr Click_GPGS");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage" && Me.GetIDX() > 0, 30));
		Engine.Run(1);
		Harness.Tap("StageUIMgr Click_Option");
		Harness.Tap("OptionMgr Click_LogOut");
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<LoginMgr>(), 30));
		Assert.Equal("None", SingleTon<PrefsMgr>.Instance.GetLoginType());
	}

	static void Mail(int _Type, int _ID, int _Value, int _Tab = 0)
	{
		// Writes the mail straight into the current player's mailbox on the server, without the
		// client, and the arguments go to InsertMail in the order shown; tests then open the
		// mailbox to see it.
		Harness.Server.InsertMail(Me.GetIDX(), _Tab, 8000, 8001, _Type, _ID, _Value);
	}

	[Theory]
	[InlineData("Click_GPGS", "GPGS")]
	[InlineData("Click_Facebook", "Facebook")]
	public void LinkFromOptionsRestartsOnTheSameAccount(string _Click, string _Type)
	{
		// The IDX is taken first so the test can prove the link kept the same account: the server
		// must find the linked ID under that IDX and no longer hold the guest's UUID login for the
		// device.
		int idx = Me.GetIDX();
		Social.StandInUserID = Facebook.Unity.FB.StandInUserID = "id-7";

		Harness.Tap("StageUIMgr Click_Option");
		Harness.Tap("OptionMgr " + _Click);
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage" && Me.GetIDX() > 0, 30));

		Assert.Equal(_Type, SingleTon<PrefsMgr>.Instance.GetLoginType());
		Assert.Equal(idx, Me.GetIDX());
		Assert.Equal(idx, Harness.Server.Find(_Type, "id-7").IDX);
		Assert.Null(Harness.Server.Find("UUID", "test-device"));
	}

	[Theory]
	[InlineData("Click_GPGS", "GPGS")]
	[InlineData("Click_Facebook", "Facebook")]
	public void LogOutThenSignInAtTheLoginChoice(string _Click, string _Type)
	{
		LogOut();
		// The device ID and the social IDs are changed so that signing in cannot land on the first
		// account; the account the server made for id-8 must be the one the client loaded.
		SystemInfo.deviceUniqueIdentifier = "other-device";
		Social.StandInUserID = Facebook.Unity.FB.StandInUserID = "id-8";
		Assert.Contains(Harness.Text(8051), Screen());

		Harness.Tap("LoginMgr " + _Click);
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage", 30));
		Assert.Equal(_Type, SingleTon<PrefsMgr>.Instance.GetLoginType());
		Assert.Equal(Harness.Server.Find(_Type, "id-8").IDX, Me.GetIDX());
	}

	[Fact]
	public void RefusedSignInsLeaveTheAccountAsItWas()
	{
		Harness.Tap("StageUIMgr Click_Option");
		Harness.Tap("OptionMgr Click_GPGS");
		Harness.Tap("OptionMgr Click_Facebook");
		Assert.True(Harness.IsOpen<OptionMgr>());
		Assert.Equal("Stage", Harness.Scene);
		Assert.Equal("UUID", SingleTon<PrefsMgr>.Instance.GetLoginType());
		Assert.Equal("OptionMgr's button for Click_LogOut is off.", Harness.TryTap("OptionMgr Click_LogOut"));

		Harness.Tap("OptionMgr Click_Close");
		LogOut();
		// LogOut had set the GPGS ID, so it is cleared here to make the login screen's buttons
		// refuse in the same way, leaving no login ID stored.
		Social.StandInUserID = null;
		Harness.Tap("LoginMgr Click_GPGS");
		Harness.Tap("LoginMgr Click_Facebook");
		Assert.True(Harness.IsOpen<LoginMgr>());
		Assert.Equal("None", SingleTon<PrefsMgr>.Instance.GetLoginID());
	}

	[Fact]
	public void OptionsSetVolumesSwitchesAndCopyTheAccount()
	{
		Harness.Tap("StageUIMgr Click_Option");
		// The last word of each tap is the slider value; the asserts read where each value lands,
		// the first in the volume of SystemMgr's _FX[0] and the second in the stored BGM setting.
		Harness.Tap("OptionMgr slider 0 0.2");
		Harness.Tap("OptionMgr slider 1 0.7");
		Assert.Equal(0.2f, SingleTon<SystemMgr>.Instance._FX[0].volume);
		Assert.Equal(0.7f, SingleTon<PrefsMgr>.Instance.GetBGM());

		// The play speed is changed first, so the speed switch has a visible effect: after the tap
		// Time.timeScale is 1.
		Me.ChangeSpeed(2, 600, false);
		Harness.Tap("OptionMgr Click_SpeedOnOff");
		Assert.Equal(1f, Time.timeScale);
		Harness.Tap("OptionMgr Click_HeroHPOnOff");
		Assert.False(SingleTon<BottomUIMgr>.Instance._HeroBtn[0]._HP.gameObject.activeSelf);
		foreach (string click in new[] { "EnemyHP", "Skill", "CameraShake", "Effect" })
			Harness.Tap("OptionMgr Click_" + click + "OnOff");
		PrefsMgr prefs = SingleTon<PrefsMgr>.Instance;
		// The expected values follow the getters in the order written, and every switch here was
		// tapped exactly once.
		Assert.Equal(new[] { 1, 1, 1, 0, 1, 1 }, new[] { prefs.GetHeroHPOnOff(), prefs.GetEnemyHPOnOff(), prefs.GetSpeedOnOff(), prefs.GetSkillOnOff(), prefs.GetCameraShakeOnOff(), prefs.GetEffectOnOff() });
		Assert.Contains("Off", Screen());

		Harness.Tap("OptionMgr Click_Copy");
		// The copied text is the guest label and the login ID, which is the harness's default
		// device ID the guest signed in with.
		Assert.Equal("Guest,test-device", UniClipboard.GetText());
	}

	[Fact]
	public void LanguageChangesEveryScreenAndStaysAfterRestart()
	{
		Harness.Tap("StageUIMgr Click_Option");
		Harness.Tap("OptionMgr Click_Language");
		Assert.Contains("옵션", Screen());
		Assert.Contains("우편함", Screen());

		// The choice must survive a full restart, and the English label must be gone, not shown
		// beside the new one.
		Restart();
		Assert.Contains("우편함", Screen());
		Assert.DoesNotContain("Mail", Screen());
	}

	[Fact]
	public void DeletedAccountMakesTheNextStartANewPlayer()
	{
		int idx = Me.GetIDX();
		Harness.Tap("StageUIMgr Click_Option");
		// After the confirmation the server must no longer find the account for the stored login,
		// and the next guest sign-in must get a new IDX instead of the old one.
		Harness.Tap("OptionMgr Click_Out");
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<LoginMgr>(), 30));
		Assert.Null(Account);

		Harness.Tap("LoginMgr Click_Guest");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage" && Me.GetIDX() > 0, 30));
		Assert.NotEqual(idx, Me.GetIDX());
	}

	[Fact]
	public void GoodCouponMailsItsRewards()
	{
		Harness.Tap("StageUIMgr Click_Option");
		// The code goes into input field 0 before the tap; the server must end with three mails of
		// M_Type 0, and the new-mail badge shows until the mailbox is opened.
		Harness.Tap("OptionMgr input 0 DGIFTBOX000000004");
		Harness.Tap("OptionMgr Click_Coupon");
		Assert.Contains(Harness.Text(1088), Screen());
		Assert.True(Harness.RunUntil(() => Account.Mails.Count(m => m.M_Type == 0) == 3, 10));
		Assert.Contains("NewMail", Screen());

		Harness.Tap("OneButtonMgr Click_OK");
		Harness.Tap("OptionMgr Click_Close");
		Harness.Tap("StageUIMgr Click_Mail");
		Assert.Contains(Harness.Text(1738), Screen());
		Assert.DoesNotContain("NewMail", Screen());
	}

	[Theory]
	[InlineData("AWELCOME00000001", 1, 1086)]
	[InlineData("ZNOSUCHCOUPON0000", 1, 1086)]
	[InlineData("CEXPIRED000000003", 1, 1087)]
	[InlineData("AWELCOME000000001", 2, 1952)]
	public void BadCouponIsRefusedWithItsMessage(string _Code, int _Times, int _Text)
	{
		Harness.Tap("StageUIMgr Click_Option");
		Harness.Tap("OptionMgr input 0 " + _Code);
		// Each pass redeems the code once and closes the message, so with _Times of 2 the coupon
		// is tapped three times in all; only that case ends with two mails of M_Type 0.
		for (int i = 0; i < _Times; i++)
		{
			Harness.Tap("OptionMgr Click_Coupon");
			Harness.Tap("OneButtonMgr Click_OK");
		}
		Harness.Tap("OptionMgr Click_Coupon");

		Assert.Contains(Harness.Text(_Text), Screen());
		Assert.Equal(_Times > 1 ? 2 : 0, Account.Mails.Count(m => m.M_Type == 0));
	}

	[Fact]
	public void RenameIsKeptByTheServerAndAnEmptyNameIsIgnored()
	{
		Harness.Tap("StageUIMgr Click_Profile");
		// An input tap with no text leaves the field empty, so OK must keep the default name
		// Player1.
		Harness.Tap("ProfileMgr input 0");
		Harness.Tap("ProfileMgr Click_OK");
		Assert.Equal("Player1", Me.GetName());

		Harness.Tap("ProfileMgr input 0 Hero8");
		Harness.Tap("ProfileMgr Click_OK");
		Assert.Contains("Hero8", Screen());
		// The server copy is polled because the new name reaches it after the tap, not within it.
		Assert.True(Harness.RunUntil(() => Account.Name == "Hero8", 10));

		Restart();
		Assert.Equal("Hero8", Me.GetName());
	}

	[Fact]
	public void MailboxTabsClaimOneThenAll()
	{
		Mail(0, 0, 50);
		Mail(5, 0, 100);
		Mail(-1, 0, 0, 2);
		Harness.Tap("StageUIMgr Click_Mail");
		// Two mails are in tab 0 and one in tab 2; the mailbox opens on tab 0, where the counted
		// text appears once per mail shown, so splitting gives three parts and a count of 2.
		Assert.Equal(2, Screen().Split(Harness.Text(8001)).Length - 1);
		Harness.Tap("MailMgr Tab_Mail1");
		Assert.Contains(Harness.Text(8010), Screen());
		Harness.Tap("MailMgr Tab_Mail2");
		Assert.Contains(Harness.Text(489), Screen());

		// Receiving the first mail adds exactly its 50 to resource 0; ReceiveAll then claims the
		// type 5 mail of 100, after which the player is at level 2.
		double diamonds = Me.GetResource(0);
		Harness.Tap("MailMgr Tab_Mail0");
		Harness.Tap("MailMgr 0 Click_Receive");
		Assert.Equal(diamonds + 50, Me.GetResource(0));
		Harness.Tap("OneButtonMgr Click_OK");
		Harness.Tap("MailMgr Click_ReceiveAll");
		Assert.Equal(2, Me.GetLv());
		Assert.Contains(Harness.Text(227), Screen());
		Assert.True(Harness.RunUntil(() => !Account.Mails.Any(m => m.M_Type == 0), 10));
	}

	[Theory]
	[InlineData(0, 2, 500)]
	[InlineData(1, 3, 1)]
	[InlineData(2, 0, 2)]
	[InlineData(3, 2, 600)]
	[InlineData(4, 14, 2)]
	[InlineData(5, 0, 30)]
	public void ClaimedMailPaysItsReward(int _Type, int _ID, int _Value)
	{
		Mail(_Type, _ID, _Value);
		Harness.Tap("StageUIMgr Click_Mail");
		// before[0] sums resources 0, 2 and 3 and before[1] is the artifact count, the baselines
		// the cases compare against.
		double[] before = { Me.GetResource(0) + Me.GetResource(2) + Me.GetResource(3), Me.GetArtifactCnt() };

		Harness.Tap("MailMgr 0 Click_Receive");
		Assert.True(Harness.IsOpen<OneButtonMgr>());
		switch (_Type)
		{
			case 0: Assert.Equal(before[0] + 500, Me.GetResource(2)); break;
			case 1: Assert.Equal(0, Me.GetHeroLv(3)); break;
			case 2: Assert.Equal(before[1] + 2, Me.GetArtifactCnt()); break;
			case 3: Assert.Equal(2, Me.GetBoughtPlaySpeed()); break;
			case 4: Assert.True(Me.GetResource(0) + Me.GetResource(2) + Me.GetResource(3) > before[0]); break;
			case 5: Assert.Equal(1, Me.GetLv()); break;
		}
		// left is taken before the wait, so for type 4 the check follows that same mail object
		// until its M_ItemValue goes from 2 to 1; for other types every M_Type 0 mail must be
		// gone.
		List<GameServer.Mail> left = Account.Mails.FindAll(m => m.M_Type == 0);
		Assert.True(Harness.RunUntil(() => _Type == 4 ? left[0].M_ItemValue == 1 : Account.Mails.All(m => m.M_Type != 0), 10));
	}

	[Fact]
	public void ExpiredMailLeavesTheList()
	{
		Mail(0, 0, 50);
		// The mail's time is set two seconds ahead; the screen is polled for up to 2000 steps
		// until the mail leaves the list, and the server must drop it too.
		Account.Mails.Last().M_Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 2;
		Harness.Tap("StageUIMgr Click_Mail");
		Assert.Contains(Harness.Text(8001), Screen());

		Assert.True(Harness.RunUntil(() => !Screen().Contains(Harness.Text(8001)), 2000));
		Assert.True(Harness.RunUntil(() => !Account.Mails.Any(m => m.M_Type == 0), 10));
	}

	[Fact]
	public void RankingsOrderEveryAccountWithThePlayersOwnRow()
	{
		// The first player is set to stage 30 with one resurrection and score 50, the second to
		// stage 12 with score 70; the first tab must show 31 and 13, one more than each stage,
		// while tab 1 shows 1 and 0 and tab 2 puts Player2, the higher score, first.
		Me.SetStage(30, true);
		Me.AddResurrection();
		Account.C_Score = 50;
		LogOut();
		SystemInfo.deviceUniqueIdentifier = "second-device";
		Harness.Tap("LoginMgr Click_Guest");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage" && Me.GetName() == "Player2", 30));
		Me.SetStage(12, true);
		Account.C_Score = 70;

		RankingMgr ranking = SingleTon<RankingMgr>.Instance;
		Harness.Tap("StageUIMgr Click_Rank");
		Assert.True(Harness.RunUntil(() => ranking._ScoreList.Count == 2, 10));
		Assert.Equal(new[] { 31, 13 }, ranking._ScoreList);
		Assert.Equal(new[] { "Player1", "Player2" }, ranking._NameList);
		// The player's own row shows rank 2 on the first tab and rank 1 on the last.
		Assert.Contains(string.Format(Harness.Text(1530), 2), Screen());
		Harness.Tap("RankingMgr Tab_Ranking1");
		Assert.Equal(new[] { 1, 0 }, ranking._ScoreList);
		Harness.Tap("RankingMgr Tab_Ranking2");
		Assert.Equal(new[] { "Player2", "Player1" }, ranking._NameList);
		Assert.Contains(string.Format(Harness.Text(1530), 1), Screen());
	}

	[Fact]
	public void AttendanceCountsEachNewDayAndMailsItsReward()
	{
		// A new account starts at attendance 0 with one M_Type 1 mail of item 2 and value 1000
		// already waiting, and the first day shows as checked.
		Assert.Equal(0, Me.GetAttendance());
		Assert.Single(Account.Mails, m => m.M_Type == 1 && m.M_ItemIDX == 2 && m.M_ItemValue == 1000);
		Harness.Tap("StageUIMgr Click_Attendance");
		Assert.Contains(string.Format(Harness.Text(805), 1), Screen());
		Assert.Contains("<Check>", Screen());

		// The first restart moves the stored attendance day back by one, so that boot counts as a
		// new day; the second, with no change, must not count again, leaving attendance 1 and two
		// attendance mails.
		Restart(() => Account.AttendanceDay--);
		Restart();
		Assert.Equal(1, Me.GetAttendance());
		Assert.Equal(2, Account.Mails.Count(m => m.M_Type == 1));
		Harness.Tap("StageUIMgr Click_Attendance");
		Assert.Contains(string.Format(Harness.Text(805), 2), Screen());
		Assert.Contains("<Past>", Screen());
	}

	[Fact]
	public void ReachedEventTaskIsClaimedAndKept()
	{
		// Raising event type 2 by one reaches task 0, whose reward adds 20 to resource 0; after
		// restart both the claim flag and the value must come back.
		Me.AddEventValue(2, 1);
		Harness.Tap("StageUIMgr Click_Event");
		Assert.Contains("NewEvent", Screen());
		double diamonds = Me.GetResource(0);

		Harness.Tap("EventMgr 0 Click_Reward");
		Assert.Equal(diamonds + 20, Me.GetResource(0));
		Assert.Contains(Harness.Text(1642), Screen());
		Assert.Contains(Harness.Text(1526), Screen());

		Restart();
		Assert.True(Me.GetEventCheck(1));
		Assert.Equal(1, Me.GetEventValueFromType(2));
	}

	[Fact]
	public void EventRewardsWaitUntilReached()
	{
		Harness.Tap("StageUIMgr Click_Event");
		// TryTap returns a message instead of tapping when a button can't be tapped, so a non-null
		// result means the button was refused.
		Assert.NotNull(Harness.TryTap("EventMgr 1 Click_Reward"));
		Assert.NotNull(Harness.TryTap("EventMgr Click_FinalReward"));
		Assert.False(Harness.IsOpen<OneButtonMgr>());
		Assert.False(Me.GetEventCheck(2) || Me.GetEventCheck(0));

		// Raising event type 3 by 10 reaches the final reward; the screen is closed and reopened
		// before the tap, which must pay 300.
		Me.AddEventValue(3, 10);
		double diamonds = Me.GetResource(0);
		Harness.Tap("EventMgr Click_Close");
		Harness.Tap("StageUIMgr Click_Event");
		Harness.Tap("EventMgr Click_FinalReward");
		Assert.True(Me.GetEventCheck(0));
		Assert.Equal(diamonds + 300, Me.GetResource(0));
	}

	[Fact]
	public void NoEventDaysTurnTheEventButtonOff()
	{
		// Screen() adds ": off" inside the brackets of a button that is off, so the first check
		// finds it on.
		Assert.Contains("[_EventButton]", Screen());
		Restart(() => Harness.Server.EventDays = 0);
		Assert.Contains("[_EventButton: off]", Screen());
	}

	[Fact]
	public void ReachedAchievementIsClaimedAndClearsTheBadge()
	{
		Me.AddAchievementValue(3, 5);
		// The badge is polled because it shows up on a later step; claiming reward 0 pays 10,
		// raises the goal from 5 to 10 and clears the badge, and after restart the checker and
		// value must come back.
		Assert.True(Harness.RunUntil(() => Screen().Contains("NewAchieve"), 1));
		Harness.Tap("StageUIMgr Click_Achieve");
		Assert.Contains("5 / 5", Screen());
		double diamonds = Me.GetResource(0);

		Harness.Tap("AchieveMgr 0 Click_Reward");
		Assert.Equal(diamonds + 10, Me.GetResource(0));
		Assert.Contains("5 / 10", Screen());
		Assert.DoesNotContain("NewAchieve", Screen());

		Restart();
		Assert.Equal(1, Me.GetAchievementChecker(0, 0));
		Assert.Equal(5, Me.GetAchievementValue(0, 3));
	}
}

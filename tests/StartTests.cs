/*
 * Follows a player from boot through title, terms, login and prologue to the stage, and checks how
 * the client reacts to the back key and to server refusals, errors, bad replies, silence and
 * absence. The constructor only resets, so each test chooses how far to boot: NewPlayerToStage
 * covers the full first start, while Boot plus taps lets a test stop at a chosen screen. Changes
 * to the harness server (stopping it, a version, maintenance, clock offset, block list, key or
 * silence) are made before the client sends its next request. A test passes when the game lands on
 * the right scene or popup, or when a quit is requested.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The start: boot scene, title, terms, login, prologue, stage; the back key; the server's checks.
/// </summary>
[Collection("Game")]
public class StartTests
{
	public StartTests()
	{
		Harness.Reset();
	}

	[Fact]
	public void NewPlayerReachesTheStageWithTheServersAccount()
	{
		Harness.NewPlayerToStage();

		Assert.Equal("UUID", SingleTon<PrefsMgr>.Instance.GetLoginType());
		Assert.Equal("test-device", SingleTon<PrefsMgr>.Instance.GetLoginID());
		GameServer.Account account = Harness.Server.Find("UUID", "test-device");
		// The client's player index must match the index the server gave this device's account.
		Assert.Equal(account.IDX, SingleTon<PlayerMgr>.Instance.GetIDX());
		string screen = Player.Commands.Screen();
		Assert.Contains("[Stage]", screen);
		Assert.Contains(SingleTon<PlayerMgr>.Instance.GetName(), screen);
		Assert.Contains("LV / 1", screen);
		// This class has no Dispose, so this test checks the engine errors itself.
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ReturningPlayerGoesFromTitleToStage()
	{
		Harness.NewPlayerToStage();
		int idx = SingleTon<PlayerMgr>.Instance.GetIDX();

		// The restarted server keeps the account, so the terms screen is skipped and the same
		// index comes back.
		Harness.RestartServer();
		Harness.Boot();
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage"));
		Assert.False(Harness.IsOpen<TermMgr>());
		Assert.Equal(idx, SingleTon<PlayerMgr>.Instance.GetIDX());
	}

	[Fact]
	public void PrologueWatchedToItsEndGoesToStage()
	{
		Harness.Boot();
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<TermMgr>()));
		Harness.Tap("TermMgr Click_Term0");
		Harness.Tap("TermMgr Click_Term1");
		Harness.Tap("LoginMgr Click_Guest");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Prologue"));

		// The prologue runs long; text 105 must show within 200, and then the stage must follow.
		Assert.True(Harness.RunUntil(() => Player.Commands.Screen().Contains(Harness.Text(105)), 200));
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage", 200));
		Assert.True(SingleTon<PrefsMgr>.Instance.GetPrologueShowed());
	}

	[Fact]
	public void OneTickedBoxStartsNoLogin()
	{
		Harness.Boot();
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<TermMgr>()));
		Harness.Tap("TermMgr Click_Term0");
		// The second tap unticks Term0, so only Term1 is ticked and no login starts.
		Harness.Tap("TermMgr Click_Term0");
		Harness.Tap("TermMgr Click_Term1");

		Assert.True(Harness.IsOpen<TermMgr>());
		Assert.False(Harness.IsOpen<LoginMgr>());
		Assert.Equal(0, SingleTon<PrefsMgr>.Instance.GetTerm());
	}

	[Fact]
	public void BackClosesTheTopPopupThenAsksToQuit()
	{
		Harness.Boot();
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<TermMgr>()));
		Harness.Tap("TermMgr Click_Term0");
		Harness.Tap("TermMgr Click_Term1");
		Harness.Tap("LoginMgr Click_Guest");
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Prologue"));

		// Nothing is open over the prologue, so the first Back asks to quit, the second closes the
		// question without quitting, and the third asks again for OK.
		Harness.Back();
		Assert.True(Harness.IsOpen<TwoButtonMgr>());
		Assert.Contains(Harness.Text(4), Player.Commands.Screen());
		Harness.Back();
		Assert.False(Harness.IsOpen<TwoButtonMgr>());
		Assert.False(Application.QuitRequested);

		Harness.Back();
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.True(Application.QuitRequested);
	}

	[Fact]
	public void BackOnTheStageAsksToQuitOnceNothingIsOpen()
	{
		Harness.NewPlayerToStage();
		Harness.Tap("BottomUIMgr Click_Equip");
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<EquipMgr>(), 5));

		// The first Back closes the equipment popup and asks nothing; only the second asks to
		// quit.
		Harness.Back();
		Assert.False(Harness.IsOpen<EquipMgr>() || Harness.IsOpen<TwoButtonMgr>());
		Harness.Back();
		Assert.True(Harness.IsOpen<TwoButtonMgr>());
		Assert.Contains(Harness.Text(4), Player.Commands.Screen());
	}

	[Fact]
	public void UnreachableFirstStartLogsNoException()
	{
		// With the server down from the first boot, the title stays and any failure is logged
		// without an exception.
		Harness.Server.Stop();
		Harness.Boot();
		Engine.Run(10);

		Assert.Equal("Title", Harness.Scene);
		Assert.DoesNotContain(Engine.Errors, _Error => _Error.Contains("Exception"));
	}

	[Fact]
	public void ConsoleTapsNeitherAnOffButtonNorAClosedPopup()
	{
		// The first tutorial's overlay covers the scene.
		Harness.NewPlayerToStage("Fairy");
		// TryTap refuses a tap under the tutorial's overlay and returns the reason.
		Assert.Equal("StageUIMgr is under the tutorial's overlay.", Harness.TryTap("StageUIMgr Click_Option"));
		Assert.False(Harness.IsOpen<OptionMgr>());

		Harness.Reset();
		Harness.NewPlayerToStage();
		// The stage prints its bottom bar; the colosseum's button is hidden until a rebirth.
		foreach (int caption in new[] { 9, 11, 12, 883 })
			Assert.Contains(Harness.Text(caption), Player.Commands.Screen());
		Assert.Equal("BottomUIMgr's button for Click_Colosseum is off.", Harness.TryTap("BottomUIMgr Click_Colosseum"));
		Assert.False(Harness.IsOpen<ColosseumInfoMgr>());

		// After a rebirth the colosseum button is on.
		Harness.Reborn();
		Harness.Tap("BottomUIMgr Click_Colosseum");
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<ColosseumInfoMgr>(), 5));

		// With no colosseum party the entry is off.
		Assert.Equal("ColosseumInfoMgr's button for Click_Enter is off.", Harness.TryTap("ColosseumInfoMgr Click_Enter"));
		Assert.False(Harness.IsOpen<OpponentListMgr>());

		Harness.Tap("BottomUIMgr Click_Close");
		// Once the popup is closed, TryTap finds nothing by that name to tap.
		Assert.Equal("Nothing called ColosseumInfoMgr is on the screen.", Harness.TryTap("ColosseumInfoMgr Click_Party"));
		Assert.False(Harness.IsOpen<PartyMgr>());
	}

	[Theory]
	[InlineData("Version", 0)]
	[InlineData("Maintenance", 1)]
	[InlineData("Time", 779)]
	public void ServerCheckOnTitleShowsItsMessageThenQuits(string _Check, int _Text)
	{
		switch (_Check)
		{
			case "Version": Harness.Server.Version = 5; break;
			case "Maintenance": Harness.Server.Maintenance = true; break;
			// A clock offset of 100 on the server must trip the time check.
			case "Time": Harness.Server.ClockOffset = 100; break;
		}
		Harness.Boot();

		Assert.True(Harness.RunUntil(() => Harness.IsOpen<OneButtonMgr>(), 30));
		Assert.Contains(Harness.Text(_Text), Player.Commands.Screen());
		Harness.Tap("OneButtonMgr Click_OK");
		Assert.True(Application.QuitRequested);
	}

	[Fact]
	public void BlockedAccountIsToldAtLoginThenQuits()
	{
		Harness.NewPlayerToStage();
		// The block applies to the account's index on the next login.
		Harness.Server.Blocked.Add(SingleTon<PlayerMgr>.Instance.GetIDX());

		Harness.Boot();
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<OneButtonMgr>(), 30));
		Assert.Contains(Harness.Text(1652), Player.Commands.Screen());
		Assert.NotEqual("Stage", Harness.Scene);
	}

	[Fact]
	public void ServerErrorOutsideTitleRestartsToTitle()
	{
		Harness.NewPlayerToStage();
		Harness.Server.Maintenance = true;

		// Any request outside the title meets the maintenance error, returning the game to the
		// title and then showing the popup.
		SingleTon<NetworkMgr>.Instance.Time();
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Title", 30));
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<OneButtonMgr>(), 30));
	}

	[Fact]
	public void UnreadableReplyRestartsToTitle()
	{
		Harness.NewPlayerToStage();
		Harness.Server.Stop();
		// A server with a different key sends replies the client can't read.
		Harness.Server = new GameServer.GameServer(Player.SceneTable.ServerPort, "another key");
		Harness.Server.Start();

		SingleTon<NetworkMgr>.Instance.Time();
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Title", 30));
	}

	[Fact]
	public void SilentServerTimesOutIntoARestart()
	{
		Harness.NewPlayerToStage();
		Harness.Server.Silent = true;
		// A tiny wait lets the silent request time out quickly.
		Engine.NetworkWait = 0.001f;

		SingleTon<NetworkMgr>.Instance.Time();
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Title", 40));
	}

	[Fact]
	public void UnreachableServerRestartsTheTitle()
	{
		Harness.Server.Stop();
		Harness.Boot();
		int titles = 0;
		// Counts each load of the title scene; three or more show the title restarting again and
		// again, with login never opened.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (_Scene, _Mode) => titles += _Scene.name == "Title" ? 1 : 0;

		Assert.True(Harness.RunUntil(() => titles >= 3, 30));
		Assert.False(Harness.IsOpen<LoginMgr>());
	}
}

/*
 * Drives the store, gacha and secret store through taps on a booted game, then checks both
 * PlayerMgr and the rows the test server keeps for the same account. Every test starts from a
 * reset and a new player in the stage scene. Helpers open a menu and tab, confirm a purchase, or
 * seed the server's gacha table before a draw. Restart boots the server and the client again, so a
 * test can prove that a purchase was loaded back from the server. It can first move a table's time
 * back by whole days to reach a daily reset.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The store, gacha, the secret store, payments and ads, from a new player's start.
/// </summary>
[Collection("Game")]
public class StoreTests
{
	PlayerMgr P
	{
		get { return SingleTon<PlayerMgr>.Instance; }
	}

	GameServer.Account Account
	{
		// Looked up on every access, so after Restart it reads the account from the restarted
		// server rather than a held reference.
		get { return Harness.Server.Find("UUID", "test-device"); }
	}

	public StoreTests()
	{
		// Reset runs before NewPlayerToStage so that nothing from an earlier test in the serial
		// "Game" collection carries over.
		Harness.Reset();
		Harness.NewPlayerToStage();
	}

	static string Screen()
	{
		return Player.Commands.Screen();
	}

	/// <summary>
	/// A new start of server and program; _DaysAgo moves what the server wrote to a table back.
	/// </summary>
	void Restart(string _Table = null, int _DaysAgo = 0)
	{
		// The row is edited while the client is down, so Boot loads the shifted time. Only the
		// first row moves, by _DaysAgo times 86400 seconds: 3 days takes 259200 off its Time.
		Harness.RestartServer();
		if (_Table != null)
			Account.Tables[_Table][0]["Time"] -= _DaysAgo * 86400;
		Harness.Boot();
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage"));
	}

	void ServerHas(string _Table, string _Key, double _ID, string _Field, double _Value)
	{
		// Polls for up to 5 because the row may not exist yet when the poll starts; the null check
		// guards the field read.
		Assert.True(Harness.RunUntil(() => Account.Row(_Table, _Key, _ID) != null && Account.Row(_Table, _Key, _ID)[_Field] == _Value, 5));
	}

	static double StageGold(double _Times)
	{
		// Gold amounts are counted in multiples of stage 0's table value, so the checks hold
		// whatever that value is; StageGold(200) is 200 times it.
		return _Times * SingleTon<TableMgr>.Instance.GetStageGold(0);
	}

	void Give(int _Resource, double _Value)
	{
		P.AddResource(_Resource, _Value, true);
	}

	void OpenStore(int _Menu, int _Tab)
	{
		// The taps must come in this order: the stage's store button, then a menu, then a tab
		// inside it.
		Harness.Tap("StageUIMgr Click_Store");
		Harness.Tap("StoreMgr Click_StoreMenu" + _Menu);
		Harness.Tap("StoreMgr Click_Tab" + _Tab);
	}

	void Buy(string _Row)
	{
		// Only for rows that confirm in a TwoButtonMgr; rows that pay at once, such as the ad
		// gift, are tapped directly.
		Harness.Tap(_Row + " Click_Buy");
		Harness.Tap("TwoButtonMgr Click_OK");
	}

	[Fact]
	public void StoreMenusAndTabsShowTheirRows()
	{
		Harness.Tap("StageUIMgr Click_Store");
		Assert.Contains(Harness.Text(2113), Screen());
		Harness.Tap("StoreMgr Click_StoreMenu0");
		Assert.Contains(Harness.Text(3200), Screen());
		Assert.Contains("Limit 0/1", Screen());
		Harness.Tap("StoreMgr Click_Tab3");
		Assert.Contains(Harness.Text(3206), Screen());
		Assert.Contains(Harness.Text(558), Screen());
		Harness.Tap("StoreMgr Click_Back");
		Harness.Tap("StoreMgr Click_StoreMenu2");
		Assert.Contains(Harness.Text(3321), Screen());
		Harness.Tap("StoreMgr Click_Close");
		Assert.False(Harness.IsOpen<StoreMgr>());

		Harness.Tap("StageUIMgr Click_Double");
		Assert.Contains(Harness.Text(3209), Screen());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CurrencyPackagePaysGrantsItsEntriesAndCountsItsLimit()
	{
		// Resource 9 starts at zero, so seeing 50 left out of the 100 given means the package cost
		// 50.
		Give(9, 100);
		double gold = P.GetResource(2);
		OpenStore(0, 5);
		Buy("StoreMgr 0");

		Assert.Equal(50, P.GetResource(9));
		// An at-least check, so gold earned from play during the test does not break it.
		Assert.True(P.GetResource(2) >= gold + StageGold(200));
		Assert.Equal(1, P.GetArtifactCnt());
		Assert.Contains("Today 1/3", Screen());
		// The daily count is kept in the server's ResetItem row 1, and the package also leaves a
		// mail of item type 4 on the account.
		ServerHas("ResetItem", "RI_IDX", 1, "RI_Value", 1);
		Assert.True(Harness.RunUntil(() => Account.Mails.Exists(m => m.M_ItemType == 4), 5));

		// After a plain restart, the values below can only come from what the server stored.
		Restart();
		Assert.Equal(50, P.GetResource(9));
		Assert.Equal(1, P.GetResetItem(1));
		Assert.Equal(1, P.GetArtifactCnt());
	}

	[Fact]
	public void ShortCurrencyBuysNothing()
	{
		// No currency is given, so the purchase fails: no result dialog opens and gold stays under
		// 100 stage golds.
		OpenStore(0, 1);
		Buy("StoreMgr 0");

		Assert.False(Harness.IsOpen<OneButtonMgr>());
		Assert.True(P.GetResource(2) < StageGold(100));
	}

	[Fact]
	public void PurchaseLimitSoldOutUntilTheNextDay()
	{
		Give(9, 200);
		OpenStore(0, 5);
		// Three buys at 50 each bring 200 down to 50 and reach the limit of 3.
		for (int i = 0; i < 3; i++)
			Buy("StoreMgr 0");
		Assert.Contains(Harness.Text(1935), Screen());
		Harness.Tap("StoreMgr 0 Click_Buy");
		Assert.False(Harness.IsOpen<TwoButtonMgr>());
		Assert.Equal(50, P.GetResource(9));

		ServerHas("ResetItem", "RI_IDX", 1, "RI_Value", 3);
		// Moving the ResetItem time back one day makes the boot count it as a past day, so the
		// count starts over at 0.
		Restart("ResetItem", 1);
		Assert.Equal(0, P.GetResetItem(1));
	}

	[Fact]
	public void SpeedPackageSpeedsTheGameUp()
	{
		Give(0, 200);
		OpenStore(0, 4);
		Buy("StoreMgr 0");

		Assert.Equal(2, P.GetBoughtPlaySpeed());
		Assert.Equal(2, Time.timeScale);
		Assert.Contains("x2 / ", Screen());
		Assert.True(Harness.RunUntil(() => Account.PlaySpeed == 2, 5));
	}

	[Fact]
	public void AdGiftPaysAfterTheAdAndCoolsDown()
	{
		OpenStore(0, 0);
		// The ad gift pays once the ad ends and needs no confirmation; a second tap during its
		// cooldown pays nothing more.
		Harness.Tap("StoreMgr 1 Click_Buy");

		Assert.True(P.GetResource(2) >= StageGold(50));
		Assert.Equal(1, P.GetAchievementValue(2, 2));
		Assert.Equal(1, P.GetEventValueFromType(2));
		Assert.False(Harness.IsOpen<WaitingMgr>());
		// Only a prefix of the cooldown is matched, so the seconds that passed since the ad still
		// match.
		Assert.Contains("Ready in 29:5", Screen());
		Harness.Tap("StoreMgr 1 Click_Buy");
		Assert.True(P.GetResource(2) < StageGold(100));
		ServerHas("ChargedItem", "CI_IDX", 7, "CI_Cnt", 0);
	}

	[Fact]
	public void DailyPackageIsRefusedWhileItsDaysLast()
	{
		Give(0, 1000);
		OpenStore(1, 0);
		Buy("StoreMgr 1");
		// Of the 1000 given, 500 are left, so the daily package costs 500; it pays gold at once.
		Assert.Equal(500, P.GetResource(0));
		Assert.True(P.GetResource(2) > 0);
		Assert.Contains(Harness.Text(1935), Screen());
		Harness.Tap("StoreMgr 1 Click_Buy");
		Assert.False(Harness.IsOpen<TwoButtonMgr>());

		// The server holds 7 days still to pay. Moving its time back 3 days and restarting leaves
		// 4, that is 7 minus 3.
		ServerHas("StoreDaily", "PackageID", 12, "SD_Cnt", 7);
		Restart("StoreDaily", 3);
		Assert.Equal(4, P.GetStoreDailyCnt(12));
		Assert.True(P.GetResource(2) > 0);
	}

	[Fact]
	public void AchievementPackageOpensItsGoalsAndPaysEachOnce()
	{
		Give(0, 1000);
		OpenStore(2, 0);
		Buy("StoreMgr 1");
		Assert.Equal(0, P.GetResource(0));
		Assert.Contains(Harness.Text(2119), Screen());

		// Once the package is bought, its row opens the goal list instead of buying again.
		Harness.Tap("StoreMgr 1 Click_Buy");
		Assert.True(Harness.IsOpen<AchievePackageMgr>());
		Assert.Contains("Level up heroes 10 times.", Screen());
		// Reward taps pay nothing until the goal is met: at 0 and at 9 of 10 level-ups, resource 0
		// stays at 0.
		Harness.Tap("AchievePackageMgr 0 Click_Reward");
		Assert.Equal(0, P.GetResource(0));

		P.AddAchievementValue(0, 9);
		Harness.Tap("AchievePackageMgr 0 Click_Reward");
		Harness.Tap("AchievePackageMgr 0 Click_Reward");
		Assert.Equal(0, P.GetResource(0));

		// The tenth level-up meets the goal. The first tap pays 50 and the second pays nothing
		// more.
		P.AddAchievementValue(0, 1);
		Harness.Tap("AchievePackageMgr 0 Click_Reward");
		Harness.Tap("AchievePackageMgr 0 Click_Reward");
		Assert.Equal(50, P.GetResource(0));
		Assert.True(P.GetLv() >= 1);
		Assert.Contains(Harness.Text(235), Screen());
		ServerHas("AchievementPackage", "AP_IDX", 3, "AP_Cnt", 1);

		Restart();
		Assert.Equal(1, P.GetResetItem(11));
		Assert.Equal(1, P.GetAchievement_Package(3));
	}

	GachaEffectMgr Gacha
	{
		get { return SingleTon<GachaEffectMgr>.Instance; }
	}

	/// <summary>
	/// The server's gacha table holds one row, so every draw gives it.
	/// </summary>
	void Summon(int _Row, int _Type, int _ID, int _Cnt)
	{
		// Replaces the whole table before the store opens. _Type, _ID and _Cnt follow the column
		// order of the tool test's csv.
		Harness.Server.Gacha = new List<int[]> { new int[] { _Type, _ID, _Cnt } };
		OpenStore(0, 3);
		Buy("StoreMgr " + _Row);
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<GachaEffectMgr>(), 10));
	}

	[Fact]
	public void FreeSummonRevealsANewHeroTheServerKeepsThenCoolsDown()
	{
		// Row 1 is the free draw. Type 1 with ID 4 gives hero 4, which a new player does not own,
		// so Text(118) stays absent.
		Summon(1, 1, 4, 1);
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<SummonEffectMgr>(), 10));
		Harness.Tap("SummonEffectMgr Click_BG");
		Assert.DoesNotContain(Harness.Text(118), Screen());
		Harness.Tap("SummonEffectMgr Click_BG");
		// The OK button appears only when the reveal ends, so the test polls for it.
		Assert.True(Harness.RunUntil(() => Gacha._OKButton.gameObject.activeSelf, 10));
		Harness.Tap("GachaEffectMgr Click_OK");
		Assert.False(Harness.IsOpen<GachaEffectMgr>());
		Assert.Equal(0, P.GetHeroLv(4));
		Assert.Contains("Free in 3:59", Screen());
		Assert.Contains("<Item0>", Screen());

		Restart();
		Assert.Equal(0, P.GetHeroLv(4));
		Assert.Equal(SingleTon<TableMgr>.Instance.GetAwaken(4), P.GetHeroAwaken(4));
		Assert.Equal(0, P.GetChargedItem(6));
	}

	[Fact]
	public void ElevenDrawsAreAllShownBySkip()
	{
		// The 3000 given pay for row 2's eleven draws. Each draw gives 500 of resource 2, so at
		// least 5500 in all.
		Give(0, 3000);
		double gold = P.GetResource(2);
		Summon(2, 0, 2, 500);
		// Skip ends the reveal at once, making the OK button and every item slot active.
		Harness.Tap("GachaEffectMgr Click_Skip");
		Assert.True(Gacha._OKButton.gameObject.activeSelf);
		Assert.All(Gacha._Items, item => Assert.True(item.gameObject.activeSelf));
		Assert.True(P.GetResource(2) >= gold + 11 * 500);
		Assert.Equal(0, P.GetResource(0));
	}

	[Fact]
	public void HeroAlreadyOwnedIsRevealedAsADuplicate()
	{
		Give(0, 300);
		// Hero 0 is already owned, so the reveal shows Text(118) and flags slot 0 as an overlap.
		Summon(0, 1, 0, 1);
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<SummonEffectMgr>(), 10));
		Harness.Tap("SummonEffectMgr Click_BG");
		Assert.Contains(Harness.Text(118), Screen());
		Assert.True(Gacha._Overlap[0]);
	}

	void OpenSecretStore(int _S_Num, int _Limit, int _Cnt)
	{
		P.SetSecret_Store(0, 0, _S_Num, _Limit, _Cnt);
		Harness.Tap("StageUIMgr Click_SecretStore");
	}

	[Fact]
	public void SecretStoreSellsForCrystalsThenIgnoresTheSoldOutSlot()
	{
		Give(7, 300);
		// Product 3 with a count of 1: its price takes resource 7 from 300 to 0 and grants one
		// artifact.
		OpenSecretStore(3, 1, 1);
		Buy("SecretStoreMgr 0");
		Assert.Equal(0, P.GetResource(7));
		Assert.Equal(1, P.GetArtifactCnt());
		Assert.Contains(Harness.Text(1777), Screen());
		Harness.Tap("OneButtonMgr Click_OK");

		// With the count spent, the slot opens no confirmation. Both the server and a restart show
		// S_Cnt 0.
		Harness.Tap("SecretStoreMgr 0 Click_Buy");
		Assert.False(Harness.IsOpen<TwoButtonMgr>());
		ServerHas("Secret_Store", "Num", 0, "S_Cnt", 0);
		Restart();
		Assert.Equal(0, P.GetSecret_StoreSCnt(0, 0));
	}

	[Fact]
	public void SecretStoreShortCurrencyShowsTheMessageAndAdProductsPayAfterTheAd()
	{
		OpenSecretStore(4, 1, 2);
		Buy("SecretStoreMgr 0");
		Assert.Contains(Harness.Text(571), Screen());
		Harness.Tap("OneButtonMgr Click_OK");

		// Product 2 pays after an ad: resource 3 becomes 5, both locally and in the server's
		// Resource row.
		P.SetSecret_Store(0, 0, 2, 1, 1);
		Buy("SecretStoreMgr 0");
		Assert.Equal(5, P.GetResource(3));
		Assert.Equal(1, P.GetAchievementValue(0, 2));
		ServerHas("Resource", "R_IDX", 3, "R_Cnt", 5);
	}

	[Fact]
	public void SecretStoreRefreshesFreeThenForDiamondsThenOffersTheStore()
	{
		OpenSecretStore(0, 0, 1);
		Harness.Tap("SecretStoreMgr Click_Change");
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.Equal(0, P.GetChargedItem((int)ShopType.Store));
		Assert.True(Harness.RunUntil(() => Account.Tables["ChargedItem"].Count > 0, 5));

		Harness.Tap("SecretStoreMgr Click_Change");
		// With no resource 0 left, the second refresh asks through Text(21), and OK opens the
		// store.
		Assert.Contains(Harness.Text(21), Screen());
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.True(Harness.IsOpen<StoreMgr>());

		// With 150 given, a refresh leaves 50, so after the free one each refresh costs 100.
		Give(0, 150);
		Harness.Tap("SecretStoreMgr Click_Change");
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.Equal(50, P.GetResource(0));
	}

	[Fact]
	public void RealMoneyRowGrantsNothingUnpaidOrWithAnUnverifiedReceipt()
	{
		OpenStore(0, 0);
		Harness.Tap("StoreMgr 0 Click_Buy");
		Assert.False(Harness.IsOpen<WaitingMgr>());
		try
		{
			// The finally block returns the static flag to false even if the tap throws, so later
			// tests in the collection never see it set.
			StandInStore.AnswerPaid = true;
			Harness.Tap("StoreMgr 0 Click_Buy");
		}
		finally
		{
			StandInStore.AnswerPaid = false;
		}
		// Even when answered as paid, nothing is granted: the reset item, resource 1 and the limit
		// all stay at zero.
		Assert.False(Harness.IsOpen<WaitingMgr>());
		Assert.Equal(0, P.GetResetItem(0));
		Assert.Equal(0, P.GetResource(1));
		Assert.Contains("Limit 0/1", Screen());
	}

	[Fact]
	public void FacebookPayIsAnsweredCancelled()
	{
		Engine.Reset();
		Engine.LoadScene("Pay");
		Engine.Run(1);
		// Sends a zero-coin payment from the Pay scene's input; the screen then shows a
		// cancellation.
		Harness.Tap("Pay input 0 coins");
		Harness.Tap("Pay Press Call Pay");
		Assert.Contains("Cancelled Response", Screen());
	}

	[Fact]
	public void GachaTableToolUploadsTheCsvTheServerDrawsFrom()
	{
		Engine.Reset();
		Engine.LoadScene("ServerTableTool");
		Engine.Run(1);
		Harness.Tap("ServerTableTool input 1 no-such-table");
		Harness.Tap("ServerTableTool Click_Upload");
		Assert.Contains(Engine.Errors, e => e.EndsWith("no-such-table.csv is not exist."));

		// Header plus two rows. The header and the No column are dropped, so the server's first
		// row is {1,4,1}.
		File.WriteAllText("gacha-test.csv", "No,Type,ID,Count\n0,1,4,1\n1,0,2,500\n");
		Harness.Tap("ServerTableTool input 0 Normal");
		Harness.Tap("ServerTableTool input 1 gacha-test");
		Harness.Tap("ServerTableTool Click_Upload");
		// The file is deleted right after the tap, so the test passes only if the tool read it
		// during that tap.
		File.Delete("gacha-test.csv");
		Assert.True(Harness.RunUntil(() => Harness.Server.Gacha.Count == 2, 5));
		Assert.Equal(new[] { 1, 4, 1 }, Harness.Server.Gacha[0]);
	}
}

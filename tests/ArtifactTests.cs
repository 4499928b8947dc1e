/*
 * Drives the artifact screens end to end through Harness taps on a new player already in the
 * stage, checking labels, PlayerMgr state, the server's Artifact table and, after Restart, the
 * values loaded back. Give is the setup path: it adds artifacts straight through PlayerMgr and
 * returns their A_IDX values, which the tests then read back through PlayerMgr getters. OpenTab,
 * OpenItem and Pick turn screen actions into tap strings, so the numbers passed to Pick are row
 * positions on the open tab, not A_IDX values. Restart restarts the server and boots again, so
 * anything asserted after it must have reached the server first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Artifacts: enchant, awaken, compose, the equipment panel, the inventory and selling.
/// </summary>
[Collection("Game")]
public class ArtifactTests
{
	PlayerMgr Player
	{
		get { return SingleTon<PlayerMgr>.Instance; }
	}

	ArtifactMgr Artifact
	{
		get { return SingleTon<ArtifactMgr>.Instance; }
	}

	/// <summary>
	/// Each test starts from Harness.Reset and a new player in the Stage scene, so no artifacts or
	/// resources carry over from another test.
	/// </summary>
	public ArtifactTests()
	{
		Harness.Reset();
		Harness.NewPlayerToStage();
	}

	/// <summary>
	/// _Cnt new artifacts of _Type, enchanted to their cap when _Max; their A_IDX.
	/// </summary>
	List<int> Give(int _Type, int _Cnt, bool _Max, int _Awaken = 0)
	{
		// The count before adding marks where the new artifacts begin; the loop reads every index
		// from there to the new count, which takes for granted that AddArtifact puts them at the
		// end of the list.
		int first = Player.GetArtifactCnt();
		Player.AddArtifact(_Type, _Cnt, _Awaken);
		List<int> list = new List<int>();
		for (int i = first; i < Player.GetArtifactCnt(); i++)
		{
			int idx = Player.GetArtifactIDX(i);
			if (_Max)
				Player.AddArtifactEnchant(idx, Player.GetArtifactMaxEnchant(idx));
			list.Add(idx);
		}
		return list;
	}

	/// <summary>
	/// The server's Artifact rows for this test's device, one dictionary of double values per
	/// artifact, read below for A_Enchant, A_Type and A_Equip.
	/// </summary>
	List<Dictionary<string, double>> ServerArtifacts
	{
		get { return Harness.Server.Find("UUID", "test-device").Tables["Artifact"]; }
	}

	/// <summary>
	/// Restarts the server and boots the client into Stage again, so state checked afterwards is
	/// what was loaded back, not what stayed in memory.
	/// </summary>
	void Restart()
	{
		Harness.RestartServer();
		Harness.Boot();
		Assert.True(Harness.RunUntil(() => Harness.Scene == "Stage"));
		// One more second lets the new Stage scene run its first frames before the test taps or
		// reads.
		Engine.Run(1);
	}

	void OpenTab(string _Tab)
	{
		Harness.Tap("StageUIMgr Click_Artifact");
		Harness.Tap("ArtifactMgr " + _Tab);
	}

	void OpenItem(int _ItemIDX)
	{
		Harness.Tap("StageUIMgr Click_Inventory");
		Harness.Tap("InventoryMgr Tab_Item");
		// The tap names the item's position in InventoryMgr._ItemIDX; Array.IndexOf gives -1 when
		// the item is not listed, and the tap string then names row -1.
		Harness.Tap("InventoryMgr " + System.Array.IndexOf(SingleTon<InventoryMgr>.Instance._ItemIDX, _ItemIDX) + " OnClick");
	}

	/// <summary>
	/// Taps each row in the given order; order matters on the awaken and compose tabs, where each
	/// pick is checked against those already chosen.
	/// </summary>
	void Pick(params int[] _Rows)
	{
		foreach (int row in _Rows)
			Harness.Tap("ArtifactMgr " + row + " OnClick");
	}

	[Fact]
	public void EnchantByOneAndToMaxPaysDiamondsAndIsKept()
	{
		int idx = Give(3, 1, false)[0];
		Player.SetResource(0, 1000);
		OpenTab("Tab_Enchant");
		Pick(0);
		// At enchant 0 one step costs 10 and the whole series to the cap of 20 costs 580: a step
		// from level n costs 10 + 2n, so 20 × 10 + 2 × (0 + 1 + ... + 19) = 200 + 380.
		Assert.Equal("10", Artifact._LabelEnchant[5].text);
		Assert.Equal("580", Artifact._LabelEnchant[7].text);
		Assert.Equal("UI_Diamond", Artifact._SpriteEnchant[7].spriteName);

		Harness.Tap("ArtifactMgr Click_Enchant");
		Assert.Equal(1, Player.GetArtifactEnchant(idx));
		// One step from 0 costs 10, leaving 990, and the next step, from 1, now shows 12.
		Assert.Equal(990, Player.GetResource(0));
		Assert.Equal("12", Artifact._LabelEnchant[5].text);

		Harness.Tap("ArtifactMgr Click_EnchantMax");
		Assert.Equal(20, Player.GetArtifactEnchant(idx));
		// From enchant 1 the rest of the series is 580 - 10 = 570, so 990 - 570 = 420 remain, the
		// same as 1000 - 580.
		Assert.Equal(1000 - 580, Player.GetResource(0));
		// Waits up to ten for the save to reach the server before Restart, because the restart
		// loads back only what the server holds.
		Assert.True(Harness.RunUntil(() => ServerArtifacts.Any(a => a["A_Enchant"] == 20), 10));

		Restart();
		Assert.Equal(20, Player.GetArtifactEnchant(idx));
		Assert.Equal(420, Player.GetResource(0));
	}

	[Fact]
	public void EnchantButtonsAreOffWhenTheCurrencyIsShort()
	{
		int idx = Give(3, 1, false)[0];
		Player.AddArtifactEnchant(idx, 3);
		Player.SetResource(0, 100);
		OpenTab("Tab_Enchant");
		Pick(0);

		// 10 + 2 * 3 a step; the rest of the series from 3 to 20 is 544.
		Assert.Equal("16", Artifact._LabelEnchant[5].text);
		Assert.Equal("544", Artifact._LabelEnchant[7].text);
		// Button_005 marks the single step that can be paid (16 of 100) and Button_006 the max
		// button that cannot (544); tapping the max button then leaves both enchant and currency
		// unchanged.
		Assert.Equal("Button_005", Artifact._ButtonEnchant[0].normalSprite);
		Assert.Equal("Button_006", Artifact._ButtonEnchant[1].normalSprite);

		Harness.Tap("ArtifactMgr Click_EnchantMax");
		Assert.Equal(3, Player.GetArtifactEnchant(idx));
		Assert.Equal(100, Player.GetResource(0));
	}

	[Fact]
	public void AwakenUsesFiveAndShowsTheResult()
	{
		// Five grade-0 artifacts at their enchant cap; picking all five shows a 95% awaken chance.
		Give(0, 5, true);
		OpenTab("Tab_Awaken");
		Pick(0, 1, 2, 3, 4);
		Assert.Contains("95%", Artifact._LabelAwaken[2].text);

		Harness.Tap("ArtifactMgr Click_Awaken");
		// The confirmation formats text 1792 with the chance as a float.
		Assert.Contains(string.Format(Harness.Text(1792), 95f), Player_Screen());
		Harness.Tap("TwoButtonMgr Click_OK");
		// The close tap does not shut ArtifactMgr while the result is pending, and the result
		// panel still opens within ten.
		Harness.Tap("ArtifactMgr Click_Close");
		Assert.True(Harness.IsOpen<ArtifactMgr>());
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<ArtifactResultMgr>(), 10));

		// The four materials are consumed and one artifact is left, with its enchant back at 0;
		// success or failure is read from its awaken level, text 1843 for level 1 and 1842
		// otherwise.
		Assert.Equal(1, Player.GetArtifactCnt());
		int idx = Player.GetArtifactIDX(0);
		Assert.Equal(0, Player.GetArtifactEnchant(idx));
		string text = Harness.Text(Player.GetArtifactAwaken(idx) == 1 ? 1843 : 1842);
		Assert.Contains(text, Player_Screen());
		Assert.True(Harness.RunUntil(() => ServerArtifacts.Count == 1, 10));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AwakenWithAScrollAtTheClampAlwaysSucceeds()
	{
		Give(0, 1, true);
		Give(0, 4, true, 5);
		Player.SetResource(10, 1);
		OpenTab("Tab_Awaken");
		// Awakened ones list first; the plain one is slot 0.
		Pick(4, 0);
		// Each awakened material asks for confirmation before it is added, hence an OK after every
		// pick.
		Harness.Tap("TwoButtonMgr Click_OK");
		Pick(1);
		Harness.Tap("TwoButtonMgr Click_OK");
		Pick(2);
		Harness.Tap("TwoButtonMgr Click_OK");
		Pick(3);
		Harness.Tap("TwoButtonMgr Click_OK");
		// 95 + 0.5 * 20 is clamped to 100.
		Assert.Contains("100%", Artifact._LabelAwaken[2].text);

		// The scroll variant spends the one unit of resource 10 and, at a chance of 100%, always
		// awakens: awaken goes to 1 and the result sprite is LevelUP_BG.
		Harness.Tap("ArtifactMgr Click_AwakenScroll");
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<ArtifactResultMgr>(), 10));
		Assert.Equal(0, Player.GetResource(10));
		Assert.Equal(1, Player.GetArtifactAwaken(Player.GetArtifactIDX(0)));
		Assert.Equal("LevelUP_BG", SingleTon<ArtifactResultMgr>.Instance._SpriteResult.spriteName);
	}

	[Fact]
	public void AnotherGradeIsRefusedAndAnAwakenedMaterialAsksFirst()
	{
		Give(0, 1, true);
		Give(2, 1, true);
		Give(0, 1, true, 1);
		OpenTab("Tab_Awaken");
		// Grade 1 first, then the awakened grade 0, then the plain one.
		Pick(2, 0);
		// Row 0, the grade-1 artifact, picked onto the grade-0 base, is refused with text 1847 and
		// kept out of the list, so CheckAwakenList gives -1 for it.
		Assert.Contains(Harness.Text(1847), Player_Screen());
		Assert.Equal(-1, Artifact.CheckAwakenList(Player.GetArtifactIDX(1)));
		Harness.Tap("OneButtonMgr Click_OK");

		Pick(1);
		// The awakened material is not added until the two-button dialog is confirmed; after OK it
		// sits in slot 1, behind the base in slot 0.
		Assert.Contains(Harness.Text(1858), Player_Screen());
		Assert.Equal(-1, Artifact.CheckAwakenList(Player.GetArtifactIDX(2)));
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.Equal(1, Artifact.CheckAwakenList(Player.GetArtifactIDX(2)));

		// Emptying slot 0 removes the base, and the material in slot 1 leaves the list with it.
		Harness.Tap("ArtifactMgr Click_AwakenSlot 0");
		Assert.Equal(-1, Artifact.GetAwakenArray());
		Assert.Equal(-1, Artifact.CheckAwakenList(Player.GetArtifactIDX(2)));
	}

	[Fact]
	public void ComposeWithAScrollGivesTheNextGradesArtifact()
	{
		// Five grade-1 artifacts with one scroll (resource 10) compose at 95% into one artifact of
		// type 2, which the client and the server row then both hold.
		Give(1, 5, true);
		Player.SetResource(10, 1);
		OpenTab("Tab_Compose");
		Pick(0, 1, 2, 3, 4);
		Assert.Contains("95%", Artifact._LabelCompose[2].text);

		Harness.Tap("ArtifactMgr Click_ComposeScroll");
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<ArtifactResultMgr>(), 10));

		Assert.Equal(1, Player.GetArtifactCnt());
		Assert.Equal(2, Player.GetArtifactType(Player.GetArtifactIDX(0)));
		Assert.Contains(Harness.Text(1845), Player_Screen());
		Assert.True(Harness.RunUntil(() => ServerArtifacts.Count == 1 && ServerArtifacts[0]["A_Type"] == 2, 10));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ComposeAtTheTopGradeHasNoChanceAndFails()
	{
		// Type 5 at awaken 2: every pick asks first, as awakened materials do, hence the OK after
		// each.
		Give(5, 5, true, 2);
		OpenTab("Tab_Compose");
		for (int i = 0; i < 5; i++)
		{
			Pick(i);
			Harness.Tap("TwoButtonMgr Click_OK");
		}
		// The awaken bonus is not added to a chance of 0.
		Assert.Contains(" 0%", Artifact._LabelCompose[2].text);
		// The compose button shows the off sprite, yet tapping it still opens the confirmation
		// with text 1846; confirming runs the compose, shows text 1844 and leaves the type at 5.
		Assert.Equal("Button_006", Artifact._ButtonCompose[0].normalSprite);

		Harness.Tap("ArtifactMgr Click_Compose");
		Assert.Contains(Harness.Text(1846), Player_Screen());
		Harness.Tap("TwoButtonMgr Click_OK");
		Assert.True(Harness.IsOpen<ArtifactResultMgr>());
		Assert.Equal(5, Player.GetArtifactType(Player.GetArtifactIDX(0)));
		Assert.Contains(Harness.Text(1844), Player_Screen());
	}

	[Fact]
	public void EquippedArtifactRaisesTheHeroesStatsAndIsKept()
	{
		int idx = Give(0, 1, false)[0];
		HeroMgr hero = SingleTon<UnitMgr>.Instance.GetHeroMgr(0);
		// Baseline attack before equipping; this artifact adds 10 at enchant 0 and 12 at enchant
		// 1.
		double attack = hero.GetNormalAttackDamage();
		// Gold (resource 2) for the upgrade tap in the equip panel.
		Player.SetResource(2, 100000);

		Harness.Tap("BottomUIMgr Click_Equip");
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<EquipMgr>(), 5));
		Harness.Tap("EquipMgr 0 Click_Equip");
		Assert.True(Harness.IsOpen<InventoryMgr>());
		Harness.Tap("InventoryMgr 0 OnClick");
		Harness.Tap("InventoryMgr Click_Equip");
		Assert.Equal(1, Player.GetArtifactEquip(idx));
		Assert.Equal(attack + 10, hero.GetNormalAttackDamage());

		Harness.Tap("InventoryMgr Click_Close");
		Harness.Tap("BottomUIMgr Click_Equip");
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<EquipMgr>(), 5));
		// Text 6000 shows on the equip panel once an artifact sits in the slot.
		Assert.Contains(Harness.Text(6000), Player_Screen());
		Harness.Tap("EquipMgr 0 Click_Upgrade");
		Assert.Equal(1, Player.GetArtifactEnchant(idx));
		Assert.Equal(attack + 12, hero.GetNormalAttackDamage());
		Assert.True(Harness.RunUntil(() => ServerArtifacts.Any(a => a["A_Enchant"] == 1 && a["A_Equip"] == 1), 10));

		Restart();
		Assert.Equal(1, Player.GetArtifactEquip(idx));
		Harness.Tap("BottomUIMgr Click_Equip");
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<EquipMgr>(), 5));
		// After the restart the equip value is still 1, and tapping the slot's equip button now
		// takes the artifact off, with text 577.
		Harness.Tap("EquipMgr 0 Click_Equip");
		Assert.Equal(0, Player.GetArtifactEquip(idx));
		Assert.Contains(Harness.Text(577), Player_Screen());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SlotsOpenEveryFiveLevelsAndAFullPanelRefusesMore()
	{
		Give(0, 2, false);
		Harness.Tap("BottomUIMgr Click_Equip");
		Assert.True(Harness.RunUntil(() => Harness.IsOpen<EquipMgr>(), 5));
		// A new player has no open slot and the panel shows text 117 formatted with 5;
		// InventoryMgr._New is set after the artifacts are given and clears once one is equipped.
		Assert.Equal(0, SingleTon<EquipMgr>.Instance.GetSlotCnt());
		Assert.Contains(string.Format(Harness.Text(117), 5), Player_Screen());
		Assert.True(SingleTon<InventoryMgr>.Instance._New);

		Harness.Tap("EquipMgr 0 Click_Equip");
		Harness.Tap("InventoryMgr 0 OnClick");
		Harness.Tap("InventoryMgr Click_Equip");
		Assert.False(SingleTon<InventoryMgr>.Instance._New);
		Harness.Tap("InventoryMgr 1 OnClick");
		Harness.Tap("InventoryMgr Click_Equip");
		// The second equip is refused with text 6052 while only one artifact is equipped.
		Assert.Contains(Harness.Text(6052), Player_Screen());
		Assert.Equal(1, SingleTon<EquipMgr>.Instance.GetArtifactIDXCnt());

		Harness.Tap("OneButtonMgr Click_OK");
		// After SetLv(4) the same tap succeeds; the two equip values add up to 3, the first
		// artifact holding 1 and the second 2.
		Player.SetLv(4);
		Harness.Tap("InventoryMgr Click_Equip");
		Assert.Equal(2, SingleTon<EquipMgr>.Instance.GetArtifactIDXCnt());
		Assert.Equal(3, Player.GetArtifactEquip(Player.GetArtifactIDX(0)) + Player.GetArtifactEquip(Player.GetArtifactIDX(1)));
	}

	[Fact]
	public void SellingAnItemPaysItsPriceAndIsKept()
	{
		// Three of item 10; Plus raises the sell count from its start of 1 to 2, so selling leaves
		// 1 and at least 1000 more gold (resource 2).
		Player.SetResource(10, 3);
		double gold = Player.GetResource(2);
		OpenItem(10);
		Harness.Tap("InventoryMgr Click_Sell");
		Assert.True(Harness.IsOpen<SellMgr>());
		Harness.Tap("SellMgr Click_Plus");
		Assert.Equal("2", SingleTon<SellMgr>.Instance._Input.value);
		Harness.Tap("SellMgr Click_Sell");

		Assert.Equal(1, Player.GetResource(10));
		Assert.True(Player.GetResource(2) >= gold + 1000);
		Assert.Contains(Harness.Text(1644), Player_Screen());
		// The ?. gives null when the Resource row for R_IDX 10 is missing, and null == 1 is false,
		// so the wait keeps polling until the row exists with R_Cnt 1.
		Assert.True(Harness.RunUntil(() => Harness.Server.Find("UUID", "test-device").Row("Resource", "R_IDX", 10)?["R_Cnt"] == 1, 10));

		Restart();
		Assert.Equal(1, Player.GetResource(10));
		Assert.True(Player.GetResource(2) >= gold + 1000);
	}

	[Fact]
	public void SellCountStaysWithinWhatIsOwned()
	{
		Player.SetResource(5, 3);
		OpenItem(5);
		Harness.Tap("InventoryMgr Click_Sell");
		SellMgr sell = SingleTon<SellMgr>.Instance;

		// Minus at 1 stays at 1 and Plus after Max stays at 3: the count is held between 1 and the
		// 3 owned.
		Harness.Tap("SellMgr Click_Minus");
		Assert.Equal("1", sell._Input.value);
		Harness.Tap("SellMgr Click_Max");
		Harness.Tap("SellMgr Click_Plus");
		Assert.Equal("3", sell._Input.value);

		// A typed 99 is cut to 3, a typed 0 raised to 1, and empty input falls back to 1; none of
		// this sells, so all 3 remain.
		Harness.Tap("SellMgr input 0 99");
		Harness.Tap("SellMgr Input_Submit");
		Assert.Equal("3", sell._Input.value);
		Harness.Tap("SellMgr input 0 0");
		Harness.Tap("SellMgr Input_Submit");
		Assert.Equal("1", sell._Input.value);

		Harness.Tap("SellMgr input 0");
		Harness.Tap("SellMgr Input_Submit");
		Assert.Equal("1", sell._Input.value);
		Assert.Equal(3, Player.GetResource(5));
	}

	[Fact]
	public void CurrenciesListButDoNotSell()
	{
		// Resource 0 lists as an inventory item with its count in text 6053, but its sell button
		// (InventoryMgr._Button[1]) is hidden and TryTap returns the refusal message instead of
		// opening SellMgr.
		Player.SetResource(0, 50);
		OpenItem(0);

		Assert.Contains(string.Format(Harness.Text(6053), 50), Player_Screen());
		Assert.False(SingleTon<InventoryMgr>.Instance._Button[1].gameObject.activeSelf);
		Assert.Equal("InventoryMgr's button for Click_Sell is off.", Harness.TryTap("InventoryMgr Click_Sell"));
		Assert.False(Harness.IsOpen<SellMgr>());
	}

	/// <summary>
	/// Inside this class the name Player means the PlayerMgr property, so global:: is needed to
	/// reach the Player type and its Commands.Screen text, which the tests search with Contains.
	/// </summary>
	static string Player_Screen()
	{
		return global::Player.Commands.Screen();
	}
}

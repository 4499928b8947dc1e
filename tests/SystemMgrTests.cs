/*
 * Checks SystemMgr's number text, duration text and grade colours with only prefs and tables
 * loaded.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// SystemMgr's number, time and colour rules, through the manager as the game reaches it.
/// </summary>
[Collection("Game")]
public class SystemMgrTests
{
	public SystemMgrTests()
	{
		Harness.Reset();
		SingleTon<PrefsMgr>.Instance.LoadPrefs();
		SingleTon<TableMgr>.Instance.LoadTable();
	}

	[Fact]
	public void DoubleStringAddsLetterSuffixesPerThousand()
	{
		SystemMgr system = SingleTon<SystemMgr>.Instance;

		Assert.Equal("0", system.GetDoubleString(0));
		Assert.Equal("999", system.GetDoubleString(999));
		// Each thousand adds a letter: 12345 becomes 12.34A and 1500000 becomes 1.5B.
		Assert.Equal("12.34A", system.GetDoubleString(12345));
		Assert.Equal("1.5B", system.GetDoubleString(1500000));
		// Z is the 26th letter, so 2e78 is 2Z; 2e81 goes on to AA.
		Assert.Equal("2Z", system.GetDoubleString(2e78));
		Assert.Equal("2AA", system.GetDoubleString(2e81));
		Assert.Equal("-12.34A", system.GetDoubleString(-12345));
	}

	[Fact]
	public void DoubleStringCacheFollowsTheLastInput()
	{
		SystemMgr system = SingleTon<SystemMgr>.Instance;

		Assert.Equal("12.34A", system.GetDoubleString(12345));
		Assert.Equal("12.34A", system.GetDoubleString(12345));
		Assert.Equal("1.5B", system.GetDoubleString(1500000));
		// A different value in between replaces the cached text.
		Assert.Equal("12.34A", system.GetDoubleString(12345));
	}

	[Fact]
	public void DateTimeSkipsZeroUnitsAndStopsAtTheCount()
	{
		SystemMgr system = SingleTon<SystemMgr>.Instance;

		// 90061 is 1d 1h 1m 1s; a count of 2 stops after the hour. 86405 skips its zero units.
		Assert.Equal("1d 1h ", system.GetDateTime(90061, 2));
		Assert.Equal("1d 5s", system.GetDateTime(86405, 2));
		Assert.Equal(string.Empty, system.GetDateTime(0, 2));
	}

	[Fact]
	public void ItemFrameColorIsWhiteOutsideTheGrades()
	{
		SystemMgr system = SingleTon<SystemMgr>.Instance;

		Assert.Equal(new Color(0.54f, 0.4f, 0.27f, 1), system.GetItemFrameColor(-1));
		Assert.Equal(Color.white, system.GetItemFrameColor(0));
		Assert.Equal(new Color(0.96f, 0.78f, 0.15f, 1), system.GetItemFrameColor(4));
		Assert.Equal(Color.white, system.GetItemFrameColor(5));
	}
}

/*
 * Plays the whole program through Host.Run, feeding typed lines and checking the printed screens,
 * PlayerPrefs and the scripts' statics, and calls the ad-size bridge and the stored-block encoder
 * directly. xUnit builds a new instance per test, so the HostTest constructor clears state before
 * each one. Screens cuts the output into one screen after startup and one after each line, and
 * tests index them from the end: screens[^k] follows the line k−1 lines before the last.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using AudienceNetwork.Utility;
using Unity.IO.Compression;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the host's scenes and typed lines from scene 0, with empty PlayerPrefs.</summary>
public abstract class HostTest
{
	/// <summary>
	/// Menu answers consent and waits past the delay into scene 1; Shop then loads scene 3, and
	/// Game loads scene 4 and closes the objective panel. Each newline makes its own typed line and
	/// screen, so Menu counts 2, Shop 3 and Game 4.
	/// </summary>
	protected const string Menu = "UserConsent Ok\nwait 6", Shop = Menu + "\nload 3", Game = Menu + "\nload 4\nUI btnEvents ObjOK";

	protected HostTest()
	{
		// Engine.Start does not reset the scripts' statics, and DeleteAll rewrites the PlayerPrefs
		// file, so nothing from an earlier test or run carries over.
		PlayerPrefs.DeleteAll();
		LevelSelection.levelNo = ModeSelection.modeNum = 0;
		PluginsInitialization.isRewarded = false;
		UnityPurchasing.approvePayments = false;
	}

	/// <summary>Runs the host on the lines; returns all it printed.</summary>
	protected static string Play(params string[] lines)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		Host.Run(new StringReader(string.Join("\n", lines)));
		return output.ToString();
	}

	/// <summary>The scene printed after each line, the last one at [^1].</summary>
	protected static string[] Screens(string output)
	{
		// The text before the first marker is dropped, so every screen starts with its scene index
		// and a newline.
		return output.Split("== scene ").Skip(1).ToArray();
	}
}

/// <summary>One test a job.</summary>
public class JobTests : HostTest
{
	[Fact]
	public void ConsentOkStoresTheAnswerAndLoadsTheMenuFiveSecondsLater()
	{
		// Ok is answered at engine time 0.1, before its own frame; the screens come at 0.2, 4.9
		// and 5.3, so scene 1 appears more than 4.8 and at most 5.2 seconds after the answer.
		string output = Play("UserConsent Ok", "wait 4.7", "wait 0.4");
		Assert.StartsWith("0\nUserConsent\n", Screens(output)[0]);
		Assert.Equal("0001", string.Concat(Screens(output).Select(s => s[0])));
		Assert.Contains("ConsoliAds initialized, user consent True", output);
		Assert.Equal(1, PlayerPrefs.GetInt("UserConsent"));
		Assert.Equal(1, PlayerPrefs.GetInt("IsInitialize"));

		PlayerPrefs.DeleteAll();
		output = Play("UserConsent No");
		Assert.Contains("ConsoliAds initialized, user consent False", output);
		Assert.Equal(0, PlayerPrefs.GetInt("IsInitialize"));
	}

	[Fact]
	public void LaterStartHidesThePanelAndUsesTheStoredAnswer()
	{
		PlayerPrefs.SetInt("UserConsent", 1);
		// Screens come at engine times 0.1, 4.9 and 5.3, and scene 0 prints no object because the
		// consent panel is not shown.
		string output = Play("wait 4.8", "wait 0.4");
		Assert.Equal(new[] { "0\n", "0\n", "1\nModeSelection\n" }, Screens(output));
		Assert.Contains("ConsoliAds initialized, user consent False", output);
	}

	[Fact]
	public void PrivacyPolicyOpensTheChosenStudiosLink()
	{
		Assert.Contains("OpenURL http://www.studio-three.example/privacypolicy.html", Play("UserConsent Policy StudioThree", "UserConsent PrivacyPolicy"));
	}

	[Fact]
	public void ShopBrowsingWrapsAndShowsTheWeaponsPriceAndLock()
	{
		// screens[^9] is the shop's first screen: Left wraps Weapon0 to Weapon12, Right wraps back
		// to 0, then 1, and three Rights after the wait reach Weapon4.
		string[] screens = Screens(Play(Shop, "Shop btnEvents Left", "Shop btnEvents Right", "Shop btnEvents Right", "wait 6",
			"Shop btnEvents Right", "Shop btnEvents Right", "Shop btnEvents Right", "Shop successfulyPurchased"));
		Assert.Contains("Weapon0\n  Buy\n  Locked\n  UnlockAll\n  PriceTag\n    Price: $0\n  Cash: $0\n  Power: 10\n", screens[^9]);
		Assert.Contains("Weapon12\n  WatchToUnlock\n", screens[^8]);
		Assert.Contains("VideosLeft: Watch 30 Video Ads to Unlock this weapon", screens[^8]);
		Assert.DoesNotContain("Price", screens[^8]);
		Assert.Contains("Weapon0\n", screens[^7]);
		Assert.Contains("Weapon1\n  Buy\n  Locked\n  UnlockAll\n  PriceTag\n    Price: $100\n  Cash: $0\n  Power: 20\n  PowerBar: 0.20", screens[^5]);
		Assert.Contains("Weapon4\n", screens[^2]);
		Assert.Contains("Price: $400", screens[^2]);
		Assert.Contains("Weapon0\n", screens[^1]);
		Assert.Contains("Price: $0", screens[^1]);
		Assert.DoesNotContain("UnlockAll", screens[^1]);
	}

	[Fact]
	public void EnoughCashBuysTheWeapon()
	{
		PlayerPrefs.SetInt("Cash", 300);
		// Weapon1 costs 100, so 300 leaves 200, and Next takes Buy's place once the weapon is
		// unlocked.
		string screen = Screens(Play(Shop, "Shop btnEvents Right", "Buy click"))[^1];
		Assert.Contains("Weapon1\n  Next\n", screen);
		Assert.Contains("Cash: $200", screen);
		Assert.Equal("Unlock", PlayerPrefs.GetString("Weapon1"));
	}

	[Fact]
	public void CashVideoPaysAHundredThatBuysAtOnce()
	{
		string[] screens = Screens(Play(Shop, "Shop WatchVideo", "Shop btnEvents Right", "Buy click"));
		// The video completes in the Update of the frame after WatchVideo, so its 100 is already
		// on that screen, and it pays exactly Weapon1's price.
		Assert.Contains("Cash: $100", screens[^3]);
		Assert.Contains("Weapon1\n  Next\n", screens[^1]);
		Assert.Contains("Cash: $0", screens[^1]);
	}

	[Fact]
	public void VideosUnlockBatonFryingPanAndLightSaber()
	{
		PlayerPrefs.SetInt("BatonRV", 4);
		PlayerPrefs.SetInt("PanRV", 14);
		PlayerPrefs.SetInt("LightSaberRV", 28);
		// Two Rights reach Weapon2, where 4 watched leave Watch 1, and its click unlocks it; three
		// Rights reach Weapon5, unlocked by one click from 14; six Lefts wrap to Weapon12, where
		// 28 leave Watch 2 of 30 and one click leaves Watch 1.
		string[] screens = Screens(Play(Shop, "Shop btnEvents Right", "Shop btnEvents Right", "Shop WatchVideo", "WatchToUnlock click",
			"Shop btnEvents Right", "Shop btnEvents Right", "Shop btnEvents Right", "WatchToUnlock click", "Shop btnEvents Left", "Shop btnEvents Left",
			"Shop btnEvents Left", "Shop btnEvents Left", "Shop btnEvents Left", "Shop btnEvents Left", "WatchToUnlock click"));
		Assert.Contains("Watch 1 Video Ads", screens[^13]);
		Assert.Contains("Weapon2\n  Next\n", screens[^12]);
		Assert.Contains("Weapon5\n  Next\n", screens[^8]);
		Assert.Contains("Watch 2 Video Ads", screens[^2]);
		Assert.Contains("Weapon12\n  WatchToUnlock\n", screens[^1]);
		Assert.Contains("Watch 1 Video Ads", screens[^1]);
		Assert.Equal("Unlock", PlayerPrefs.GetString("Weapon5"));
	}

	[Fact]
	public void ShopNextHandsTheWeaponOnAndBackGoesToLevels()
	{
		Assert.StartsWith("4\n", Screens(Play(Shop, "Shop btnEvents Right", "Shop Next"))[^1]);
		Assert.Equal(1, WeaponSelection.weaponNo);
		Assert.StartsWith("2\nLevelSelection", Screens(Play(Shop, "Shop Back"))[^1]);
	}

	[Fact]
	public void ApprovedUnlockAllUnlocksEveryWeapon()
	{
		UnityPurchasing.approvePayments = true;
		string screen = Screens(Play(Shop, "UnlockAll click"))[^1];
		Assert.Contains("Weapon0\n  Next\n", screen);
		Assert.DoesNotContain("UnlockAll", screen);
		Assert.All(Enumerable.Range(0, 13), i => Assert.Equal("Unlock", PlayerPrefs.GetString("Weapon" + i)));
	}

	[Fact]
	public void ApprovedRemoveAdsHidesTheButtonInLaterLevels()
	{
		UnityPurchasing.approvePayments = true;
		// screens[^4] is the HUD after Game's ObjOK; after Next and ObjOK the HUD is built anew
		// and still lacks the button.
		string[] screens = Screens(Play(Game, "RemoveAds click", "UI btnEvents Next", "UI btnEvents ObjOK"));
		Assert.Contains("RemoveAds", screens[^4]);
		Assert.DoesNotContain("RemoveAds", screens[^3]);
		Assert.Contains("HUD", screens[^1]);
		Assert.DoesNotContain("RemoveAds", screens[^1]);
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
	}

	[Fact]
	public void LevelStartShowsTheObjectiveOfModeAndLevel()
	{
		// GameManager copies levelNo at Awake when scene 4 loads, so mode 2 with level 4 shows
		// office's entry at index 4.
		string[] screens = Screens(Play(Menu, "ModeSelection modeNum 2", "load 2", "LevelSelection levelNo 4", "load 4", "UI btnEvents ObjOK"));
		Assert.EndsWith("UI\n  Objective\n    ObjectiveText: Level 5: wreck the office\n", screens[^2]);
		Assert.Contains("UI\n  HUD\n", screens[^1]);
	}

	[Fact]
	public void PauseMenuButtons()
	{
		// screens[^7] follows Pause and [^3] RateUsCancel; Restart loads scene 5, whose empty
		// build prints only its index, with timeScale back at 1.
		string output = Play(Game, "UI btnEvents Pause", "UI btnEvents Resume", "UI btnEvents MoreApp", "UI btnEvents Rate", "UI btnEvents RateUsCancel", "UI btnEvents Pause", "UI btnEvents Restart");
		string[] screens = Screens(output);
		Assert.EndsWith("UI\n  Pause\n", screens[^7]);
		Assert.Contains("UI\n  HUD\n", screens[^6]);
		Assert.Contains("OpenURL https://consoliads.example/more-fun", output);
		Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
		Assert.EndsWith("UI\n  LevelComplete\n    LevelCash: \n    TotalCash: \n", screens[^3]);
		Assert.Equal("5\n", screens[^1]);
		Assert.Equal(1, UnityEngine.Time.timeScale);

		Assert.StartsWith("1\n", Screens(Play(Game, "UI btnEvents Pause", "UI btnEvents Home"))[^1]);
		Assert.Equal(1, UnityEngine.Time.timeScale);
	}

	[Theory]
	[InlineData(0, "4\n", 1)]
	[InlineData(2, "2\n", 2)]
	[InlineData(3, "3\n", 3)]
	public void NextLevelLoadsByTheLevelReached(int level, string scene, int levelAfter)
	{
		// From level 0 the game reloads scene 4 with levelNo 1; from levels 2 and 3 it loads
		// scenes 2 and 3 and levelNo keeps its value.
		Assert.StartsWith(scene, Screens(Play(Menu, "load 2", "LevelSelection levelNo " + level, "load 4", "UI btnEvents Next"))[^1]);
		Assert.Equal(levelAfter, LevelSelection.levelNo);
	}

	[Fact]
	public void CountdownEndsInTimeUpAndStopsFromLevelThree()
	{
		// Level 0 plays for levelTime[0], 60 seconds: after 30 the timer shows 00:29 and after 61
		// TimeUp shows with timeScale 0. levelTime has no entry for level 3, where only the HUD
		// shows even after 200 seconds.
		string[] screens = Screens(Play(Game, "wait 30", "wait 31"));
		Assert.Contains("Time: 00:29\n", screens[^2]);
		Assert.EndsWith("UI\n  TimeUp\n", screens[^1]);
		Assert.Equal(0, UnityEngine.Time.timeScale);

		string screen = Screens(Play(Menu, "load 2", "LevelSelection levelNo 3", "load 4", "UI btnEvents ObjOK", "wait 200"))[^1];
		Assert.EndsWith("UI\n  HUD\n    RemoveAds\n", screen);
	}

	[Fact]
	public void TimeRewardGivesTwoMinutesAndClosingGivesTimeOver()
	{
		// Frames still send Update at timeScale 0, so the reward video completes on the TimeReward
		// line's frame and the timer already shows 120 seconds.
		string[] screens = Screens(Play(Game, "wait 61", "UI btnEvents TimeReward", "UI btnEvents CloseRVPanel"));
		Assert.Contains("UI\n  HUD\n    Timer\n      Time: 02:00\n", screens[^2]);
		Assert.EndsWith("UI\n  TimeOver\n", screens[^1]);
		Assert.Equal(1, UnityEngine.Time.timeScale);
	}

	[Fact]
	public void DoubleRewardPaysTheRageOncePerVideo()
	{
		PlayerPrefs.SetInt("Cash", 10);
		// 90 is the stored 10 plus 40 doubled once, so the second DoubleReward pays nothing while
		// LevelCash still shows 40.
		string screen = Screens(Play(Game, "GameManager currentRage 40", "UI btnEvents DoubleReward", "UI btnEvents DoubleReward", "UI activatingPanels 2"))[^1];
		Assert.EndsWith("LevelComplete\n    LevelCash: 40\n    TotalCash: 90\n", screen);
		Assert.Equal(90, PlayerPrefs.GetInt("Cash"));
	}

	[Fact]
	public void HudShowsTheValuesItIsGiven()
	{
		string[] screens = Screens(Play(Game, "UI setLevelCash 5", "UI setTotalCash 7", "UI setRageMaxValue 100", "UI setRageSliderValue 30", "UI doneRemoveAds", "UI activatingPanels 2"));
		Assert.EndsWith("RageSlider: 30 of 100\n", screens[^2]);
		Assert.EndsWith("LevelComplete\n    LevelCash: 5\n    TotalCash: 7\n", screens[^1]);
	}

	[Fact]
	public void AdLayoutSizesComeFromTheDevice()
	{
		IAdUtilityBridge bridge = AdUtilityBridge.Instance;
		// At 480 dpi one unit is 3 pixels: 1080 and 1920 pixels give 360 and 640, and 300 gives
		// 100.
		Assert.Equal(new[] { 1080, 1920, 360, 640, 100.0 }, new[] { bridge.deviceWidth(), bridge.deviceHeight(), bridge.width(), bridge.height(), bridge.convert(300) });
	}

	[Fact]
	public void StoredBlocksInflateBackAndALongInputIsCut()
	{
		// 21 characters five times make 105 bytes. A stored block spends 5 bytes before its data:
		// 3 header bits padded to a byte, then LEN and its complement NLEN of 2 bytes each, so a
		// 20-byte buffer takes 15 data bytes and leaves 90 for the final block.
		byte[] data = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("stored deflate block ", 5)));
		var input = new DeflateInput { Buffer = data, Count = data.Length };
		byte[] first = new byte[20], second = new byte[200];
		var output = new OutputBuffer(first);
		new CopyEncoder().GetBlock(input, output, false);
		Assert.Equal(new[] { 15, data.Length - 15, 20 }, new[] { input.StartIndex, input.Count, output.BytesWritten });

		var last = new OutputBuffer(second);
		new CopyEncoder().GetBlock(input, last, true);
		var inflated = new MemoryStream();
		new DeflateStream(new MemoryStream(first.Concat(second.Take(last.BytesWritten)).ToArray()), CompressionMode.Decompress).CopyTo(inflated);
		Assert.Equal(data, inflated.ToArray());

		byte[] emptyBlock = new byte[8];
		var empty = new OutputBuffer(emptyBlock);
		// With no input, a final block of length 0 is written: header byte 1 (final bit set,
		// stored type), LEN 0 and NLEN 0xFFFF.
		new CopyEncoder().GetBlock(null, empty, true);
		Assert.Equal(new byte[] { 1, 0, 0, 0xFF, 0xFF }, emptyBlock.Take(empty.BytesWritten));
	}
}

/// <summary>The error paths the jobs rest on: each changes nothing.</summary>
public class ErrorPathTests : HostTest
{
	[Fact]
	public void TooLittleCashBuysNothing()
	{
		PlayerPrefs.SetInt("Cash", 200);
		// Three Rights reach Weapon3 at 250, above the 200 held, so nothing is spent and the unset
		// Weapon3 key reads as empty.
		string screen = Screens(Play(Shop, "Shop btnEvents Right", "Shop btnEvents Right", "Shop btnEvents Right", "Buy click"))[^1];
		Assert.Contains("Weapon3\n  Buy\n  Locked\n", screen);
		Assert.Contains("Cash: $200", screen);
		Assert.Equal("", PlayerPrefs.GetString("Weapon3"));
	}

	[Fact]
	public void DeclinedPurchaseUnlocksNothing()
	{
		string output = Play(Shop, "UnlockAll click");
		Assert.Contains("Purchasing Failed PaymentDeclined", output);
		Assert.Contains("UnlockAll", Screens(output)[^1]);
		Assert.Equal(0, PlayerPrefs.GetInt("UnlockAll"));
	}

	[Fact]
	public void SecondCompletionOfOneVideoPaysNothing()
	{
		// GiveReward is called directly after the video's own payment, and this second call for
		// the same video leaves cash at 100.
		Assert.Contains("Cash: $100", Screens(Play(Shop, "Shop WatchVideo", "Shop GiveReward"))[^1]);
		Assert.Equal(100, PlayerPrefs.GetInt("Cash"));
	}

	[Fact]
	public void TimeRunningOutOnACompletedLevelShowsNoPanel()
	{
		// After level 0's 60 seconds run out on a level already marked complete, no panel covers
		// the HUD and timeScale stays 1.
		string screen = Screens(Play(Game, "UI isLevelComplete true", "wait 61"))[^1];
		Assert.Contains("UI\n  HUD\n", screen);
		Assert.Equal(1, UnityEngine.Time.timeScale);
	}
}

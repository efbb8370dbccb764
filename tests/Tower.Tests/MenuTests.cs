/*
 * Plays the menu jobs. Each new Game clears PlayerPrefs, saves only the given pairs and starts
 * Program; the test then clicks points on the 800 × 480 screen and reads the dump, the "prefs"
 * listing and PlayerLoop.sceneName. Short waits let a page change or window settle before it is
 * shown. The first test overrides LANG, which Game's static constructor set, and restores it in
 * finally so that later tests read English labels.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The main-menu jobs, played from the start as a player would.</summary>
public class MenuTests
{
	[Fact]
	public void FirstStartSavesTheDefaultsAndShowsTheMainPageInTheSystemLanguage()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		// A Russian system locale with no saved Language makes the first start save Language ru
		// and show Russian labels.
		Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
		try
		{
			Game game = new Game();
			string prefs = game.Run("prefs");
			foreach (string key in new string[] { "ReleaseVer int 2", "Language string ru", "MenuState int 0", "NumLevelsAll int 16",
				"NumLevelsOpen int 4", "NumLevelsPlay int 0", "GameSpeed float 1" })
				Assert.Contains(key, prefs);
			string shown = game.Show();
			Assert.Contains("label \"Играть\" click 634 358", shown);
			Assert.Contains("label \"Выход\"", shown);
			Assert.Contains("banner: adverts enabled, shown", shown);
			Assert.Contains("banner: adverts enabled, hidden", game.Run("key Escape", "show"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}

	[Fact]
	public void PlayAndMoreOpenTheLevelPagesThatBackAndEscapeClose()
	{
		Game game = new Game("TimeLevel1 125");
		string page = game.Run("click 634 358", "wait 3", "show");
		Assert.Contains("label \"1\" click 114 342", page);
		// The 125 s saved for index 1 shows as 125 / 60 = 2 and 125 % 60 = 5, that is 02:05, under
		// its button; index 0 has no saved time and shows --:--.
		Assert.Contains("label \"02:05\" click 306 294", page);
		Assert.Contains("label \"--:--\" click 114 294", page);
		Assert.Contains("MenuState int 1", game.Run("prefs"));
		// 690 40 opens page 2 with levels 9 to 16 and saves it as MenuState 2; 112 40 steps back
		// to page 1.
		page = game.Run("click 690 40", "wait 2", "show");
		Assert.Contains("label \"9\" click 114 342", page);
		Assert.Contains("label \"16\" click 690 182", page);
		Assert.Contains("MenuState int 2", game.Run("prefs"));
		Assert.Contains("label \"1\" click 114 342", game.Run("click 112 40", "wait 2", "show"));
		Assert.Contains("label \"Play\"", game.Run("key Escape", "wait 3", "show"));
		Assert.Contains("MenuState int 0", game.Run("prefs"));
		// The saved page comes back when the menu loads again, and Back leads from it to the main page.
		game = new Game("MenuState 2");
		Assert.Contains("label \"16\" click 690 182", game.Show());
		// Back steps one page at a time: the first click goes from page 2 to page 1, the second to
		// the main page.
		Assert.Contains("label \"Play\"", game.Run("click 112 40", "wait 2", "click 112 40", "wait 3", "show"));
	}

	[Fact]
	public void AnOpenLevelLoadsTheLevelSceneAndALockedOneDoesNothing()
	{
		Game game = new Game("MenuState 1");
		// 112 160 is index 4, locked while only the default 4 levels are open, so the scene stays
		// MainMenu.
		game.Run("click 112 160", "wait 1");
		Assert.Equal("MainMenu", PlayerLoop.sceneName);
		// 496 320 is index 2, which is open: the press alone shows loading, switches to Levels and
		// saves NumLevelsPlay 2.
		string loading = game.Run("press 496 320", "show");
		Assert.Contains("label \"loading\"", loading);
		Assert.Equal("Levels", PlayerLoop.sceneName);
		Assert.Contains("NumLevelsPlay int 2", game.Run("prefs"));
	}

	[Fact]
	public void SpeedModeSwitchesBetweenNormalAndTurbo()
	{
		Game game = new Game();
		Assert.Contains("label \"speed mode : normal\" click 402 358", game.Run("click 634 238", "wait 3", "show"));
		Assert.Contains("label \"speed mode : turbo\"", game.Run("click 402 358", "wait 0.1", "show"));
		Assert.Contains("GameSpeed float 2.2", game.Run("prefs"));
		game.Run("click 402 358");
		Assert.Contains("GameSpeed float 1", game.Run("prefs"));
	}

	[Fact]
	public void LanguageWindowSwitchesTheLabels()
	{
		Game game = new Game("Language en");
		string window = game.Run("click 634 238", "wait 3", "click 402 118", "wait 0.1", "show");
		Assert.Contains("toggle \"Russian\" click 399 180", window);
		Assert.Contains("toggle \"English\" click 399 300", window);
		string shown = game.Run("click 399 180", "wait 0.1", "show");
		Assert.DoesNotContain("toggle", shown);
		Assert.Contains("label \"сброс рекордов\"", shown);
		Assert.Contains("Language string ru", game.Run("prefs"));
	}

	[Fact]
	public void ResetRecordsAsksFirstAndThenClearsAllButTheLanguage()
	{
		Game game = new Game("Language ru", "TimeLevel0 30", "NumLevelsOpen 7", "MenuState 0");
		Assert.Contains("window \"вы уверены?\"", game.Run("click 634 238", "wait 3", "click 402 238", "wait 0.1", "show"));
		Assert.Contains("button \"нет\" click 532 205", game.Show());
		game.Run("click 532 205", "wait 0.1");
		Assert.DoesNotContain("window", game.Show());
		Assert.Contains("TimeLevel0 int 30", game.Run("prefs"));
		// In these question windows 266 205 answers yes and 532 205 answers no. Yes clears the
		// times and brings NumLevelsOpen from 7 back to the default 4, but keeps Language.
		game.Run("click 402 238", "wait 0.1", "click 266 205", "wait 0.1");
		string prefs = game.Run("prefs");
		Assert.DoesNotContain("TimeLevel0", prefs);
		Assert.Contains("NumLevelsOpen int 4", prefs);
		Assert.Contains("Language string ru", prefs);
		string levels = game.Run("click 112 40", "wait 3", "click 634 358", "wait 3", "show");
		Assert.DoesNotContain("label \"00:30\"", levels);
		// Level buttons are clones, named with (Clone), so the open ones are counted by that name:
		// 4 after the reset.
		Assert.Equal(4, Array.FindAll(UnityEngine.Object.FindObjectsOfType<GUITexture>(), t => t.gameObject.name == "ButtonLevelOpen(Clone)").Length);
	}

	[Fact]
	public void ExitAsksFirstAndYesEndsTheRun()
	{
		Game game = new Game();
		Assert.Contains("window \"exit? are you sure?\"", game.Run("click 634 118", "wait 0.1", "show"));
		game.Run("click 532 205", "wait 0.1");
		Assert.DoesNotContain("window", game.Show());
		Assert.Contains("window \"exit? are you sure?\"", game.Run("key Escape", "wait 0.1", "show"));
		// Yes prints quit and sets PlayerLoop.quit, which Game clears again for each new game.
		Assert.Contains("quit", game.Run("click 266 205"));
		Assert.True(PlayerLoop.quit);
	}
}

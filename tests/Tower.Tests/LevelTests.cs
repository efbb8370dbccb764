/*
 * Plays each level job end to end. Game.Level(index) saves menu page 1 + index / 8, and 16 open
 * levels past index 3. It then clicks x 112 + 192 × (index % 8), at y 320 for the first four of a
 * page and 160 for the rest, and waits 6 s for the intro; index 3, for example, gives page 1 and
 * the click 688 320. The tests then type commands and read the printed dump, PlayerPrefs,
 * Time.timeScale and transforms found by name. All of these are static, so the tests rely on Game
 * turning off parallel runs and resetting them for each new game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The level jobs, played from the start: the menu, a level button, then the level.</summary>
public class LevelTests
{
	/// <summary>
	/// Whether each tagged object's renderer draws, in FindGameObjectsWithTag's order, so that two
	/// such lists can be compared object by object.
	/// </summary>
	static List<bool> Shown(string tag)
	{
		return new List<GameObject>(GameObject.FindGameObjectsWithTag(tag)).ConvertAll(go => go.renderer.enabled);
	}

	[Fact]
	public void TheTowerAndNatureAreBuiltForTheLevelAndTurnWithTheCamera()
	{
		Game game = Game.Level(3);
		// 28 segments of 20 rows each get a wall or a passage side, and each segment a cornice.
		List<bool> walls = Shown("Walls");
		Assert.Equal(28 * 20 + 28, walls.Count);
		Assert.Contains(true, walls);
		Assert.Contains(false, walls);
		Assert.Equal(16, Shown("Clouds").Count);
		Assert.Contains("Plato_Stupen: ", game.Show());
		// One frame of HorizontalShow at -1, then release, starts a show turn; after 3 s the
		// camera centre stands at yaw 60, the same turn a 150-pixel swipe gives.
		game.Run("axis HorizontalShow -1", "axis HorizontalShow 0", "wait 3");
		Assert.Equal(60, Game.Center.eulerAngles.y, 1);
		// The count stays 588, so the lists can differ only where a wall's visibility changed as
		// the view turned.
		Assert.NotEqual(walls, Shown("Walls"));
	}

	[Fact]
	public void TheIntroFadesInBringsTheCameraDownAndStartsTheTimer()
	{
		Game game = new Game("MenuState 1");
		string start = game.Run("click 688 320", "show");
		Assert.Contains("picture BlackLock click 400 240 colour (0.00, 0.00, 0.00, 1.00)", start);
		Assert.Contains("height 17", start);
		Assert.DoesNotContain("text guiTime", start);
		string played = game.Run("wait 6", "show");
		Assert.DoesNotContain("BlackLock", played);
		Assert.Contains("Center yaw 0 height 3", played);
		// Level 3 starts on a passage open to both sides: every zone but down is lit.
		Assert.Contains("picture gui_joystick_up(Clone) click 649 165 colour (1.00, 1.00, 1.00, 1.00)", played);
		// The clock reads 00:02 two seconds after the 6 s intro, so it counts from about the end
		// of the intro, not from the click.
		Assert.Contains("text guiTime \"00:02\"", game.Run("wait 2", "show"));
	}

	[Fact]
	public void JoystickAndArrowsWalkAroundTheTowerAndUpAndDownItsStairs()
	{
		Game game = Game.Level(1);
		// The joystick's left zone: up the stair from (0,1) to (1,2).
		game.Run("press 567 82");
		game.Until(() => Game.Cell(20) == "1,2");
		game.Run("release");
		game.Until(() => Game.Plays("Idle"));
		Assert.Equal(18, Game.Center.eulerAngles.y, 1);
		Assert.Equal(18, Game.Chapay.eulerAngles.y, 1);
		Assert.Equal("1,2", Game.Cell(20));
		// R lowers the segment number: from (1,2) down the stair to (0,1), then to -1, which Cell
		// wraps to (-1 + 20) % 20 = 19. One segment of 20 is the 18 degrees checked above.
		game.Step('R');
		Assert.Equal("0,1", Game.Cell(20));
		game.Step('R');
		Assert.Equal("19,1", Game.Cell(20));
	}

	[Fact]
	public void APassageTakesHimThroughTheTowerToTheOppositeSegment()
	{
		Game game = Game.Level(3);
		Assert.Contains("picture gui_joystick_up(Clone) click 649 165 colour (1.00, 1.00, 1.00, 1.00)", game.Show());
		int walls = Shown("Walls").FindAll(shown => shown).Count;
		game.Run("press 649 165");
		// At segment 0, Cell's atan2(x, z) is 0, so z is his distance from the axis; z below 13
		// shows he has left the walkway for the passage, and the press can end.
		game.Until(() => Game.Chapay.position.z < 13);
		game.Run("release");
		game.Until(() => Game.Plays("Idle"));
		// Segment 14 of 28 lies at 14 × 360 / 28 = 180 degrees, the far side, which is why he and
		// the camera centre both face yaw 180.
		Assert.Equal("14,1", Game.Cell(28));
		Assert.Equal(180, Game.Chapay.eulerAngles.y, 1);
		Assert.InRange(new Vector3(Game.Chapay.position.x, 0, Game.Chapay.position.z).magnitude, 13.5f, 13.6f);
		Assert.Equal(180, Game.Center.eulerAngles.y, 1);
		// Facing the opposite side, as many walls are shown as at the start.
		Assert.Equal(walls, Shown("Walls").FindAll(shown => shown).Count);
	}

	[Fact]
	public void SwipesAndShowAxesTurnTheCameraAndItComesBack()
	{
		Game game = Game.Level(3);
		// A finger moved 150 pixels to the right looks left.
		string look = game.Run("press 300 300", "move 450 300", "release", "wait 3", "show");
		Assert.Contains("Center yaw 60 height 3", look);
		Assert.Contains("picture gui_joystick_right click 585 240", look);
		string back = game.Run("click 585 240", "wait 3", "show");
		Assert.Contains("Center yaw 0 height 3", back);
		Assert.DoesNotContain("picture gui_joystick_right click", back);
		// The same escape button and the same Show axis work again.
		game.Run("wait 2", "axis HorizontalShow -1", "axis HorizontalShow 0", "wait 3", "click 585 240", "wait 5");
		Assert.Equal(0, Game.Center.eulerAngles.y, 1);
		game.Run("axis HorizontalShow -1", "axis HorizontalShow 0", "wait 3");
		Assert.Equal(60, Game.Center.eulerAngles.y, 1);
		game.Run("click 585 240", "wait 3");
		game.Run("wait 2", "axis VerticalShow 1", "axis VerticalShow 0", "wait 3");
		Assert.Equal(6.9f, Game.Center.position.y, 1);
		game.Run("axis NoneShow 1", "axis NoneShow 0", "wait 3");
		Assert.Equal(3f, Game.Center.position.y, 1);
		// A swipe of 100 pixels or less turns nothing.
		Assert.Contains("Center yaw 0 height 3", game.Run("wait 2", "press 300 300", "move 400 300", "release", "wait 3", "show"));
	}

	[Fact]
	public void PauseStopsTheGameAndOffersReplayAndMenu()
	{
		Game game = Game.Level(3);
		string paused = game.Run("click 51 429", "wait 2", "show");
		Assert.Contains("label \"Game paused\"", paused);
		Assert.Contains("texture \"gui_btn_replay\" click 51 240", paused);
		Assert.Contains("texture \"gui_btn_menu\" click 51 148", paused);
		Assert.Equal(0, Time.timeScale);
		// While paused, timeScale is 0, so each frame's deltaTime (frameTime × timeScale) is 0 and
		// the clock stays at 00:00 through the 3 s wait.
		Assert.Contains("text guiTime \"00:00\"", game.Run("wait 3", "show"));
		Assert.DoesNotContain("Game paused", game.Run("click 51 332", "wait 1", "show"));
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		Assert.Contains("label \"Game paused\"", game.Run("key Escape", "wait 0.1", "show"));
		Assert.DoesNotContain("Game paused", game.Run("key Escape", "wait 0.1", "show"));
		// Only unpaused time counts: 1 s after the resume click, 0.1 s after the second Escape and
		// this 1 s make about 2.1 s, shown as 00:02.
		Assert.Contains("text guiTime \"00:02\"", game.Run("wait 1", "show"));
		// Replay starts the level again from its intro.
		Assert.Contains("picture BlackLock", game.Run("key Escape", "wait 2", "click 51 240", "show"));
		Assert.Equal("Levels", PlayerLoop.sceneName);
		Assert.Equal(1, Time.timeScale);
		game.Run("wait 6", "key Escape", "wait 2", "click 51 148", "wait 0.1");
		Assert.Equal("MainMenu", PlayerLoop.sceneName);
		// The menu comes back on the page Game.Level saved (MenuState 1 for index 3), where index
		// 3 is labelled one higher, 4, at 690 342.
		Assert.Contains("label \"4\" click 690 342", game.Show());
	}

	[Fact]
	public void TheBalconyCompletesTheLevelSavesItAndNextOpensTheFollowingOne()
	{
		Game game = Game.Level(3);
		foreach (char move in "IRRRRILLLLILLLLLLLLIRRRRRRILLLLI")
			game.Step(move);
		string over = game.Run("wait 2", "show");
		Assert.Contains("label \"complete\"", over);
		Assert.Contains("texture \"gui_btn_next\" click 523 120", over);
		Assert.Contains("banner: adverts enabled, shown", over);
		Assert.Contains(string.Format("label \"{0:00}:{1:00}\"", PlayerPrefs.GetInt("TimeLevel3") / 60, PlayerPrefs.GetInt("TimeLevel3") % 60), over);
		// Index 3 was the last of the 4 levels open by default, so completing it opens a fifth.
		Assert.Equal(5, PlayerPrefs.GetInt("NumLevelsOpen"));
		game.Run("click 523 120", "wait 0.1");
		Assert.Equal("Levels", PlayerLoop.sceneName);
		Assert.Equal(4, PlayerPrefs.GetInt("NumLevelsPlay"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void HintsPauseTheFirstLevelOfEachHalfUntilTheCrossIsTouched()
	{
		Game game = Game.Level(0);
		string hint = game.Run("wait 2", "show");
		Assert.Contains("label \"Chapay must go upward. It seems, there is a ladder at the left. Let's come closer.\"", hint);
		Assert.Contains("label \"Move the joystick to the left.\"", hint);
		Assert.Contains("texture \"gui_btn_cross\" click 749 240", hint);
		Assert.Equal(0, Time.timeScale);
		Assert.DoesNotContain("window", game.Run("click 749 240", "wait 0.1", "show"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		// The hint at the start stays shown once: walking away and back brings no window.
		game.Step('R');
		game.Step('L');
		// Level index 0 has 12 segments; R then L brings him back to segment 0, row 1, where the
		// first hint was given.
		Assert.Equal("0,1", Game.Cell(12));
		Assert.DoesNotContain("window", game.Show());
		Assert.Contains("label \"Again, two ways. The right choice - the key to success.\"", Game.Level(8).Show());
	}

	[Fact]
	public void CrowsOfTheLaterLevelsFailTheLevelWhenTheyReachChapay()
	{
		Game game = Game.Level(15);
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<Crow_base>().Length);
		game.Until(() => Game.Plays("Caught"));
		string over = game.Run("wait 2", "show");
		Assert.Contains("label \"level failed\"", over);
		Assert.Contains("texture \"gui_btn_replay\"", over);
		Assert.Contains("texture \"gui_btn_menu\"", over);
		Assert.DoesNotContain("gui_btn_next", over);
		// The dump from "crow" on is unchanged 2 s later, so the crows stop once the level has
		// failed.
		Assert.Equal(over.Substring(over.IndexOf("crow")), game.Run("wait 2", "show").Substring(over.IndexOf("crow")));
		// Levels below index 8 have no crows.
		Game.Level(7);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<Crow_base>());
	}

	[Fact]
	public void AdvertsAreHiddenInPlayAndShownOnPauseAndAtTheEnd()
	{
		Game game = Game.Level(3);
		Assert.Contains("banner: adverts enabled, hidden", game.Show());
		Assert.Contains("banner: adverts enabled, shown", game.Run("key Escape", "wait 0.1", "show"));
		Assert.Contains("banner: adverts enabled, hidden", game.Run("key Escape", "wait 0.1", "show"));
		// A press alone, with no release, on the pause window's menu button already loads the main
		// menu.
		game.Run("key Escape", "wait 2", "press 51 148");
		Assert.Equal("MainMenu", PlayerLoop.sceneName);
		Assert.False(AndroidJNI.adsEnabled);
		Assert.False(AndroidJNI.bannerShown);
	}
}

/*
 * Checks the rules beneath the jobs: level and hint matrices, Messenger, and a joystick built
 * straight from GUITextures. A few tests play through Game and force a level's end by broadcasting
 * le_Main_ControlCommand instead of walking. Messenger's listeners and mode are static, so the
 * tests that change them undo the change in finally.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
	[Fact]
	public void LevelCellsReadLeftCenterAndRightAndUnnamedCellsAreClosed()
	{
		tower_matrix level0 = new tower_matrix(0);
		// A stair between (6,1) and (5,2): up one to the right of (6,1), down one to the left of (5,2).
		tower_matrix_base low = level0.getMatrixElement(new Vector2(6, 1));
		// Right lowers the segment number, as in the walk tests: the step right of (6,1) rises to
		// (5,2), and the step left of (5,2) falls back.
		Assert.Equal(new int[] { 0, 1, 1 }, new int[] { low.StepLeft, low.StepCenter, low.StepRight });
		tower_matrix_base high = level0.getMatrixElement(new Vector2(5, 2));
		Assert.Equal(new int[] { -1, 1, 1 }, new int[] { high.StepLeft, high.StepCenter, high.StepRight });
		tower_matrix_base empty = level0.getMatrixElement(new Vector2(3, 3));
		Assert.Equal(new int[] { 10, 0, 10 }, new int[] { empty.StepLeft, empty.StepCenter, empty.StepRight });
	}

	[Fact]
	public void MessengerCallsEveryListenerUntilItIsRemovedAndRequiresOneOnlyInThatMode()
	{
		int heard = 0;
		Callback<int, int> listener = (a, b) => heard += a * b;
		Messenger<int, int>.AddListener("test_message", listener);
		Messenger<int, int>.AddListener("test_message", listener);
		Messenger<int, int>.Broadcast("test_message", 2, 3);
		// The same listener added twice is called twice, 2 × 3 = 6 each, 12 in all; after two
		// removals none is left, so the next broadcast adds nothing.
		Assert.Equal(12, heard);
		Messenger<int, int>.RemoveListener("test_message", listener);
		Messenger<int, int>.RemoveListener("test_message", listener);
		Messenger<int, int>.Broadcast("test_message", 2, 3);
		Assert.Equal(12, heard);
		try
		{
			MessengerInternal.DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;
			// With the message's listeners removed, a broadcast in REQUIRE_LISTENER mode throws;
			// the mode is static, so finally restores the default for later tests.
			Assert.Throws<InvalidOperationException>(() => Messenger.Broadcast("test_message"));
		}
		finally
		{
			MessengerInternal.DEFAULT_MODE = MessengerMode.DONT_REQUIRE_LISTENER;
		}
	}

	[Fact]
	public void AHintIsGivenOnceAndThreeHundredFiftyDegreesIsTheFirstColumn()
	{
		help_matrix hints = new help_matrix(0);
		Assert.Equal(new int[] { 13, 14 }, hints.getMatrixElement(new Vector2(350, 3)));
		// (0, 3) lies in the same first column as (350, 3), so after that hint was handed out it
		// reads {0, 0}; a fresh level 1 matrix also reads {0, 0} there.
		Assert.Equal(new int[] { 0, 0 }, hints.getMatrixElement(new Vector2(0, 3)));
		Assert.Equal(new int[] { 0, 0 }, new help_matrix(1).getMatrixElement(new Vector2(0, 3)));
	}

	[Fact]
	public void TheJoystickReadsItsZonesAndFallsBackToTheCentre()
	{
		gui_object_joystick joystick = new gui_object_joystick(new GameObject("test_joystick").AddComponent<GUITexture>());
		foreach (gui_object_joystick.State_GUI zone in Enum.GetValues(typeof(gui_object_joystick.State_GUI)))
			joystick.setExTexture(zone, new GameObject("test_zone").AddComponent<GUITexture>());
		joystick.onSetDefaultProp(new Vector2(100, 100), 20, true, true, true, false);
		Assert.True(joystick.isTouch(new Vector2(105, 95)));
		// (105, 95) is about 7 pixels from the centre, inside the radius of 20, so it counts as
		// the centre.
		Assert.Equal(gui_object_joystick.State_GUI.state_center, joystick.State);
		joystick.isTouch(new Vector2(55, 110));
		// Offsets past the radius pick a zone: (55,110) is 45 left, (140,80) is 40 right and
		// (110,150) is 50 up, with y growing upward.
		Assert.Equal(gui_object_joystick.State_GUI.state_left, joystick.State);
		joystick.isTouch(new Vector2(140, 80));
		Assert.Equal(gui_object_joystick.State_GUI.state_right, joystick.State);
		joystick.isTouch(new Vector2(110, 150));
		Assert.Equal(gui_object_joystick.State_GUI.state_up, joystick.State);
		// Down is not a zone of this joystick, and three radii off is outside it.
		Assert.True(joystick.isTouch(new Vector2(100, 50)));
		Assert.Equal(gui_object_joystick.State_GUI.state_center, joystick.State);
		// 161 is 61 pixels right of the centre, just past 3 × 20 = 60.
		Assert.False(joystick.isTouch(new Vector2(161, 100)));
	}

	[Fact]
	public void AClosedSidePlaysTheLockAndChapayStays()
	{
		Game game = Game.Level(14);
		// Index 14 (page 2, button 496 160) starts with its right zone dimmed to alpha 0.2.
		Assert.Contains("picture gui_joystick_right(Clone) click 731 82 colour (0.20, 0.20, 0.20, 0.20)", game.Show());
		game.Run("axis Horizontal 1", "wait 0.5");
		Assert.True(Game.Plays("LockRight"));
		game.Run("wait 3", "axis Horizontal 0", "wait 3");
		Assert.Equal("0,1", Game.Cell(28));
		Assert.True(Game.Plays("Idle"));
	}

	[Theory]
	[InlineData(3, 1000, 5)]
	[InlineData(2, 0, 4)]
	public void ACompletedLevelKeepsTheBestTimeAndUnlocksAfterTheLastOpenOne(int level, int savedTime, int open)
	{
		Game game = Game.Level(level, "TimeLevel" + level + " " + savedTime);
		game.Run("wait 2");
		Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Main_ControlCommand", LevelEngine_Control_GUI.le_Control_Command.cc_level_complete);
		// The clock reads "00:ss", so Substring(3) gives the seconds; "00:02", for example, gives
		// 2. The 2 s wait keeps it under a minute.
		int seconds = int.Parse(GameObject.Find("guiTime").GetComponent<GUIText>().text.Substring(3));
		// A saved 1000 gives way to the clock's ~2 s, while a saved 0 stays because it is smaller.
		// Index 3 is the last of the 4 open by default and opens a fifth; index 2 is not, so 4
		// stay open.
		Assert.Equal(Math.Min(savedTime, seconds), PlayerPrefs.GetInt("TimeLevel" + level));
		Assert.Equal(open, PlayerPrefs.GetInt("NumLevelsOpen"));
	}

	[Fact]
	public void NextAfterTheLastLevelReturnsToTheMenu()
	{
		Game game = Game.Level(15);
		Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Main_ControlCommand", LevelEngine_Control_GUI.le_Control_Command.cc_level_complete);
		game.Run("wait 0.1", "click 523 120");
		Assert.Equal("MainMenu", PlayerLoop.sceneName);
		// Index 15 has no next level: Next loads the menu, and NumLevelsOpen stays at the 16 that
		// Game.Level saved.
		Assert.Equal(15, PlayerPrefs.GetInt("NumLevelsPlay"));
		Assert.Equal(16, PlayerPrefs.GetInt("NumLevelsOpen"));
	}

	[Theory]
	[InlineData(6.5f, false, 1)]
	[InlineData(2f, false, 0)]
	[InlineData(6.5f, true, 0)]
	public void ACrowFailsTheLevelOnceWhenItReachesChapayOnTheWalkway(float chapayDistance, bool notAttack, int fails)
	{
		new Game();
		PlayerLoop.AddScene("test_crow", () =>
		{
			new GameObject("Chapay").transform.position = new Vector3(0, 1, chapayDistance);
			new GameObject("Crow").AddComponent<Crow_base>();
		});
		// LoadScene destroys the menu's root objects and holds Awake until the builder returns, so
		// the crow awakes with Chapay already placed.
		PlayerLoop.LoadScene("test_crow");
		int failed = 0;
		Callback<LevelEngine_Control_GUI.le_Control_Command> listener = cc => failed += cc == LevelEngine_Control_GUI.le_Control_Command.cc_level_failed ? 1 : 0;
		Messenger<LevelEngine_Control_GUI.le_Control_Command>.AddListener("le_Main_ControlCommand", listener);
		try
		{
			// Row 1 of a 12-segment tower, 9 from its axis, from segment 1 back over segment 0 at speed 1.
			UnityEngine.Object.FindObjectsOfType<Crow_base>()[0].Init(9, 1, 1, -1, 6, 1);
			if (notAttack) Messenger<bool>.Broadcast("Crow_NotAttack", true);
			// 150 frames of 1/30 s are 5 s of game time; the count must equal fails, so a crow
			// still touching him may not fail the level twice.
			for (int i = 0; i < 150; i++) PlayerLoop.Frame();
			Assert.Equal(fails, failed);
			Assert.InRange(GameObject.Find("Crow").transform.eulerAngles.y, 180, 270);
		}
		finally
		{
			Messenger<LevelEngine_Control_GUI.le_Control_Command>.RemoveListener("le_Main_ControlCommand", listener);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh through the example, as its start command does, and plays typed commands.
/// </summary>
public class Game
{
	StringWriter output = new StringWriter();

	// The tests read the labels in English unless they choose the system language themselves.
	static Game() { Environment.SetEnvironmentVariable("LANG", "C.UTF-8"); }

	/// <param name="prefs">"Key value" pairs saved before the start: an int, a float with a point, or a string.</param>
	public Game(params string[] prefs)
	{
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
		PlayerLoop.quit = false;
		Input.mouseHeld = false;
		Input.axes.Clear();
		AndroidJNI.adsEnabled = true;
		AndroidJNI.bannerShown = false;
		Screen.SetResolution(800, 480, true);
		PlayerPrefs.path = null;
		PlayerPrefs.DeleteAll();
		foreach (string pref in prefs)
		{
			string[] kv = pref.Split(' ');
			if (kv[1].Contains(".")) PlayerPrefs.SetFloat(kv[0], float.Parse(kv[1], CultureInfo.InvariantCulture));
			else if (char.IsDigit(kv[1][0])) PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
			else PlayerPrefs.SetString(kv[0], kv[1]);
		}
		Program.Start();
	}

	/// <summary>Opens the level from its page of the menu and plays its intro.</summary>
	public static Game Level(int index, params string[] prefs)
	{
		List<string> all = new List<string>(prefs);
		all.Add("MenuState " + (1 + index / 8));
		if (index > 3) all.Add("NumLevelsOpen 16");
		Game game = new Game(all.ToArray());
		int k = index % 8;
		game.Run("click " + (112 + 192 * (k % 4)) + " " + (k < 4 ? 320 : 160), "wait 6");
		return game;
	}

	/// <summary>Plays the commands and returns what they printed.</summary>
	public string Run(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (string c in commands)
			Program.Execute(c, output);
		return output.ToString();
	}

	public string Show() { return Run("show"); }

	/// <summary>Plays frames until the condition holds, at most a minute.</summary>
	public void Until(Func<bool> condition)
	{
		for (int i = 0; i < 1800 && !condition(); i++)
			Run("wait 0.03");
		Assert.True(condition());
	}

	public static Transform Chapay { get { return GameObject.Find("Chapay").transform; } }
	public static Transform Center { get { return GameObject.Find("Center").transform; } }
	public static bool Plays(string clip) { return Chapay.GetComponent<Animation>().IsPlaying(clip); }

	/// <summary>The segment Chapay stands over and his row.</summary>
	public static string Cell(int segments)
	{
		Vector3 p = Chapay.position;
		double segment = Math.Round(Math.Atan2(p.x, p.z) * 180 / Math.PI / (360.0 / segments));
		return (segment + segments) % segments + "," + Math.Round(p.y);
	}

	/// <summary>
	/// Walks one cell: L and R hold the Horizontal axis (L is -1), I holds Vertical, each until he
	/// starts to walk; then he is let go and sits down.
	/// </summary>
	public void Step(char move)
	{
		string axis = move == 'I' ? "Vertical" : "Horizontal";
		Vector3 start = Chapay.position;
		Run("axis " + axis + (move == 'L' ? " -1" : " 1"));
		Until(() => (Chapay.position - start).magnitude > 0.01f);
		Run("axis " + axis + " 0");
		Until(() => Plays("Idle") || Time.timeScale == 0);
	}
}

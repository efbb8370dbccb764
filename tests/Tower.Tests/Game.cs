using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh through the example, as its start command does, and plays typed commands.
/// </summary>
public class Game
{
	public StringWriter output = new StringWriter();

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
		// "Key value" pairs, saved before the game starts: an int, a float with a point, or a string.
		foreach (string pref in prefs)
		{
			string[] kv = pref.Split(' ');
			int i;
			float f;
			if (int.TryParse(kv[1], out i)) PlayerPrefs.SetInt(kv[0], i);
			else if (float.TryParse(kv[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f)) PlayerPrefs.SetFloat(kv[0], f);
			else PlayerPrefs.SetString(kv[0], kv[1]);
		}
		Program.Start();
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

	public static Transform Chapay { get { return GameObject.Find("Chapay").transform; } }
}

// The start: loads MainMenu and plays it frame by frame from typed commands, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// UTF-8 output keeps any non-ASCII text the game draws intact, whatever the console's own
		// default encoding is.
		Console.OutputEncoding = Encoding.UTF8;
		// Options come in pairs such as "--screen 1024x600" or "--prefs FILE". An unknown name is
		// skipped together with its value, and a last option with no value is ignored.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--screen")
			{
				// "1024x600" splits into 1024 and 600. A value with no 'x' or with a non-number
				// throws here, before any frame has run.
				string[] size = args[i + 1].Split('x');
				Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
			}
			else if (args[i] == "--prefs")
				PlayerPrefs.path = args[i + 1];
		}
		// Start runs after the options, so the resolution and the preferences file are already set
		// before the first frame.
		Start();
		string line;
		// Reading stops at the end of input, or once Execute reports that the run has ended.
		while ((line = Console.ReadLine()) != null)
			if (!Execute(line, Console.Out)) break;
		return 0;
	}

	/// <summary>Loads MainMenu and plays its first frame.</summary>
	public static void Start()
	{
		// The scenes are registered before the first load, so the name "MainMenu" can be found.
		Scenes.Register();
		PlayerLoop.LoadScene("MainMenu");
		// One frame is played so that GUI.drawn already holds the menu before the first command
		// arrives.
		PlayerLoop.Frame();
	}

	static void Frames(int count)
	{
		// Stops early when a frame sets quit, so "wait" never plays past the end of the run.
		for (int i = 0; i < count && !PlayerLoop.quit; i++)
			PlayerLoop.Frame();
	}

	static void Mouse(string[] w)
	{
		// The host's coordinates have their origin at the bottom left of the screen. Invariant
		// culture makes "12.5" parse the same under any locale.
		Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0);
	}

	/// <summary>Carries out one command; false once the run has ended.</summary>
	public static bool Execute(string line, TextWriter output)
	{
		// Runs of spaces or tabs count as one separator. A blank line does nothing and the run
		// goes on.
		string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		try
		{
			switch (w[0])
			{
				// A held frame records where the press happened, and the following released frame
				// is when a Button or Toggle fires. Both points must fall inside its rectangle.
				case "click": Mouse(w); Input.mouseHeld = true; Frames(1); Input.mouseHeld = false; Frames(1); break;
				// press, move and release split a click, so the mouse can move between the press
				// and the release.
				case "press": Mouse(w); Input.mouseHeld = true; Frames(1); break;
				case "move": Mouse(w); Frames(1); break;
				case "release": Input.mouseHeld = false; Frames(1); break;
				// The key counts as released only in that one frame. An unknown key name makes
				// Enum.Parse throw ArgumentException, which prints the usage line.
				case "key": Input.keyReleased = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]); Frames(1); break;
				// The axis keeps this value in later frames until "axis NAME 0" clears it.
				case "axis": Input.axes[w[1]] = float.Parse(w[2], CultureInfo.InvariantCulture); Frames(1); break;
				// Seconds become a frame count. If frameTime were 0.02, "wait 1.5" gives 75
				// frames, and "wait 0.01" gives 0.5, which rounds to even and plays 0 frames.
				case "wait": Frames((int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / PlayerLoop.frameTime)); break;
				case "show": Show(output); break;
				case "prefs":
					foreach (string key in PlayerPrefs.Lines())
						output.WriteLine(key.Replace('\t', ' '));
					break;
				// No frame is played: the flag alone ends the run below.
				case "quit": PlayerLoop.quit = true; break;
				default: output.WriteLine("unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			// Only bad arguments land here. Any other exception still propagates.
			output.WriteLine("usage: click X Y | press X Y | move X Y | release | key Escape | axis NAME VALUE | wait SECONDS | show | prefs | quit");
		}
		// "quit" is also printed when the game itself quit during a frame.
		if (PlayerLoop.quit) output.WriteLine("quit");
		return !PlayerLoop.quit;
	}

	/// <summary>
	/// Rounds to whole pixels, in the same bottom-left coordinates that Mouse reads.
	/// </summary>
	static string At(float x, float y) { return string.Format(CultureInfo.InvariantCulture, "click {0:0} {1:0}", x, y); }

	/// <summary>
	/// The edges count as on screen.
	/// </summary>
	static bool OnScreen(float x, float y) { return x >= 0 && x <= Screen.width && y >= 0 && y <= Screen.height; }

	static string Place(Transform t) { return string.Format(CultureInfo.InvariantCulture, "yaw {0:0.#} height {1:0.##}", t.eulerAngles.y, t.position.y); }

	/// <summary>What a player would see, each thing with the point to click for it; what lies off the screen is left out.</summary>
	public static void Show(TextWriter output)
	{
		output.WriteLine(string.Format(CultureInfo.InvariantCulture, "scene {0}, {1:0.00} s", PlayerLoop.sceneName, PlayerLoop.time));
		output.WriteLine("banner: adverts " + (AndroidJNI.adsEnabled ? "enabled" : "disabled") + ", " + (AndroidJNI.bannerShown ? "shown" : "hidden"));
		GUI.Drawn last = null;
		foreach (GUI.Drawn d in GUI.drawn)
		{
			// GUI rectangles have their origin at the top left, so the centre is flipped. A rect
			// with y 100 and height 60 on a 480-pixel screen gives y = 480 - 100 - 30 = 350.
			float x = d.rect.x + d.rect.width / 2, y = Screen.height - d.rect.y - d.rect.height / 2;
			// A label drawn twice in a row is its shadow and itself: it is printed once.
			if (OnScreen(x, y) && !(last != null && d.kind == "label" && last.kind == "label" && last.text == d.text))
				output.WriteLine(d.kind + " \"" + d.text + "\" " + At(x, y));
			// last moves on even for skipped items, so a shadow is compared only with the item
			// drawn just before it.
			last = d;
		}
		foreach (GUITexture t in UnityEngine.Object.FindObjectsOfType<GUITexture>())
		{
			// pixelInset already has its origin at the bottom left, so no flip is needed.
			float x = t.pixelInset.x + t.pixelInset.width / 2, y = t.pixelInset.y + t.pixelInset.height / 2;
			if (t.enabled && OnScreen(x, y))
				output.WriteLine("picture " + t.gameObject.name + " " + At(x, y) + " colour " + t.color);
		}
		foreach (GUIText t in UnityEngine.Object.FindObjectsOfType<GUIText>())
			if (t.enabled)
				output.WriteLine("text " + t.gameObject.name + " \"" + t.text + "\"");
		// The lines below look up objects that only Scenes.LevelsScene builds.
		if (PlayerLoop.sceneName != "Levels") return;
		output.WriteLine("Chapay " + Place(GameObject.Find("Chapay").transform));
		output.WriteLine("Center " + Place(GameObject.Find("Center").transform));
		foreach (Crow_base crow in UnityEngine.Object.FindObjectsOfType<Crow_base>())
			output.WriteLine("crow " + crow.gameObject.name + " " + Place(crow.transform));
		foreach (string tag in new string[] { "Walls", "Plato_Stupen", "Clouds", "Ground" })
		{
			int shown = 0, hidden = 0;
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
				if (go.renderer.enabled) shown++; else hidden++;
			output.WriteLine(tag + ": " + shown + " shown, " + hidden + " hidden");
		}
	}
}

// The engine's part of the game: builds the MainMenu and Levels scenes in code, with only the objects
// that the scripts look up. Every texture and clip is a blank placeholder.
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// These names must match the strings passed to PlayerLoop.LoadScene, such as "MainMenu" in
	/// Program.Start.
	/// </summary>
	public static void Register()
	{
		PlayerLoop.AddScene("MainMenu", MainMenuScene);
		PlayerLoop.AddScene("Levels", LevelsScene);
	}

	/// <summary>
	/// Only tagged objects get a Renderer, so Program.Show can count them as shown or hidden.
	/// </summary>
	static GameObject Make(string name, Transform parent, string tag)
	{
		GameObject go = new GameObject(name);
		// The parent is set while the object still sits at the world origin, and the parent setter
		// keeps that world position.
		if (parent != null) go.transform.parent = parent;
		if (tag != null)
		{
			go.tag = tag;
			go.AddComponent<Renderer>();
		}
		return go;
	}

	/// <summary>
	/// Every inset starts at 0,0. A 200x60 button is therefore printed at its centre, 100,30, until
	/// a script moves it.
	/// </summary>
	static GUITexture Picture(string name, Transform parent, Rect inset)
	{
		GUITexture t = Make(name, parent, null).AddComponent<GUITexture>();
		// The texture takes the object's name, so anything that draws it shows that name.
		t.texture = new Texture { name = name };
		t.pixelInset = inset;
		return t;
	}

	static GUIStyle Style(Color color)
	{
		GUIStyle style = new GUIStyle();
		style.normal.textColor = color;
		return style;
	}

	static void MainMenuScene()
	{
		GameObject menu = Make("Menu", null, null);
		MainMenu script = menu.AddComponent<MainMenu>();
		script._gui_skin = new GUISkin();
		// One style object fills all three fields, so a change through any of them shows in all
		// three.
		script._styleLabels_20 = script._styleLabels_30 = script._styleLabels_40 = Style(Color.black);
		menu.AddComponent<RecScript>();
		Picture("MenuBackground", null, new Rect(0, 0, 1440, 480));
		Picture("NameGame", null, new Rect(0, 0, 480, 160));
		Picture("ButtonMenu", null, new Rect(0, 0, 200, 60));
		// The level buttons' templates are never shown themselves.
		Picture("ButtonLevelOpen", null, new Rect(0, 0, 96, 96)).enabled = false;
		Picture("ButtonLevelClose", null, new Rect(0, 0, 96, 96)).enabled = false;
		Picture("PreloadAnim", null, new Rect(0, 0, 128, 96));
	}

	static void LevelsScene()
	{
		GameObject level = Make("Level", null, null);
		// The three level engine scripts share one object.
		level.AddComponent<LevelEngine_Main>();
		level.AddComponent<LevelEngine_Tower>();
		level.AddComponent<LevelEngine_Nature>();

		GameObject center = Make("Center", null, null);
		center.AddComponent<LevelEngine_Center>();
		// The camera stands outside the tower and looks back at it.
		Transform camera = Make("Camera", center.transform, null).transform;
		// The camera is 30 units out along Center's local z and is turned 180 degrees, so it faces
		// back toward Center's origin.
		camera.localPosition = new Vector3(0, 1, 30);
		camera.localRotation = Quaternion.Euler(0, 180, 0);

		GameObject chapay = Make("Chapay", null, null);
		chapay.transform.position = new Vector3(0, 1, 0);
		LevelEngine_Chapay hero = chapay.AddComponent<LevelEngine_Chapay>();
		Animation animation = chapay.AddComponent<Animation>();
		// Each public AnimationClip field of LevelEngine_Chapay gets a 1-second clip named after
		// the field without its first two characters. The clip is added to the Animation under
		// that same name, so Play with the clip's name finds it.
		foreach (FieldInfo f in typeof(LevelEngine_Chapay).GetFields())
		{
			if (f.FieldType != typeof(AnimationClip)) continue;
			AnimationClip clip = new AnimationClip { name = f.Name.Substring(2), length = 1 };
			f.SetValue(hero, clip);
			animation.AddClip(clip, clip.name);
		}

		Make("guiTime", null, null).AddComponent<GUIText>();
		// An opaque black picture that covers the whole default 800x480 screen.
		Picture("BlackLock", null, new Rect(0, 0, 800, 480)).color = new Color(0, 0, 0, 1);

		GameObject controller = Make("Hero Controller", null, null);
		LevelEngine_Control_GUI gui = controller.AddComponent<LevelEngine_Control_GUI>();
		gui._gui_skin = new GUISkin();
		gui._styleLabels_20 = gui._styleLabels_30 = gui._styleLabels_40 = Style(Color.white);
		controller.AddComponent<LevelEngine_Control_Key>();
		// Eleven 64x64 pictures at 0,0, children of the controller.
		foreach (string name in new string[] { "gui_joystick", "gui_joystick_center", "gui_joystick_left", "gui_joystick_right",
			"gui_joystick_up", "gui_joystick_down", "gui_btn_pause", "gui_btn_replay", "gui_btn_menu", "gui_btn_next", "gui_btn_cross" })
			Picture(name, controller.transform, new Rect(0, 0, 64, 64));

		Transform tower = Make("Tower", null, null).transform;
		// Four sizes, each giving a Plato and a Stupen, make 8 objects tagged Plato_Stupen.
		foreach (string size in new string[] { "12", "20", "28", "36" })
		{
			Make("Plato_" + size + "s", tower, "Plato_Stupen");
			Make("Stupen_" + size + "s", tower, "Plato_Stupen");
		}
		// 8 wall segments and 8 sides, plus Karniz below, make 17 objects tagged Walls.
		for (int i = 1; i <= 8; i++)
		{
			Make("Wall_segment_0" + i, tower, "Walls");
			Make("Prohod_Bort_0" + i, tower, "Walls");
		}
		Make("Karniz", tower, "Walls");
		// These objects are untagged, so they have no Renderer and Show does not count them.
		foreach (string name in new string[] { "Prohod_Balka_01", "Prohod_Flor_01", "Prohod_Shadow_01", "Perila_18d" })
			Make(name, tower, null);

		Transform nature = Make("Nature", null, null).transform;
		// Four clouds are made, all tagged Clouds.
		for (int i = 1; i <= 4; i++)
			Make("Cloud_0" + i, nature, "Clouds");
		foreach (string name in new string[] { "Pano_01", "Pano_02", "Polana" })
			Make(name, nature, null);
		Make("Ground", null, "Ground");

		// A single crow, which stays idle until its Init is called.
		Make("Crow_01", null, null).AddComponent<Crow_base>();
	}
}

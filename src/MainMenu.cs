/*
 * Runs the game's title menu. It reads settings from PlayerPrefs and writes defaults for any that
 * are missing. It builds animated GUITexture buttons wrapped in gui_object_browse and moves
 * between a main screen, two pages of level buttons and a settings screen. Update reads Escape,
 * the first touch or the left mouse button and, when no dialog or load is showing, sets _menuState
 * and _menuChange and calls an on...Open or on...Close helper that only assigns target states.
 * OnGUI then advances those state-driven slides on each pass until a marker object turns active,
 * draws shadowed labels over the textures and shows the exit, language, reset and loading windows.
 * Picking a level saves its index and loads the "Levels" scene asynchronously.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects scene objects named MenuBackground, NameGame, ButtonMenu, ButtonLevelOpen,
/// ButtonLevelClose and PreloadAnim, each carrying a GUITexture. GameObject.Find returns null when
/// an object is missing, and the GetComponent call that follows then throws.
/// </summary>
public class MainMenu : MonoBehaviour
{
	// global vars
	
	private enum Menu_State
	{
		/// <summary>
		/// Values 0, 1 and 2 are the only ones written to and read back from the MenuState key. A
		/// restart therefore reopens the main screen or either level page, but never settings.
		/// </summary>
		ms_main = 0,
		ms_levels_01 = 1,
		ms_levels_02 = 2,
		ms_settings = 11,
		ms_state_change = 10,
	};
	
	/// <summary>
	/// Names the slide OnGUI is driving: mc_close leaves the main screen, mc_open returns to it,
	/// mc_open2 and mc_close2 move between the two level pages, and mc_complete means no slide is
	/// running.
	/// </summary>
	private enum Menu_Change
	{
		mc_complete = 0,
		mc_open = 1,
		mc_close = 2,
		mc_open2 = 3,
		mc_close2 = 4,
	};
	
	/// <summary>
	/// Decides where input goes and which screen is shown or being slid to. It starts as ms_main
	/// because enum fields default to zero, and it keeps that value when a stored MenuState matches
	/// no case.
	/// </summary>
	private Menu_State _menuState;
	/// <summary>
	/// Defaults to mc_complete, so nothing animates on the first OnGUI pass; Start places every
	/// object directly at its resting spot instead.
	/// </summary>
	private Menu_Change _menuChange;
	
	/// <summary>
	/// Written to ReleaseVer on every Awake; nothing in this class reads it back.
	/// </summary>
	private static int RELEASE_VER = 2;
	/// <summary>
	/// Fixed count of level buttons; setButtonLevels and the layout code index exactly 16 entries.
	/// </summary>
	private static int NUM_LEVELS_ALL = 16;
	/// <summary>
	/// Minimum unlocked count: a stored NumLevelsOpen below 4 is raised to 4 on every Awake.
	/// </summary>
	private static int NUM_LEVELS_OPEN = 4;

	/// <summary>
	/// Dialog flags. Each one shows its GUI.Window in OnGUI and, while true, blocks touch input;
	/// _isLoading also makes Escape do nothing on the level pages.
	/// </summary>
	private bool _doExit,
				 _selectedLanguage,
				 _isLoading,
				 _resetRecords;

	/// <summary>
	/// Two-letter code passed to local_lang_array; only "en" and "ru" are ever assigned in this
	/// class.
	/// </summary>
	private String _lang = "en";

	/// <summary>
	/// Sprite sheet taken from the PreloadAnim object before that object is destroyed; onLoadWindow
	/// draws one 1/8 by 1/8 cell of it per frame step.
	/// </summary>
	private Texture prAnimTex;

	/// <summary>
	/// Computed once in Start from the screen size. The reset dialog reuses the exit rectangle, and
	/// the load rectangle covers the whole screen.
	/// </summary>
	private Rect _rectExitWindow,
				 _rectLanguageWindow,
				 _rectLoadWindow;

	/// <summary>
	/// Set in the inspector and applied to GUI.skin at the top of every OnGUI pass, so the windows
	/// and their buttons use it.
	/// </summary>
	public GUISkin _gui_skin;

	// global objects
	//
	private float gameSpeed = 1f;

	/// <summary>
	/// Localised strings looked up by number through getReturnArray. It is rebuilt whenever the
	/// language changes, so the labels switch on the next OnGUI pass.
	/// </summary>
	private local_lang_array _langArray;

	/// <summary>
	/// Single animated widgets; btnBack is shared by the level pages and the settings screen.
	/// </summary>
	private gui_object_browse	menuBackground,
								nameGame,
								btnPlay,
								btnSettings,
								btnExit,
								btnBack,
								btnMore;

	/// <summary>
	/// Sixteen level buttons: indices 0-7 form page one and 8-15 form page two, both laid out on
	/// the same 4 by 2 grid.
	/// </summary>
	private gui_object_browse[] btnLvls;

	/// <summary>
	/// Settings-screen buttons; they wait off the right edge until the settings screen opens.
	/// </summary>
	private gui_object_browse	btnClean,
								btnLang,
								btnGameSpeed;

	/// <summary>
	/// _numLevelsOpen counts unlocked levels starting from index 0. _numLevelsPlay is the
	/// zero-based index of the chosen level and is saved as NumLevelsPlay.
	/// </summary>
	private int	_numLevelsAll,
				_numLevelsOpen = 1,
				_numLevelsPlay;

	/// <summary>
	/// Built in Start from one of the three size styles below. White text is drawn over a black
	/// copy shifted 2 pixels, and the grey style marks the More label while page two is showing.
	/// </summary>
	private GUIStyle	_styleLabelsBlack,
						_styleLabelsWhite,
						_styleLabelsGrey;


	/// <summary>
	/// Inspector styles for small, medium and large screens; Start picks one by Screen.height.
	/// </summary>
	public GUIStyle 	_styleLabels_20,
						_styleLabels_30,
						_styleLabels_40;

	/// <summary>
	/// 64 texture-coordinate rectangles, one per cell of the 8 by 8 preload sheet.
	/// </summary>
	private Rect[] arrRectPrAnim;

	/// <summary>
	/// Countdown to the next frame and its reset value, in seconds. At 0.05 s per frame the 64
	/// frames loop every 3.2 s.
	/// </summary>
	private float prAnimTimeLeft = 0.05f,
				  prAnimUpdateInterval = 0.05f;
	/// <summary>
	/// Index into arrRectPrAnim, wrapped from 63 back to 0.
	/// </summary>
	private int prAnimNum;


	private void Awake()
	{
		// Settings are loaded here, before Start, so _menuState, _numLevelsOpen and _langArray are
		// ready when Start builds and places the buttons.
		setPlayerPrefs();
	}

	/// <summary>
	/// Reads each stored setting into its field and writes a default for any missing key, then
	/// saves once and builds the string table. The reset dialog also calls it after wiping
	/// PlayerPrefs; there the missing keys make it write defaults taken from the current field
	/// values.
	/// </summary>
	private void setPlayerPrefs()
	{
		// Written unconditionally, unlike the keys below.
		PlayerPrefs.SetInt("ReleaseVer", RELEASE_VER);

		// On a first launch it picks Russian when the device reports it and English otherwise.
		// After that the stored choice wins over the system language.
		if (!PlayerPrefs.HasKey("Language"))
		{
			if (Application.systemLanguage == SystemLanguage.Russian)
			{
				_lang = "ru";
			}
			PlayerPrefs.SetString("Language", _lang);
		}
		else
		{
			_lang = PlayerPrefs.GetString("Language");
		}

		if (!PlayerPrefs.HasKey("MenuState"))
		{
			PlayerPrefs.SetInt("MenuState", (int)Menu_State.ms_main);
		}
		else
		{
			// A stored value other than 0, 1 or 2 leaves _menuState unchanged, so the main screen
			// opens.
			int i_menustate = PlayerPrefs.GetInt("MenuState");
			switch (i_menustate)
			{
			case (int)Menu_State.ms_main:
				_menuState = Menu_State.ms_main;
				break;
			case (int)Menu_State.ms_levels_01:
				_menuState = Menu_State.ms_levels_01;
				break;
			case (int)Menu_State.ms_levels_02:
				_menuState = Menu_State.ms_levels_02;
				break;
			}
		}

		// The total is not read from storage; it is forced to 16 and written out on every launch.
		_numLevelsAll = NUM_LEVELS_ALL;
		PlayerPrefs.SetInt("NumLevelsAll", _numLevelsAll);

		// для обновления уровней
		if (PlayerPrefs.HasKey("NumLevelsOpen"))
		{
			_numLevelsOpen = PlayerPrefs.GetInt("NumLevelsOpen");
		}
		// Keeps at least 4 levels unlocked. A stored 1, or a missing key with the field default of
		// 1, becomes 4 and is written back, while a stored 9 stays 9.
		if (_numLevelsOpen < NUM_LEVELS_OPEN)
		{
			_numLevelsOpen = NUM_LEVELS_OPEN;
			PlayerPrefs.SetInt("NumLevelsOpen", _numLevelsOpen);
		}

		// Defaults to level index 0 when no level has been chosen yet.
		if (PlayerPrefs.HasKey("NumLevelsPlay"))
		{
			_numLevelsPlay = PlayerPrefs.GetInt("NumLevelsPlay");
		}
		else
		{
			_numLevelsPlay = 0;
			PlayerPrefs.SetInt("NumLevelsPlay", _numLevelsPlay);
		}

		// если нет игровой скорости, то установить (актуально для новой версии)
		if (PlayerPrefs.HasKey("GameSpeed"))
		{
			gameSpeed = PlayerPrefs.GetFloat("GameSpeed");
		}
		else
		{
			// Missing key: the current field value is stored, which is 1 on a first launch or the
			// existing speed after a reset.
			PlayerPrefs.SetFloat("GameSpeed", gameSpeed);
		}

		PlayerPrefs.Save();

		// Built last so it uses the language resolved above.
		_langArray = new local_lang_array(_lang);
	}

	/// <summary>
	/// Creates and positions every widget for the restored screen, so it relies on Awake having
	/// already set _menuState, _numLevelsOpen and _langArray.
	/// </summary>
	private void Start()
	{
		// Font size follows screen height: below 420 uses the 20 style, 420 to 519 the 30 style,
		// and 520 or more the 40 style. For example, 480 gives the 30 style.
		if (Screen.height < 420)
		{
			_styleLabelsBlack = new GUIStyle(_styleLabels_20);
		}
		else
		if (Screen.height < 520)
		{
			_styleLabelsBlack = new GUIStyle(_styleLabels_30);
		}
		else
		{
			_styleLabelsBlack = new GUIStyle(_styleLabels_40);
		}

		// The copies share the chosen font and differ only in colour; the grey one is also half
		// transparent.
		_styleLabelsWhite = new GUIStyle(_styleLabelsBlack);
		_styleLabelsWhite.normal.textColor = new Color(1f, 1f, 1f);

		_styleLabelsGrey = new GUIStyle(_styleLabelsBlack);
		_styleLabelsGrey.normal.textColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		// The divisions are between ints, so they round down. At 800x480, for example, the exit
		// window is (66, 160, 665, 160).
		_rectExitWindow = new Rect(Screen.width/12, Screen.height/6*2, Screen.width/6*5, Screen.height/6*2);
		// At 800x480 the language dialog is (133, 120, 532, 240), centred on the screen.
		_rectLanguageWindow = new Rect(Screen.width/6, Screen.height/4, Screen.width/3*2, Screen.height/2);
		_rectLoadWindow = new Rect(0, 0, Screen.width, Screen.height);

		// установить экранные объекты
		//
		menuBackground = new gui_object_browse(GameObject.Find("MenuBackground").GetComponent<GUITexture>());
		nameGame = new gui_object_browse(GameObject.Find("NameGame").GetComponent<GUITexture>());
		// The artwork is laid out for a 480-pixel-high screen. On other heights the background
		// becomes 1440 wide scaled by the height ratio (720 high gives 2160 by 720), and the title
		// is scaled by the same ratio keeping its aspect.
		if (Screen.height != 480)
		{
			int height, width;
			height = Screen.height;
			width = (int)(Screen.height/480f*1440f);

			menuBackground.SetTextureDif = new Vector2(width, height);

			height = (int)(nameGame.Height/480f*Screen.height);
			width = (int)(height/nameGame.Height*nameGame.Width);
			nameGame.SetTextureDif = new Vector2(width, height);
		}
		// The background's two centres lie a third of its width apart around the screen centre, so
		// it shifts sideways rather than leaving the screen. The title's first centre is one
		// screen width left of its second.
		menuBackground.onSetDefaultProp(new Vector2(Screen.width/2 - menuBackground.Width/6, Screen.height/2), new Vector2(Screen.width/2 + menuBackground.Width/6, Screen.height/2), new Vector2(menuBackground.Width/4, 0));
		nameGame.onSetDefaultProp(new Vector2(-Screen.width + nameGame.Width/2f, Screen.height - nameGame.Height/2f), new Vector2(nameGame.Width/2f, Screen.height - nameGame.Height/2f), new Vector2(Screen.width, 0f));
		
		// The ButtonMenu texture is the template: every menu and settings button is a clone of it,
		// except btnBack, which wraps the template object itself.
		GUITexture tmp_button = GameObject.Find("ButtonMenu").GetComponent<GUITexture>();
		
		btnPlay = new gui_object_browse((GUITexture)Instantiate(tmp_button));
		btnSettings = new gui_object_browse((GUITexture)Instantiate(tmp_button));
		btnExit = new gui_object_browse((GUITexture)Instantiate(tmp_button));
		btnMore = new gui_object_browse((GUITexture)Instantiate(tmp_button));
		btnBack = new gui_object_browse(tmp_button);
		
		btnClean = new gui_object_browse((GUITexture)Instantiate(tmp_button));
		btnLang = new gui_object_browse((GUITexture)Instantiate(tmp_button));
		btnGameSpeed = new gui_object_browse((GUITexture)Instantiate(tmp_button));
		
		// Level buttons must exist before the switch below, which indexes all 16.
		setButtonLevels();
		
		// Menu buttons are a quarter of the screen wide and an eighth high; settings buttons use
		// half the width.
		Vector2 v2_btn_menu = new Vector2(Screen.width / 4, Screen.height / 8);
		btnPlay.SetTextureDif = v2_btn_menu;
		// The first centre is off the left edge and the second on screen. For example, at 800 wide
		// with a button width of 200 it runs from x -166 to 632, because the int divisions round
		// 800/3 down to 266.
		btnPlay.onSetDefaultProp(new Vector2(-Screen.width/3 + btnPlay.Width/2, Screen.height/4*3), new Vector2(Screen.width/3*2 + btnPlay.Width/2, Screen.height/4*3), new Vector2(Screen.width, 0));
		btnSettings.SetTextureDif = v2_btn_menu;
		btnSettings.onSetDefaultProp(new Vector2(-Screen.width/3 + btnSettings.Width/2, Screen.height/2), new Vector2(Screen.width/3*2 + btnSettings.Width/2, Screen.height/2), new Vector2(Screen.width, 0));
		btnExit.SetTextureDif = v2_btn_menu;
		btnExit.onSetDefaultProp(new Vector2(-Screen.width/3 + btnExit.Width/2, Screen.height/4), new Vector2(Screen.width/3*2 + btnExit.Width/2, Screen.height/4), new Vector2(Screen.width, 0));
		
		btnBack.SetTextureDif = v2_btn_menu;
		// Back rests 10 pixels in from the left edge and its first centre is one screen width
		// further right; More rests 10 pixels in from the right edge and is offset the same way.
		btnBack.onSetDefaultProp(new Vector2(Screen.width + btnBack.Width/2f + 10, btnBack.Height/2f + 10), new Vector2(btnBack.Width/2f + 10, btnBack.Height/2f + 10), new Vector2(-Screen.width, 0));
		btnMore.SetTextureDif = v2_btn_menu;
		btnMore.onSetDefaultProp(new Vector2(Screen.width*2 - btnMore.Width/2f - 10, btnMore.Height/2f + 10), new Vector2(Screen.width - btnMore.Width/2f - 10, btnMore.Height/2f + 10), new Vector2(-Screen.width, 0));

		Vector2 v2_btn_set = new Vector2(Screen.width/2, Screen.height/8);
		btnGameSpeed.SetTextureDif = v2_btn_set;
		// Settings buttons rest centred at three heights, and their first centres lie half a
		// screen beyond the right edge.
		btnGameSpeed.onSetDefaultProp(new Vector2(Screen.width * 1.5f, Screen.height/4*3), new Vector2(Screen.width/2, Screen.height/4*3), new Vector2(-Screen.width, 0));
		btnClean.SetTextureDif = v2_btn_set;
		btnClean.onSetDefaultProp(new Vector2(Screen.width * 1.5f, Screen.height/4*2), new Vector2(Screen.width/2, Screen.height/4*2), new Vector2(-Screen.width, 0));
		btnLang.SetTextureDif = v2_btn_set;
		btnLang.onSetDefaultProp(new Vector2(Screen.width * 1.5f, Screen.height/4), new Vector2(Screen.width/2, Screen.height/4), new Vector2(-Screen.width, 0));
		
		// Places everything instantly for the restored screen, with no slide. ms_settings is never
		// restored, so it has no case.
		switch (_menuState)
		{
		case Menu_State.ms_main:
			menuBackground.Center = menuBackground.CenterDestanation;
			menuBackground.State = gui_object_browse.State_GUI.state_active;
			nameGame.Center = nameGame.CenterDestanation;
			nameGame.State = gui_object_browse.State_GUI.state_active;
			
			btnPlay.Center = btnPlay.CenterDestanation;
			btnPlay.State = gui_object_browse.State_GUI.state_active;
			btnSettings.Center = btnSettings.CenterDestanation;
			btnSettings.State = gui_object_browse.State_GUI.state_active;
			btnExit.Center = btnExit.CenterDestanation;
			btnExit.State = gui_object_browse.State_GUI.state_active;
			
			btnBack.Center = btnBack.CenterDefault;
			btnMore.Center = btnMore.CenterDefault;
			// One loop covers both pages through i and i+8.
			for (int i = 0; i < 8; i++)
			{
				btnLvls[i].Center = btnLvls[i].CenterDefault;
				btnLvls[i+8].Center = btnLvls[i+8].CenterDefault;
			}
			break;

		case Menu_State.ms_levels_01:
			menuBackground.Center = menuBackground.CenterDefault;
			menuBackground.State = gui_object_browse.State_GUI.state_active;
			nameGame.Center = nameGame.CenterDefault;
			nameGame.State = gui_object_browse.State_GUI.state_deactive;

			btnPlay.Center = btnPlay.CenterDefault;
			btnPlay.State = gui_object_browse.State_GUI.state_deactive;
			btnSettings.Center = btnSettings.CenterDefault;
			btnSettings.State = gui_object_browse.State_GUI.state_deactive;
			btnExit.Center = btnExit.CenterDefault;
			btnExit.State = gui_object_browse.State_GUI.state_deactive;

			btnBack.Center = btnBack.CenterDestanation;
			btnBack.State = gui_object_browse.State_GUI.state_active;
			btnMore.Center = btnMore.CenterDestanation;
			btnMore.State = gui_object_browse.State_GUI.state_active;
			for (int i = 0; i < 8; i++)
			{
				btnLvls[i].Center = btnLvls[i].CenterDestanation;
				btnLvls[i].State = gui_object_browse.State_GUI.state_active;
				btnLvls[i+8].Center = btnLvls[i+8].CenterDefault;
				btnLvls[i+8].State = gui_object_browse.State_GUI.state_deactive;
			}
			break;
			
		case Menu_State.ms_levels_02:
			menuBackground.Center = menuBackground.CenterDefault;
			menuBackground.State = gui_object_browse.State_GUI.state_active;
			nameGame.Center = nameGame.CenterDefault;
			nameGame.State = gui_object_browse.State_GUI.state_deactive;

			btnPlay.Center = btnPlay.CenterDefault;
			btnPlay.State = gui_object_browse.State_GUI.state_deactive;
			btnSettings.Center = btnSettings.CenterDefault;
			btnSettings.State = gui_object_browse.State_GUI.state_deactive;
			btnExit.Center = btnExit.CenterDefault;
			btnExit.State = gui_object_browse.State_GUI.state_deactive;

			btnBack.Center = btnBack.CenterDestanation;
			btnBack.State = gui_object_browse.State_GUI.state_active;
			btnMore.Center = btnMore.CenterDestanation;
			btnMore.State = gui_object_browse.State_GUI.state_active;
			for (int i = 0; i < 8; i++)
			{
				// On page two, page one is parked at its second destination in state_deactive2;
				// mc_close2 later brings it back through onOpen2.
				btnLvls[i].Center = btnLvls[i].CenterDestanation2;
				btnLvls[i].State = gui_object_browse.State_GUI.state_deactive2;
				btnLvls[i+8].Center = btnLvls[i+8].CenterDestanation;
				btnLvls[i+8].State = gui_object_browse.State_GUI.state_active;
			}
			break;
		}

		// preload
		GameObject go_preload = GameObject.Find("PreloadAnim");
		// Only the texture is kept; the scene object is destroyed so it no longer shows on screen.
		prAnimTex = go_preload.GetComponent<GUITexture>().texture;
		Destroy(go_preload);

		arrRectPrAnim = new Rect[64];
		for (int j = 0; j < 8; j++)
		{
			for (int i = 0; i < 8; i++)
			{
				// Cells are counted left to right and top to bottom, but texture coordinates start
				// at the bottom, so row j has y = 1 - (j+1)/8. Frame 9 (i=1, j=1) is (0.125, 0.75,
				// 0.125, 0.125).
				arrRectPrAnim[j*8+i] = new Rect(i*0.125f, 1 - (j+1)*0.125f, 0.125f, 0.125f);
			}
		}
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}
	
	/// <summary>
	/// Handles the back key and the first press of a touch or click. It only changes state and
	/// starts transitions; OnGUI does the animation.
	/// </summary>
	void Update()
	{
		
		// Escape steps back one screen: main toggles the exit dialog, page one goes to main, page
		// two to page one, and settings to main. The level pages ignore it while loading, and
		// settings ignores it while a dialog is open.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			switch (_menuState)
			{
			case Menu_State.ms_main:
				_doExit = !_doExit;
				break;
				
			case Menu_State.ms_levels_01:
				if (!_isLoading)
				{
					_menuState = Menu_State.ms_main;
					// Level-page positions are saved so that returning to this scene reopens the
					// same page; the settings screen is never saved.
					PlayerPrefs.SetInt("MenuState", (int)_menuState);
					PlayerPrefs.Save();
					
					_menuChange = Menu_Change.mc_open;
					
					onLevelsClose();
				}
				break;
				
			case Menu_State.ms_levels_02:
				if (!_isLoading)
				{
					_menuState = Menu_State.ms_levels_01;
					PlayerPrefs.SetInt("MenuState", (int)_menuState);
					PlayerPrefs.Save();
					
					_menuChange = Menu_Change.mc_close2;
					
					onLevelsClose2();
				}
				break;
				
			case Menu_State.ms_settings:
				if (!_selectedLanguage && !_resetRecords)
				{
					_menuState = Menu_State.ms_main;
					_menuChange = Menu_Change.mc_open;
					
					onSettingsClose();
				}
				break;
			}
		}
		
		// Touch takes priority over the mouse, and only the first touch is read.
		int	_touchCount = Input.touchCount;
		if (_touchCount > 0 || Input.GetMouseButton(0))
		{
			Touch	pTouch;
			Vector2	touchPos;
			bool	bTouch = false;
			
			if (_touchCount > 0)
			{
				pTouch = Input.GetTouch(0);
				touchPos = pTouch.position;
				// Acts only on the frame the finger lands, so holding a finger down does not
				// repeat a press.
				if (pTouch.phase == TouchPhase.Began)
				{
					bTouch = true;
				}
			}
			else
			{
				Vector3	mousePos;
				
				mousePos = Input.mousePosition;
				touchPos = new Vector2(mousePos.x, mousePos.y);
				
				// Same rule for the mouse: GetMouseButton keeps this block running while the
				// button is held, but only GetMouseButtonDown registers a press.
				if (Input.GetMouseButtonDown(0))
				{
					bTouch = true;
				}
			}
			
			if (bTouch)
			{
				// Any open dialog or a load in progress swallows presses.
				if (!_doExit &&
				    !_selectedLanguage &&
				    !_isLoading &&
				    !_resetRecords)
				{
					switch (_menuState)
					{
					case Menu_State.ms_main:
						if (btnPlay.isTouch(touchPos))
						{
							_menuState = Menu_State.ms_levels_01;
							PlayerPrefs.SetInt("MenuState", (int)_menuState);
							PlayerPrefs.Save();
							
							_menuChange = Menu_Change.mc_close;
							
							onMenuClose();
						}
						if (btnSettings.isTouch(touchPos))
						{
							_menuState = Menu_State.ms_settings;
							_menuChange = Menu_Change.mc_close;
							
							onMenuClose();
						}
						if (btnExit.isTouch(touchPos))
						{
							_doExit = true;
						}
						break;
						
					case Menu_State.ms_levels_01:
						if (btnBack.isTouch(touchPos))
						{
							_menuState = Menu_State.ms_main;
							PlayerPrefs.SetInt("MenuState", (int)_menuState);
							PlayerPrefs.Save();
							
							_menuChange = Menu_Change.mc_open;
							
							onLevelsClose();
						}
						if (btnMore.isTouch(touchPos))
						{
							_menuState = Menu_State.ms_levels_02;
							PlayerPrefs.SetInt("MenuState", (int)_menuState);
							PlayerPrefs.Save();
							
							_menuChange = Menu_Change.mc_open2;
							
							onLevelsOpen2();
						}
						// Only unlocked indices are hit-tested, so a locked button does nothing. A
						// hit stores the index and starts the load.
						for (int i = 0; i < _numLevelsOpen; i++)
						{
							if (btnLvls[i].isTouch(touchPos))
							{
								_numLevelsPlay = i;
								
								onPreLoad();
							}
						}
						break;
						
					case Menu_State.ms_levels_02:
						if (btnBack.isTouch(touchPos))
						{
							_menuState = Menu_State.ms_levels_01;
							PlayerPrefs.SetInt("MenuState", (int)_menuState);
							PlayerPrefs.Save();
							
							_menuChange = Menu_Change.mc_close2;
							
							onLevelsClose2();
						}
						for (int i = 0; i < _numLevelsOpen; i++)
						{
							if (btnLvls[i].isTouch(touchPos))
							{
								_numLevelsPlay = i;
								
								onPreLoad();
							}
						}
						break;
						
					case Menu_State.ms_settings:
						if (btnBack.isTouch(touchPos))
						{

							_menuState = Menu_State.ms_main;
							_menuChange = Menu_Change.mc_open;
							
							onSettingsClose();
						}
						if (btnGameSpeed.isTouch(touchPos))
						{
							// Speed flips between 1 and 2.2 and is saved at once; any stored value
							// other than 1 switches to 1.
							if (gameSpeed == 1f)
							{
								gameSpeed = 2.2f;
							}
							else
							{
								gameSpeed = 1f;
							}
							PlayerPrefs.SetFloat("GameSpeed", gameSpeed);
							PlayerPrefs.Save();
						}
						if (btnClean.isTouch(touchPos))
						{
							// Only opens the reset dialog; nothing is wiped until the dialog is
							// confirmed.
							_resetRecords = true;
						}
						if (btnLang.isTouch(touchPos))
						{
							_selectedLanguage = true;
						}
						break;
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Saves the chosen level index and starts loading the "Levels" scene in the background. From
	/// then on _isLoading blocks input and shows the full-screen loading window.
	/// </summary>
	private void onPreLoad()
	{
		PlayerPrefs.SetInt("NumLevelsPlay", _numLevelsPlay);
		PlayerPrefs.Save();
		
		// Low background priority limits the loading work's impact on the running frames, at the
		// cost of load speed, so the loading animation keeps drawing.
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		StartCoroutine(onLoad());
		_isLoading = true;
	}

	/// <summary>
	/// Coroutine body: yielding the AsyncOperation suspends it until the scene has finished
	/// loading.
	/// </summary>
	static IEnumerator onLoad()
	{
		AsyncOperation async = Application.LoadLevelAsync("Levels");
		yield return async;
	}

	/// <summary>
	/// Unity calls OnGUI once per GUI event, often several times a frame, so the slide steps and
	/// the loading animation advance per call rather than per frame.
	/// </summary>
	void OnGUI()
	{
		GUI.skin = _gui_skin;

		// Each branch advances every object whose state says it is moving, then ends the change
		// once one marker object becomes active.
		if (_menuChange != Menu_Change.mc_complete)
		{
			if (_menuChange == Menu_Change.mc_close)
			{
				if (menuBackground.State == gui_object_browse.State_GUI.state_close)
				{
					menuBackground.onClose();
				}
				// When the background finishes closing it is set active again, and the destination
				// screen's widgets are switched to opening. This hands off from the leaving menu
				// to the incoming screen.
				if (menuBackground.State == gui_object_browse.State_GUI.state_close_change)
				{
					menuBackground.State = gui_object_browse.State_GUI.state_active;
					if (_menuState == Menu_State.ms_levels_01)
					{
						onLevelsOpen();
					}
					if (_menuState == Menu_State.ms_settings)
					{
						onSettingsOpen();
					}
				}
				
				if (nameGame.State == gui_object_browse.State_GUI.state_close)
				{
					nameGame.onClose();
				}
				
				if (btnPlay.State == gui_object_browse.State_GUI.state_close)
				{
					btnPlay.onClose();
				}
				if (btnSettings.State == gui_object_browse.State_GUI.state_close)
				{
					btnSettings.onClose();
				}
				if (btnExit.State == gui_object_browse.State_GUI.state_close)
				{
					btnExit.onClose();
				}
				
				if (btnBack.State == gui_object_browse.State_GUI.state_open)
				{
					btnBack.onOpen();
				}
				if (btnMore.State == gui_object_browse.State_GUI.state_open)
				{
					btnMore.onOpen();
				}
				// Only page one slides in here, because leaving the main screen always lands on
				// page one or settings.
				for (int i = 0; i < 8; i++)
				{
					if (btnLvls[i].State == gui_object_browse.State_GUI.state_open)
					{
						btnLvls[i].onOpen();
					}
				}

				if (btnGameSpeed.State == gui_object_browse.State_GUI.state_open)
				{
					btnGameSpeed.onOpen();
				}
				if (btnClean.State == gui_object_browse.State_GUI.state_open)
				{
					btnClean.onOpen();
				}
				if (btnLang.State == gui_object_browse.State_GUI.state_open)
				{
					btnLang.onOpen();
				}

				// btnBack is the marker: once it is active, the incoming level page or settings
				// screen is in place.
				if (btnBack.State == gui_object_browse.State_GUI.state_active)
				{
					_menuChange = Menu_Change.mc_complete;
				}
			}
			else
			if (_menuChange == Menu_Change.mc_open)
			{
				if (menuBackground.State == gui_object_browse.State_GUI.state_open)
				{
					menuBackground.onOpen();
				}
				// The title and menu buttons start opening only after the background has settled
				// while the title is still in state_close_change, so they follow the background
				// in.
				if (menuBackground.State == gui_object_browse.State_GUI.state_active && nameGame.State == gui_object_browse.State_GUI.state_close_change)
				{
					onMenuOpen();
				}
				if (nameGame.State == gui_object_browse.State_GUI.state_open)
				{
					nameGame.onOpen();
				}
				
				if (btnPlay.State == gui_object_browse.State_GUI.state_open)
				{
					btnPlay.onOpen();
				}
				if (btnSettings.State == gui_object_browse.State_GUI.state_open)
				{
					btnSettings.onOpen();
				}
				if (btnExit.State == gui_object_browse.State_GUI.state_open)
				{
					btnExit.onOpen();
				}
				
				if (btnBack.State == gui_object_browse.State_GUI.state_close)
				{
					btnBack.onClose();
				}
				if (btnMore.State == gui_object_browse.State_GUI.state_close)
				{
					btnMore.onClose();
				}
				// All sixteen level buttons are checked, but only those the helpers set to
				// state_close move.
				for (int i = 0; i < 8; i++)
				{
					if (btnLvls[i].State == gui_object_browse.State_GUI.state_close)
					{
						btnLvls[i].onClose();
					}
					if (btnLvls[i+8].State == gui_object_browse.State_GUI.state_close)
					{
						btnLvls[i+8].onClose();
					}
				}

				if (btnGameSpeed.State == gui_object_browse.State_GUI.state_close)
				{
					btnGameSpeed.onClose();
				}
				if (btnClean.State == gui_object_browse.State_GUI.state_close)
				{
					btnClean.onClose();
				}
				if (btnLang.State == gui_object_browse.State_GUI.state_close)
				{
					btnLang.onClose();
				}

				// btnExit is the marker that the main screen is back.
				if (btnExit.State == gui_object_browse.State_GUI.state_active)
				{
					_menuChange = Menu_Change.mc_complete;
				}
			}
			else
			if (_menuChange == Menu_Change.mc_open2)
			{
				// Page one leaves through its second close animation while page two opens;
				// btnLvls[8] marks completion.
				for (int i = 0; i < 8; i++)
				{
					if (btnLvls[i].State == gui_object_browse.State_GUI.state_close2)
					{
						btnLvls[i].onClose2();
					}
					if (btnLvls[i+8].State == gui_object_browse.State_GUI.state_open)
					{
						btnLvls[i+8].onOpen();
					}
				}

				if (btnLvls[8].State == gui_object_browse.State_GUI.state_active)
				{
					_menuChange = Menu_Change.mc_complete;
				}
			}
			else
			if (_menuChange == Menu_Change.mc_close2)
			{
				for (int i = 0; i < 8; i++)
				{
					if (btnLvls[i].State == gui_object_browse.State_GUI.state_open2)
					{
						btnLvls[i].onOpen2();
					}
					if (btnLvls[i+8].State == gui_object_browse.State_GUI.state_close)
					{
						btnLvls[i+8].onClose();
					}
				}

				// Reverse of mc_open2: page one returns through onOpen2 while page two closes, and
				// btnLvls[0] marks completion.
				if (btnLvls[0].State == gui_object_browse.State_GUI.state_active)
				{
					_menuChange = Menu_Change.mc_complete;
				}
			}
		}

		// Labels follow each widget's current position on every pass, so the text moves with the
		// sliding textures. Each is drawn twice: black 2 pixels down and right, then the coloured
		// copy on top.
		if (btnPlay.Active)
		{
			// GUI rectangles measure y downward from the top, so subtracting the widget's Top from
			// Screen.height gives the GUI y.
			GUI.Label(new Rect(btnPlay.Left + 2, (Screen.height - btnPlay.Top + 2), btnPlay.Width, btnPlay.Height), _langArray.getReturnArray(0), _styleLabelsBlack);
			GUI.Label(new Rect(btnPlay.Left, (Screen.height - btnPlay.Top), btnPlay.Width, btnPlay.Height), _langArray.getReturnArray(0), _styleLabelsWhite);
		}
		if (btnSettings.Active)
		{
			GUI.Label(new Rect(btnSettings.Left + 2, (Screen.height - btnSettings.Top + 2), btnSettings.Width, btnSettings.Height), _langArray.getReturnArray(1), _styleLabelsBlack);
			GUI.Label(new Rect(btnSettings.Left, (Screen.height - btnSettings.Top), btnSettings.Width, btnSettings.Height), _langArray.getReturnArray(1), _styleLabelsWhite);
		}
		if (btnExit.Active)
		{
			GUI.Label(new Rect(btnExit.Left + 2, (Screen.height - btnExit.Top + 2), btnExit.Width, btnExit.Height), _langArray.getReturnArray(2), _styleLabelsBlack);
			GUI.Label(new Rect(btnExit.Left, (Screen.height - btnExit.Top), btnExit.Width, btnExit.Height), _langArray.getReturnArray(2), _styleLabelsWhite);
		}
		if (btnBack.Active)
		{
			GUI.Label(new Rect(btnBack.Left + 2, (Screen.height - btnBack.Top + 2), btnBack.Width, btnBack.Height), _langArray.getReturnArray(3), _styleLabelsBlack);
			GUI.Label(new Rect(btnBack.Left, (Screen.height - btnBack.Top), btnBack.Width, btnBack.Height), _langArray.getReturnArray(3), _styleLabelsWhite);
		}
		if (btnMore.Active)
		{
			// Page two has no further page and its input code never checks More, so the label is
			// drawn grey there.
			if (_menuState == Menu_State.ms_levels_02)
			{
				GUI.Label(new Rect(btnMore.Left + 2, (Screen.height - btnMore.Top + 2), btnMore.Width, btnMore.Height), _langArray.getReturnArray(32), _styleLabelsBlack);
				GUI.Label(new Rect(btnMore.Left, (Screen.height - btnMore.Top), btnMore.Width, btnMore.Height), _langArray.getReturnArray(32), _styleLabelsGrey);
			}
			else
			{
				GUI.Label(new Rect(btnMore.Left + 2, (Screen.height - btnMore.Top + 2), btnMore.Width, btnMore.Height), _langArray.getReturnArray(32), _styleLabelsBlack);
				GUI.Label(new Rect(btnMore.Left, (Screen.height - btnMore.Top), btnMore.Width, btnMore.Height), _langArray.getReturnArray(32), _styleLabelsWhite);	
			}
		}
		if (btnGameSpeed.Active)
		{
			// The text is string 30 joined with string 42 at speed 1, and with string 43 for any
			// other speed.
			if (gameSpeed == 1f)
			{
				GUI.Label(new Rect(btnGameSpeed.Left + 2, (Screen.height - btnGameSpeed.Top + 2), btnGameSpeed.Width, btnGameSpeed.Height), _langArray.getReturnArray(30) + " : " + _langArray.getReturnArray(42), _styleLabelsBlack);
				GUI.Label(new Rect(btnGameSpeed.Left, (Screen.height - btnGameSpeed.Top), btnGameSpeed.Width, btnGameSpeed.Height), _langArray.getReturnArray(30) + " : " + _langArray.getReturnArray(42), _styleLabelsWhite);
			}
			else
			{
				GUI.Label(new Rect(btnGameSpeed.Left + 2, (Screen.height - btnGameSpeed.Top + 2), btnGameSpeed.Width, btnGameSpeed.Height), _langArray.getReturnArray(30) + " : " + _langArray.getReturnArray(43), _styleLabelsBlack);
				GUI.Label(new Rect(btnGameSpeed.Left, (Screen.height - btnGameSpeed.Top), btnGameSpeed.Width, btnGameSpeed.Height), _langArray.getReturnArray(30) + " : " + _langArray.getReturnArray(43), _styleLabelsWhite);
			}
		}
		if (btnClean.Active)
		{
			GUI.Label(new Rect(btnClean.Left + 2, (Screen.height - btnClean.Top + 2), btnClean.Width, btnClean.Height), _langArray.getReturnArray(7), _styleLabelsBlack);
			GUI.Label(new Rect(btnClean.Left, (Screen.height - btnClean.Top), btnClean.Width, btnClean.Height), _langArray.getReturnArray(7), _styleLabelsWhite);
		}
		if (btnLang.Active)
		{
			GUI.Label(new Rect(btnLang.Left + 2, (Screen.height - btnLang.Top + 2), btnLang.Width, btnLang.Height), _langArray.getReturnArray(8), _styleLabelsBlack);
			GUI.Label(new Rect(btnLang.Left, (Screen.height - btnLang.Top), btnLang.Width, btnLang.Height), _langArray.getReturnArray(8), _styleLabelsWhite);
		}
		
		// draw labels
		//
		// draw labels levels 1 2
		for (int i = 0; i < _numLevelsAll; i++)
		{
			// Each button shows its number in the upper half and its best time in the half that
			// starts at its centre.
			if (btnLvls[i].Active)
			{
				GUI.Label(new Rect(btnLvls[i].Left + 2, (Screen.height - btnLvls[i].Top + 2), btnLvls[i].Width, btnLvls[i].Height/2), (i + 1).ToString(), _styleLabelsBlack);
				GUI.Label(new Rect(btnLvls[i].Left, (Screen.height - btnLvls[i].Top), btnLvls[i].Width, btnLvls[i].Height/2), (i + 1).ToString(), _styleLabelsWhite);

				
				string timeOut = "--:--";
				// Best times are stored in whole seconds under "TimeLevel" plus the zero-based
				// index. 125 shows as 02:05 and a missing key as --:--; minutes are not capped, so
				// 6000 shows as 100:00.
				if (PlayerPrefs.HasKey("TimeLevel" + i))
				{
					int timeLevel = PlayerPrefs.GetInt("TimeLevel" + i);
					
					int min = timeLevel/60;
					int sec = timeLevel%60;
					
					timeOut = string.Format("{0:00}:{1:00}", min, sec);
				}
				GUI.Label(new Rect(btnLvls[i].Left + 2, (Screen.height - btnLvls[i].Center.y + 2), btnLvls[i].Width, btnLvls[i].Height/2), timeOut, _styleLabelsBlack);
				GUI.Label(new Rect(btnLvls[i].Left, (Screen.height - btnLvls[i].Center.y), btnLvls[i].Width, btnLvls[i].Height/2), timeOut, _styleLabelsWhite);				
			}
		}
		
		// draw sms boxes
		//
		// exit sms
		//
		if (_doExit)
		{
			// Each dialog uses its own fixed window id; the exit and reset dialogs share one
			// rectangle.
			GUI.Window(0, _rectExitWindow, onExitWindow, _langArray.getReturnArray(4));
		}
		
		// language sms
		//
		if (_selectedLanguage)
		{
			GUI.Window(1, _rectLanguageWindow, onLanguageWindow, "");
		}
		
		// reset sms
		//
		if (_resetRecords)
		{
			GUI.Window(2, _rectExitWindow, onResetWindow, _langArray.getReturnArray(28));
		}
		
		// loading sms
		//
		if (_isLoading)
		{
			GUI.Window(3, _rectLoadWindow, onLoadWindow, "");
		}
	}
	
	/// <summary>
	/// Two buttons sit in the lower half of the dialog at one fifth and three fifths of its width,
	/// each a fifth wide. The first quits the application and the second only hides the dialog.
	/// </summary>
	private void onExitWindow(int windowID)
	{
		{
			if (GUI.Button(new Rect(_rectExitWindow.width/5, _rectExitWindow.height/2, _rectExitWindow.width/5, _rectExitWindow.height/2-10), _langArray.getReturnArray(5)))
			{
				Application.Quit();
			}
			if (GUI.Button(new Rect(_rectExitWindow.width/5*3, _rectExitWindow.height/2, _rectExitWindow.width/5, _rectExitWindow.height/2-10), _langArray.getReturnArray(6)))
			{
				_doExit = false;
			}
		}
	}
	
	/// <summary>
	/// Confirming wipes every PlayerPrefs key and restores only the language. It then reruns
	/// setPlayerPrefs and setButtonLevels so the defaults and locked buttons come back.
	/// </summary>
	private void onResetWindow(int windowID)
	{
		{
			if (GUI.Button(new Rect(_rectExitWindow.width/5, _rectExitWindow.height/2, _rectExitWindow.width/5, _rectExitWindow.height/2-10), _langArray.getReturnArray(5)))
			{
				
				PlayerPrefs.DeleteAll();
				PlayerPrefs.Save();
				// The language is written back right after the wipe, so setPlayerPrefs reads it
				// instead of detecting the system language again.
				PlayerPrefs.SetString("Language", _lang);
				
				// для обновления уровней
				_numLevelsOpen = 1;
				
				// _numLevelsOpen is now 1 and its key is gone, so setPlayerPrefs lifts it to the
				// minimum of 4. Best times are gone, NumLevelsPlay becomes 0 and MenuState becomes
				// main, while gameSpeed keeps its value and is written again.
				setPlayerPrefs();
				// Destroys the 16 old button objects and builds new ones for the reduced unlock
				// count.
				setButtonLevels();
				
				_resetRecords = false;
			}
			if (GUI.Button(new Rect(_rectExitWindow.width/5*3, _rectExitWindow.height/2, _rectExitWindow.width/5, _rectExitWindow.height/2-10), _langArray.getReturnArray(6)))
			{
				_resetRecords = false;
			}
		}
	}
	
	/// <summary>
	/// Both toggles start false on every call, so one returns true only on the pass where it is
	/// clicked. That choice closes the dialog, is saved, and rebuilds the string table; with no
	/// click the dialog stays open.
	/// </summary>
	private void onLanguageWindow(int windowID)
	{
		{
			bool isEnglish = false, isRussian = false;
			
			isEnglish = GUI.Toggle(new Rect(0, _rectLanguageWindow.height/8, _rectLanguageWindow.width, _rectLanguageWindow.height/4), isEnglish, _langArray.getReturnArray(10));
			isRussian = GUI.Toggle(new Rect(0, _rectLanguageWindow.height/8*5, _rectLanguageWindow.width, _rectLanguageWindow.height/4), isRussian, _langArray.getReturnArray(9));
			
			if (isEnglish)
			{
				_lang = "en";
				_selectedLanguage = false;
			}
			if (isRussian)
			{
				_lang = "ru";
				_selectedLanguage = false;
			}
			if (!_selectedLanguage)
			{
				PlayerPrefs.SetString("Language", _lang);
				PlayerPrefs.Save();
				
				_langArray = new local_lang_array(_lang);
			}
		}
	}
	
	private void onLoadWindow(int windowID)
	{
		GUI.Label(new Rect(0, Screen.height/3, Screen.width, (Screen.height/3*2)), _langArray.getReturnArray(29), _styleLabelsWhite);

		// Draws a 128 by 96 frame centred horizontally, then counts down by Time.deltaTime and
		// steps to the next of 64 frames whenever the 0.05 s interval runs out.
		GUI.DrawTextureWithTexCoords(new Rect(Screen.width/2 - 64, Screen.height/3, 128, 96), prAnimTex, arrRectPrAnim[prAnimNum]);

		prAnimTimeLeft -= Time.deltaTime;
		if (prAnimTimeLeft <= 0.0)
		{
			prAnimTimeLeft = prAnimUpdateInterval;
			++prAnimNum;
			if (prAnimNum == 64)
			{
				prAnimNum = 0;
			}
		}
	}

	/// <summary>
	/// These helpers only set target states; the OnGUI branch chosen by the _menuChange value set
	/// just before them does the movement. Closing the menu sends the background, title and three
	/// buttons out.
	/// </summary>
	private void onMenuClose()
	{
		menuBackground.State = gui_object_browse.State_GUI.state_close;
		nameGame.State = gui_object_browse.State_GUI.state_close;
		
		btnPlay.State = gui_object_browse.State_GUI.state_close;
		btnSettings.State = gui_object_browse.State_GUI.state_close;
		btnExit.State = gui_object_browse.State_GUI.state_close;
	}
	private void onMenuOpen()
	{
		nameGame.State = gui_object_browse.State_GUI.state_open;
		
		btnPlay.State = gui_object_browse.State_GUI.state_open;
		btnSettings.State = gui_object_browse.State_GUI.state_open;
		btnExit.State = gui_object_browse.State_GUI.state_open;
	}
	
	/// <summary>
	/// Sends the background back in and closes Back, More and page one; page two is left as it is.
	/// </summary>
	private void onLevelsClose()
	{
		menuBackground.State = gui_object_browse.State_GUI.state_open;
		btnBack.State = gui_object_browse.State_GUI.state_close;
		btnMore.State = gui_object_browse.State_GUI.state_close;
		
		for (int i = 0; i < 8; i++)
		{
			btnLvls[i].State = gui_object_browse.State_GUI.state_close;
		}
	}
	private void onLevelsOpen()
	{
		btnBack.State = gui_object_browse.State_GUI.state_open;
		btnMore.State = gui_object_browse.State_GUI.state_open;
		
		for (int i = 0; i < 8; i++)
		{
			btnLvls[i].State = gui_object_browse.State_GUI.state_open;
		}
	}
	
	/// <summary>
	/// Page one leaves through the close2 path while page two enters.
	/// </summary>
	private void onLevelsOpen2()
	{
		for (int i = 0; i < 8; i++)
		{
			btnLvls[i].State = gui_object_browse.State_GUI.state_close2;
		}
		for (int i = 8; i < 16; i++)
		{
			btnLvls[i].State = gui_object_browse.State_GUI.state_open;
		}
	}
	
	private void onLevelsClose2()
	{
		for (int i = 0; i < 8; i++)
		{
			btnLvls[i].State = gui_object_browse.State_GUI.state_open2;
		}
		for (int i = 8; i < 16; i++)
		{
			btnLvls[i].State = gui_object_browse.State_GUI.state_close;
		}
	}
	
	/// <summary>
	/// Brings the background back and closes Back and the three settings buttons; btnMore is not
	/// part of the settings screen.
	/// </summary>
	private void onSettingsClose()
	{
		menuBackground.State = gui_object_browse.State_GUI.state_open;
		btnBack.State = gui_object_browse.State_GUI.state_close;

		btnGameSpeed.State = gui_object_browse.State_GUI.state_close;
		btnClean.State = gui_object_browse.State_GUI.state_close;
		btnLang.State = gui_object_browse.State_GUI.state_close;
	}
	private void onSettingsOpen()
	{
		btnBack.State = gui_object_browse.State_GUI.state_open;

		btnGameSpeed.State = gui_object_browse.State_GUI.state_open;
		btnClean.State = gui_object_browse.State_GUI.state_open;
		btnLang.State = gui_object_browse.State_GUI.state_open;
	}
	
	/// <summary>
	/// Builds 16 level buttons from two templates split at _numLevelsOpen and gives each button
	/// three centres. It expects _numLevelsOpen between 1 and 16, since the array holds 16 entries
	/// and btnLvls[0] supplies the width for every column.
	/// </summary>
	private void setButtonLevels()
	{
		GUITexture tmp_button;
		// Square buttons with sides a fifth of the screen height, e.g. 96 by 96 at 480 high.
		Vector2 v2_btn_levels = new Vector2(Screen.height / 5, Screen.height / 5);

		// On a rebuild the previous clones are destroyed first so they do not stay in the scene.
		if (btnLvls != null)
		{
			// destroy buttons
			//
			for (int i = 0; i < _numLevelsAll; i++)
			{
				Destroy(btnLvls[i].SetTexture.gameObject);
			}
		}
		
		// creat buttons
		//
		tmp_button = GameObject.Find("ButtonLevelOpen").GetComponent<GUITexture>();
		
		// Indices below _numLevelsOpen get the open template and the rest get the closed one.
		btnLvls = new gui_object_browse[16];
		for (int i = 0; i < _numLevelsOpen; i++)
		{
			btnLvls[i] = new gui_object_browse((GUITexture)Instantiate(tmp_button));
		}
		
		tmp_button = GameObject.Find("ButtonLevelClose").GetComponent<GUITexture>();
		if (_numLevelsOpen < _numLevelsAll)
		{
			for (int i = _numLevelsOpen; i < _numLevelsAll; i++)
			{
				btnLvls[i] = new gui_object_browse((GUITexture)Instantiate(tmp_button));
			}
		}
		
		btnLvls[0].SetTextureDif = v2_btn_levels;
		// Columns sit 3 and 1 widths left, and 1 and 3 widths right, of the middle x. With a width
		// of 96 at 800 wide the middle-centre x values are 112, 304, 496 and 688. The first and
		// third centres are one screen width to the right and left of that.
		btnLvls[0].onSetDefaultProp(new Vector2(Screen.width*1.5f - btnLvls[0].Width*3, Screen.height / 3 * 2), new Vector2(Screen.width*0.5f - btnLvls[0].Width*3, Screen.height / 3 * 2), new Vector2(Screen.width*-0.5f - btnLvls[0].Width*3, Screen.height / 3 * 2), new Vector2(-Screen.width, 0));
		btnLvls[1].SetTextureDif = v2_btn_levels;
		btnLvls[1].onSetDefaultProp(new Vector2(Screen.width*1.5f - btnLvls[0].Width, Screen.height / 3 * 2), new Vector2(Screen.width*0.5f - btnLvls[0].Width, Screen.height / 3 * 2), new Vector2(Screen.width*-0.5f - btnLvls[0].Width, Screen.height / 3 * 2), new Vector2(-Screen.width, 0));
		btnLvls[2].SetTextureDif = v2_btn_levels;
		btnLvls[2].onSetDefaultProp(new Vector2(Screen.width*1.5f + btnLvls[0].Width, Screen.height / 3 * 2), new Vector2(Screen.width*0.5f + btnLvls[0].Width, Screen.height / 3 * 2), new Vector2(Screen.width*-0.5f + btnLvls[0].Width, Screen.height / 3 * 2), new Vector2(-Screen.width, 0));
		btnLvls[3].SetTextureDif = v2_btn_levels;
		btnLvls[3].onSetDefaultProp(new Vector2(Screen.width*1.5f + btnLvls[0].Width*3, Screen.height / 3 * 2), new Vector2(Screen.width*0.5f + btnLvls[0].Width*3, Screen.height / 3 * 2), new Vector2(Screen.width*-0.5f + btnLvls[0].Width*3, Screen.height / 3 * 2), new Vector2(-Screen.width, 0));

		// Second row of page one, at a third of the screen height; the first row is at two thirds.
		btnLvls[4].SetTextureDif = v2_btn_levels;
		btnLvls[4].onSetDefaultProp(new Vector2(Screen.width*1.5f - btnLvls[0].Width*3, Screen.height / 3), new Vector2(Screen.width*0.5f - btnLvls[0].Width*3, Screen.height / 3), new Vector2(Screen.width*-0.5f - btnLvls[0].Width*3, Screen.height / 3), new Vector2(-Screen.width, 0));
		btnLvls[5].SetTextureDif = v2_btn_levels;
		btnLvls[5].onSetDefaultProp(new Vector2(Screen.width*1.5f - btnLvls[0].Width, Screen.height / 3), new Vector2(Screen.width*0.5f - btnLvls[0].Width, Screen.height / 3), new Vector2(Screen.width*-0.5f - btnLvls[0].Width, Screen.height / 3), new Vector2(-Screen.width, 0));
		btnLvls[6].SetTextureDif = v2_btn_levels;
		btnLvls[6].onSetDefaultProp(new Vector2(Screen.width*1.5f + btnLvls[0].Width, Screen.height / 3), new Vector2(Screen.width*0.5f + btnLvls[0].Width, Screen.height / 3), new Vector2(Screen.width*-0.5f + btnLvls[0].Width, Screen.height / 3), new Vector2(-Screen.width, 0));
		btnLvls[7].SetTextureDif = v2_btn_levels;
		btnLvls[7].onSetDefaultProp(new Vector2(Screen.width*1.5f + btnLvls[0].Width*3, Screen.height / 3), new Vector2(Screen.width*0.5f + btnLvls[0].Width*3, Screen.height / 3), new Vector2(Screen.width*-0.5f + btnLvls[0].Width*3, Screen.height / 3), new Vector2(-Screen.width, 0));

		// Page two repeats page one's grid exactly, so its buttons land where page one's stood.
		btnLvls[8].SetTextureDif = v2_btn_levels;
		btnLvls[8].onSetDefaultProp(new Vector2(Screen.width*1.5f - btnLvls[0].Width*3, Screen.height / 3 * 2), new Vector2(Screen.width*0.5f - btnLvls[0].Width*3, Screen.height / 3 * 2), new Vector2(Screen.width*-0.5f - btnLvls[0].Width*3, Screen.height / 3 * 2), new Vector2(-Screen.width, 0));
		btnLvls[9].SetTextureDif = v2_btn_levels;
		btnLvls[9].onSetDefaultProp(new Vector2(Screen.width*1.5f - btnLvls[0].Width, Screen.height / 3 * 2), new Vector2(Screen.width*0.5f - btnLvls[0].Width, Screen.height / 3 * 2), new Vector2(Screen.width*-0.5f - btnLvls[0].Width, Screen.height / 3 * 2), new Vector2(-Screen.width, 0));
		btnLvls[10].SetTextureDif = v2_btn_levels;
		btnLvls[10].onSetDefaultProp(new Vector2(Screen.width*1.5f + btnLvls[0].Width, Screen.height / 3 * 2), new Vector2(Screen.width*0.5f + btnLvls[0].Width, Screen.height / 3 * 2), new Vector2(Screen.width*-0.5f + btnLvls[0].Width, Screen.height / 3 * 2), new Vector2(-Screen.width, 0));
		btnLvls[11].SetTextureDif = v2_btn_levels;
		btnLvls[11].onSetDefaultProp(new Vector2(Screen.width*1.5f + btnLvls[0].Width*3, Screen.height / 3 * 2), new Vector2(Screen.width*0.5f + btnLvls[0].Width*3, Screen.height / 3 * 2), new Vector2(Screen.width*-0.5f + btnLvls[0].Width*3, Screen.height / 3 * 2), new Vector2(-Screen.width, 0));

		btnLvls[12].SetTextureDif = v2_btn_levels;
		btnLvls[12].onSetDefaultProp(new Vector2(Screen.width*1.5f - btnLvls[0].Width*3, Screen.height / 3), new Vector2(Screen.width*0.5f - btnLvls[0].Width*3, Screen.height / 3), new Vector2(Screen.width*-0.5f - btnLvls[0].Width*3, Screen.height / 3), new Vector2(-Screen.width, 0));
		btnLvls[13].SetTextureDif = v2_btn_levels;
		btnLvls[13].onSetDefaultProp(new Vector2(Screen.width*1.5f - btnLvls[0].Width, Screen.height / 3), new Vector2(Screen.width*0.5f - btnLvls[0].Width, Screen.height / 3), new Vector2(Screen.width*-0.5f - btnLvls[0].Width, Screen.height / 3), new Vector2(-Screen.width, 0));
		btnLvls[14].SetTextureDif = v2_btn_levels;
		btnLvls[14].onSetDefaultProp(new Vector2(Screen.width*1.5f + btnLvls[0].Width, Screen.height / 3), new Vector2(Screen.width*0.5f + btnLvls[0].Width, Screen.height / 3), new Vector2(Screen.width*-0.5f + btnLvls[0].Width, Screen.height / 3), new Vector2(-Screen.width, 0));
		btnLvls[15].SetTextureDif = v2_btn_levels;
		btnLvls[15].onSetDefaultProp(new Vector2(Screen.width*1.5f + btnLvls[0].Width*3, Screen.height / 3), new Vector2(Screen.width*0.5f + btnLvls[0].Width*3, Screen.height / 3), new Vector2(Screen.width*-0.5f + btnLvls[0].Width*3, Screen.height / 3), new Vector2(-Screen.width, 0));
	}
	
	private int boolTOint(bool b)
	{
		if (b)
		{
			return 1;
		}
		return 0;
	}
	/// <summary>
	/// Only exactly 1 maps to true; 0, 2 and -1 all give false.
	/// </summary>
	private bool intTObool(int i)
	{
		if (i == 1)
		{
			return true;
		}
		return false;
	}
}

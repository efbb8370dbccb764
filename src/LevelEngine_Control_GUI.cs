/*
 * Turns touch and mouse input into control commands for a level, and draws the pause, help and
 * level-over windows. Awake wraps the GUITextures under "Hero Controller" in a joystick object and
 * several browse objects, and Start sizes and places them from the screen height. Each Update
 * reads the first touch or the left mouse button. It maps joystick hits, escape-panel hits, button
 * presses and swipes of more than 100 pixels to le_Control_Command values, and sends changes on
 * through onChangeCommand as "le_Main_ControlCommand". Commands received on "le_Control_Command"
 * and "le_Control_Help" move gameState among Game, Pause and Over and set Time.timeScale. OnGUI
 * uses gameState to choose which window to draw and which buttons to slide.
 */
using UnityEngine;

/// <summary>
/// Unity adds LevelEngine_Control_Key to the GameObject when this component is added, and will not
/// remove it while this component stays.
/// </summary>
[RequireComponent(typeof(LevelEngine_Control_Key))]
public class LevelEngine_Control_GUI : MonoBehaviour
{
    // ------------------------------------------- GUI Controller

    public enum le_Control_Command
    {
        /// <summary>
        /// In Game state onLEControlCommand records cc_null as the joystick state but takes no
        /// action for it.
        /// </summary>
        cc_null,
        cc_jsk_center, cc_jsk_left, cc_jsk_right, cc_jsk_up, cc_jsk_down,
        /// <summary>
        /// onChangeCommand treats every value from cc_brws_left through cc_brws_esc as one range,
        /// so these five must stay next to each other and in this order.
        /// </summary>
        cc_brws_left, cc_brws_right, cc_brws_up, cc_brws_down, cc_brws_esc,
        /// <summary>
        /// cc_game_pause is what this class sends when the pause or cross button is pressed; it
        /// acts only on cc_on_pause and cc_off_pause when they are received, so the press alone
        /// does not change gameState.
        /// </summary>
        cc_game_pause,
        cc_on_pause, cc_off_pause,
        /// <summary>
        /// Both of these move to Over, but only cc_level_failed sets _levelFailed, which hides the
        /// next button and the time.
        /// </summary>
        cc_level_complete, cc_level_failed,
        cc_show_help
    };

    /// <summary>
    /// Joystick centre in screen pixels: 1.1 joystick widths in from the right edge and 0.6 heights
    /// up from the bottom, set in Start.
    /// </summary>
    private Vector2 _gui_joystick_center;

    // CREATE GUI OBJECT
    private gui_object_joystick   _gui_joystick; // gui object Joystick

    /// <summary>
    /// Last command accepted by onLEControlCommand in Game state; a repeat of the same value is
    /// ignored there, and Update's open step reads this to pick the escape panel to slide in.
    /// </summary>
    private le_Control_Command    _gui_joystick_state; // gui joystick state
    /// <summary>
    /// Last command sent by onChangeCommand, used to hold back repeats of commands outside the
    /// browse range.
    /// </summary>
    private le_Control_Command    _gui_command; // last state gui command

    /// <summary>
    /// Edge panels that a swipe slides in. Each wraps the scene texture of the opposite joystick
    /// arm, while the joystick itself gets clones of those textures.
    /// </summary>
    private gui_object_browse    _gui_escape_left,
                                 _gui_escape_right,
                                 _gui_escape_up,
                                 _gui_escape_down;

    /// <summary>
    /// Buttons drawn in the pause, help and over windows; Start makes pause active and the others
    /// deactive.
    /// </summary>
    private gui_object_browse    _gui_pause,
                                 _gui_replay,
                                 _gui_menu,
                                 _gui_next,
                                 _gui_cross;

    /// <summary>
    /// True while the last joystick command sent was center, so a release or a slide off the
    /// joystick sends cc_jsk_center once, not every frame.
    /// </summary>
    private bool _joyInCenter = true;

    // MOUSE AND TOUCH
    private bool isGUIObjectOpen  = false,  isGUIObjectClose = false;
    /// <summary>
    /// True while the current press may still become a swipe; it is cleared when the press hits the
    /// joystick, an escape panel or the pause or cross button, and after one swipe fires, so one
    /// press gives at most one swipe.
    /// </summary>
    private bool _isGest = true;
    /// <summary>
    /// Where the current press began, recorded only in Game state; swipe distances are measured
    /// from here.
    /// </summary>
    private Vector2 _startTouch;

    /// <summary>
    /// Read by Update to decide which input counts and by OnGUI to decide what to draw.
    /// </summary>
    LevelEngine_Main.State gameState = LevelEngine_Main.State.Game; // "Game" is by default

    /// <summary>
    /// Assigned in the Inspector and applied to GUI.skin before the pause, help and over windows
    /// are drawn.
    /// </summary>
    public GUISkin _gui_skin;
    /// <summary>
    /// Full-screen rect shared by all three GUI windows and used to lay out the help labels.
    /// </summary>
    private Rect _rectUnActiveWindow;
    /// <summary>
    /// Its current text is shown as the result time in the level-complete window.
    /// </summary>
    private GUIText timeGUIText;

    /// <summary>
    /// Localised strings read by index, built in Start from the PlayerPrefs "Language" value.
    /// </summary>
    private local_lang_array _langArray;

    /// <summary>
    /// Two string indices for the help window; a second index of 0 means only one line is shown.
    /// </summary>
    private int[] _numHelp = new int[2];

    /// <summary>
    /// _levelFailed is set by cc_level_failed and nothing in this class clears it again.
    /// </summary>
    private bool _showHelp   = false,
                 _levelFailed = false;

    // The physics step in force when the level loads, given back when a pause or a hint ends.
    private float _fixedDeltaTime;

    /// <summary>
    /// _styleLabelsWhite is a copy of one of the three public styles below, chosen in Start from
    /// the screen height.
    /// </summary>
    private GUIStyle _styleLabelsBlack,
                     _styleLabelsWhite;

    /// <summary>
    /// Size variants set in the Inspector; only the copy made in Start is used for drawing.
    /// </summary>
    public GUIStyle _styleLabels_20,
                    _styleLabels_30,
                    _styleLabels_40;

    /// <summary>
    /// Every path looked up here must exist in the scene, or the chained GetComponent call on the
    /// null result throws.
    /// </summary>
    void Awake()
    {
        // Read before anything here changes Time.fixedDeltaTime, so the value restored after a
        // pause is the project's physics step.
        _fixedDeltaTime = Time.fixedDeltaTime;
        _gui_joystick = new gui_object_joystick(GameObject.Find("Hero Controller/gui_joystick").GetComponent<GUITexture>());

        _gui_joystick.setExTexture(gui_object_joystick.State_GUI.state_center, GameObject.Find("Hero Controller/gui_joystick_center").GetComponent<GUITexture>());
        
         // The joystick gets a clone from Instantiate, and the original left-arm texture becomes
         // the right escape panel, so the two can move on their own; the other three arms follow
         // the same pattern.
         GUITexture  _gui_joystick_exLeft  = GameObject.Find("Hero Controller/gui_joystick_left").GetComponent<GUITexture>();
        _gui_joystick.setExTexture(gui_object_joystick.State_GUI.state_left,   Instantiate(_gui_joystick_exLeft)as GUITexture);
        _gui_escape_right = new gui_object_browse(_gui_joystick_exLeft);

         GUITexture _gui_joystick_exRight = GameObject.Find("Hero Controller/gui_joystick_right").GetComponent<GUITexture>();
        _gui_joystick.setExTexture(gui_object_joystick.State_GUI.state_right,  Instantiate(_gui_joystick_exRight)as GUITexture);
        _gui_escape_left = new gui_object_browse(_gui_joystick_exRight);

          GUITexture _gui_joystick_exUp    = GameObject.Find("Hero Controller/gui_joystick_up").GetComponent<GUITexture>();
        _gui_joystick.setExTexture(gui_object_joystick.State_GUI.state_up,     Instantiate(_gui_joystick_exUp)as GUITexture);
        _gui_escape_down = new gui_object_browse(_gui_joystick_exUp);

         GUITexture _gui_joystick_exDown  = GameObject.Find("Hero Controller/gui_joystick_down").GetComponent<GUITexture>();
        _gui_joystick.setExTexture(gui_object_joystick.State_GUI.state_down,   Instantiate(_gui_joystick_exDown)as GUITexture);
        _gui_escape_up = new gui_object_browse(_gui_joystick_exDown);

        // The buttons wrap the scene textures directly, with no clones.
        _gui_pause = new gui_object_browse(GameObject.Find("Hero Controller/gui_btn_pause").GetComponent<GUITexture>());

        _gui_replay = new gui_object_browse(GameObject.Find("Hero Controller/gui_btn_replay").GetComponent<GUITexture>());

        _gui_menu = new gui_object_browse(GameObject.Find("Hero Controller/gui_btn_menu").GetComponent<GUITexture>());

        _gui_next = new gui_object_browse(GameObject.Find("Hero Controller/gui_btn_next").GetComponent<GUITexture>());

        _gui_cross = new gui_object_browse(GameObject.Find("Hero Controller/gui_btn_cross").GetComponent<GUITexture>());

        // Found by name only; its text is read each time the level-complete window is drawn.
        timeGUIText = GameObject.Find("guiTime").GetComponent<GUIText>();
    }

    void Start()
    {
        // Label size steps with screen height: below 420 px the 20 style, below 520 px the 30
        // style, otherwise the 40 style; a 480 px screen gets the 30 style.
        if (Screen.height < 420)
            _styleLabelsWhite = new GUIStyle(_styleLabels_20); else
        if (Screen.height < 520)
            _styleLabelsWhite = new GUIStyle(_styleLabels_30);
        else
            _styleLabelsWhite = new GUIStyle(_styleLabels_40);

        Vector2 _screenSize = new Vector2(Screen.width, Screen.height);

        _rectUnActiveWindow  = new Rect(0, 0, _screenSize.x, _screenSize.y);

        // _kf is the base size unit: height/35*3 below 500 px, else height/50*3. A 480 px screen
        // gives about 41.1 and a 1080 px screen 64.8, so small screens get larger controls for
        // their size.
        float _kf = 0;

        if (_screenSize.y < 500f)
            _kf = _screenSize.y / 35 * 3; else
            _kf = _screenSize.y / 50 * 3;

        // Joystick texture size is _kf*10/3, about 137 px on a 480 px screen.
        _gui_joystick.SetTextureDif = new Vector2(_kf / 3 * 10, _kf / 3 * 10);

        // Width and Height here are read after the size is set on the line above, so the centre
        // follows the scaled joystick.
        _gui_joystick_center = new Vector2(_screenSize.x - _gui_joystick.Width * 1.1f, _gui_joystick.Height * 0.6f);
        _gui_joystick.onSetDefaultProp(_gui_joystick_center, _kf, true, true, true, false);
        _gui_joystick.State = gui_object_joystick.State_GUI.state_center;
        _gui_joystick_state = le_Control_Command.cc_jsk_center;
        _gui_command = le_Control_Command.cc_jsk_center;
        // The joystick starts centred, matching the two state fields set just above.
        _gui_joystick.onCenter();

        // Escape panels use _kf*3 (about 123 px at 480 px high), and the buttons use _kf*2 further
        // down.
        Vector2 _dif = new Vector2(_kf * 3, _kf * 3);

        _gui_escape_left.SetTextureDif = _dif;
        // Positions use screen pixels with y growing upward, as the Screen.height flips in the
        // draw calls show. The left panel starts one width past the left edge at mid-height, aims
        // 1.5 widths right of centre, and gets a vector of two screen widths pointing right.
        _gui_escape_left.onSetDefaultProp(
            new Vector2(-_gui_escape_left.Width, _screenSize.y * 0.5f),
            new Vector2(_screenSize.x * 0.5f + _gui_escape_left.Width * 1.5f, _screenSize.y * 0.5f),
            new Vector2(_screenSize.x * 2, 0)
        );

        _gui_escape_right.SetTextureDif = _dif;
        // Mirror of the left panel: it starts past the right edge, aims 1.5 widths left of centre,
        // and its vector points left.
        _gui_escape_right.onSetDefaultProp(
            new Vector2(_screenSize.x + _gui_escape_right.Width, _screenSize.y * 0.5f),
            new Vector2(_screenSize.x * 0.5f - _gui_escape_right.Width * 1.5f, _screenSize.y * 0.5f),
            new Vector2(_screenSize.x * -2, 0)
        );

        _gui_escape_up.SetTextureDif = _dif;
        // The up panel starts one height above the top edge, aims one height below centre, and its
        // vector points down.
        _gui_escape_up.onSetDefaultProp(
            new Vector2(_screenSize.x * 0.5f, _screenSize.y + _gui_escape_up.Height),
            new Vector2(_screenSize.x * 0.5f, _screenSize.y * 0.5f - _gui_escape_up.Height),
            new Vector2(0, _screenSize.y * -2)
        );

        _gui_escape_down.SetTextureDif = _dif;
        // The down panel starts below the bottom edge, aims one height above centre, and its
        // vector points up.
        _gui_escape_down.onSetDefaultProp(
            new Vector2(_screenSize.x * 0.5f, -_gui_escape_down.Height),
            new Vector2(_screenSize.x * 0.5f, _screenSize.y * 0.5f + _gui_escape_down.Height),
            new Vector2(0, _screenSize.y * 2)
        );

        _dif = new Vector2(_kf * 2, _kf * 2);

        _gui_pause.SetTextureDif = _dif;
        // The pause button rests 10 px in from the top-left corner and slides down to one height
        // plus 10 px above mid-screen. Its Direction is four heights downward, scaled by the frame
        // step in the window code.
        _gui_pause.onSetDefaultProp(
            new Vector2(_gui_pause.Width * 0.5f + 10, _screenSize.y - _gui_pause.Height * 0.5f - 10),
            new Vector2(_gui_pause.Width * 0.5f + 10, _screenSize.y * 0.5f + _gui_pause.Height + 10),
            new Vector2(0, -_gui_pause.Height * 4)
        );
        // Only the pause button starts active, so it can be pressed in Game; the others stay
        // deactive until a window opens them.
        _gui_pause.State = gui_object_browse.State_GUI.state_active;

        _gui_replay.SetTextureDif = _dif;
        // Replay rests just above the top edge and slides to mid-screen, so the stack reads pause,
        // replay, menu from top to bottom.
        _gui_replay.onSetDefaultProp(
            new Vector2(_gui_replay.Width * 0.5f + 10, _screenSize.y + _gui_replay.Height * 0.5f),
            new Vector2(_gui_replay.Width * 0.5f + 10, _screenSize.y * 0.5f),
            new Vector2(0, -_gui_replay.Height * 4)
        );
        _gui_replay.State = gui_object_browse.State_GUI.state_deactive;

        _gui_menu.SetTextureDif = _dif;
        // Menu rests furthest above the screen and slides to one height plus 10 px below
        // mid-screen.
        _gui_menu.onSetDefaultProp(
            new Vector2(_gui_menu.Width * 0.5f + 10, _screenSize.y + _gui_menu.Height * 1.5f + 10),
            new Vector2(_gui_menu.Width * 0.5f + 10, _screenSize.y * 0.5f - _gui_menu.Height - 10),
            new Vector2(0, -_gui_menu.Height * 4)
        );
        _gui_menu.State = gui_object_browse.State_GUI.state_deactive;

        _gui_next.SetTextureDif = _dif;
        // Next gets the same rest and target as menu, but the over window sets its position
        // directly each time it is drawn.
        _gui_next.onSetDefaultProp(
            new Vector2(_gui_next.Width * 0.5f + 10, _screenSize.y + _gui_next.Height * 1.5f + 10),
            new Vector2(_gui_next.Width * 0.5f + 10, _screenSize.y * 0.5f - _gui_next.Height - 10),
            new Vector2(0, -_gui_next.Height * 4)
        );
        _gui_next.State = gui_object_browse.State_GUI.state_deactive;

        _gui_cross.SetTextureDif = _dif;
        // The cross sits at the right edge, 10 px in, and slides down to mid-screen height in the
        // help window.
        _gui_cross.onSetDefaultProp(
            new Vector2(_screenSize.x - _gui_cross.Width * 0.5f - 10, _screenSize.y + _gui_cross.Height * 0.5f),
            new Vector2(_screenSize.x - _gui_cross.Width * 0.5f - 10, _screenSize.y * 0.5f),
            new Vector2(0, -_gui_cross.Height * 4)
        );
        _gui_cross.State = gui_object_browse.State_GUI.state_deactive;

        string _lang = PlayerPrefs.GetString("Language");
        _langArray = new local_lang_array(_lang);
    }

    /// <summary>
    /// Subscriptions here must match the removals in OnDisable. Ads are enabled but kept hidden
    /// until a pause or a level end shows them.
    /// </summary>
    private void OnEnable()
    {
        Messenger<le_Control_Command>.AddListener("le_Control_Command", onLEControlCommand);
        Messenger<ActiveZone>.AddListener("le_Control_Joystick_Color", onSetJoystickColor);
        Messenger<int, int>.AddListener("le_Control_Help", onSetNumHelp);
        AdvertisementManager.Enable();
        AdvertisementManager.Hide();
    }

    private void OnDisable()
    {
        Messenger<le_Control_Command>.RemoveListener("le_Control_Command", onLEControlCommand);
        Messenger<ActiveZone>.RemoveListener("le_Control_Joystick_Color", onSetJoystickColor);
        Messenger<int, int>.RemoveListener("le_Control_Help", onSetNumHelp);
        AdvertisementManager.Hide();
        AdvertisementManager.Disable();
    }

    /// <summary>
    /// Handles input first, then steps any escape panel that is opening or closing.
    /// </summary>
    void Update()
    {
        // Touch wins over the mouse when both are present, and only the first touch is read.
        int _countTouch = Input.touchCount;

        if (_countTouch > 0 || Input.GetMouseButton(0))
        {
            Vector2 touch;
            bool pressDown = false;

            if (_countTouch > 0)
            {
                Touch _touch = Input.GetTouch(0);
                touch = _touch.position;

                // pressDown is true only on the frame a press starts, so buttons fire once per
                // press, while the joystick and swipes are read on every held frame.
                if (_touch.phase == TouchPhase.Began)
                {
                    // The start point updates only in Game, so a press begun during a pause cannot
                    // be measured as a swipe.
                    if (gameState == LevelEngine_Main.State.Game)
                        _startTouch = new Vector2(touch.x, touch.y);

                    _isGest = true;
                    pressDown = true;
                }
            }
            else
            {
                Vector3 _touch = Input.mousePosition;
                touch = new Vector2(_touch.x, _touch.y);

                if (Input.GetMouseButtonDown(0))
                {
                    if (gameState == LevelEngine_Main.State.Game)
                        _startTouch = new Vector2(touch.x, touch.y);

                    _isGest = true;
                    pressDown = true;
                }
            }

            if (gameState == LevelEngine_Main.State.Game)
            {
                // A hit on the joystick turns its current arm into a command; the press then
                // cannot become a swipe.
                if (_gui_joystick.isTouch(touch)) // Reactions of touch to the joystick
                {
                    // joystick

                    switch (_gui_joystick.State)
                    {
                        case (gui_object_joystick.State_GUI.state_center):
                            _joyInCenter = true;
                            onChangeCommand(le_Control_Command.cc_jsk_center);
                            break;
                        case (gui_object_joystick.State_GUI.state_left):
                            _joyInCenter = false;
                            onChangeCommand(le_Control_Command.cc_jsk_left);
                            break;
                        case (gui_object_joystick.State_GUI.state_right):
                            _joyInCenter = false;
                            onChangeCommand(le_Control_Command.cc_jsk_right);
                            break;
                        case (gui_object_joystick.State_GUI.state_up):
                            _joyInCenter = false;
                            onChangeCommand(le_Control_Command.cc_jsk_up);
                            break;
                        case (gui_object_joystick.State_GUI.state_down):
                            _joyInCenter = false;
                            onChangeCommand(le_Control_Command.cc_jsk_down);
                            break;
                        default:
                            break;
                    }

                    // Set after the switch so that sliding from the joystick onto open screen
                    // during the same press does not count as a swipe.
                    _isGest = false;
                }
                else
                {
                    // Moving off the joystick while still pressing counts as releasing it.
                    if (!_joyInCenter) // if command is not joystick center
                    {
                        onChangeCommand(le_Control_Command.cc_jsk_center);
                        _joyInCenter = true;
                    }

                    // Only the first active panel in the order left, right, up, down is
                    // hit-tested; a hit on it sends cc_brws_esc, which closes every active panel.
                    if (_gui_escape_left.State == gui_object_browse.State_GUI.state_active)
                    {
                        if (_gui_escape_left.isTouch(touch))
                        {
                            _isGest = false;
                            onChangeCommand(le_Control_Command.cc_brws_esc);
                        }
                    }
                    else if (_gui_escape_right.State == gui_object_browse.State_GUI.state_active)
                    {
                        if (_gui_escape_right.isTouch(touch))
                        {
                            _isGest = false;
                            onChangeCommand(le_Control_Command.cc_brws_esc);
                        }
                    }
                    else if (_gui_escape_up.State == gui_object_browse.State_GUI.state_active)
                    {
                        if (_gui_escape_up.isTouch(touch))
                        {
                            _isGest = false;
                            onChangeCommand(le_Control_Command.cc_brws_esc);
                        }
                    }
                    else if (_gui_escape_down.State == gui_object_browse.State_GUI.state_active)
                    {
                        if (_gui_escape_down.isTouch(touch))
                        {
                            _isGest = false;
                            onChangeCommand(le_Control_Command.cc_brws_esc);
                        }
                    }

                    // Gest control
                    if (_isGest)
                    {
                        // Distances are start minus current. Horizontal is checked first, so it
                        // wins when both pass 100 px. Start (200,300) and now (350,320) give -150
                        // and -20, which sends cc_brws_left, so a finger moving right opens the
                        // panel that enters from the left edge.
                        float _difHoriz = _startTouch.x - touch.x;
                        float _difVert = _startTouch.y - touch.y;

                        if (Mathf.Abs(_difHoriz) > 100)
                        {
                            _isGest = false;

                            // horizontal
                            if (_difHoriz < 0)
                            {
                                onChangeCommand(le_Control_Command.cc_brws_left);
                            }
                            else
                            {
                                onChangeCommand(le_Control_Command.cc_brws_right);
                            }
                        }
                        else if (Mathf.Abs(_difVert) > 100)
                        {
                            // y grows upward, so a negative difference means the finger moved up,
                            // which sends cc_brws_down, whose panel starts below the bottom edge.
                            _isGest = false;

                            // Vertical
                            if (_difVert < 0)
                            {
                                onChangeCommand(le_Control_Command.cc_brws_down);
                            }
                            else
                            {
                                onChangeCommand(le_Control_Command.cc_brws_up);
                            }
                        }
                    }
                }
            }

            // Allowed in Game and in Pause, so the same button both asks for a pause and asks to
            // resume.
            if (gameState == LevelEngine_Main.State.Game || gameState == LevelEngine_Main.State.Pause)
            {
                if (pressDown && _gui_pause.isTouch(touch))
                {
                    onChangeCommand(le_Control_Command.cc_game_pause);
                    _isGest = false;
                }
            }

            // Buttons respond only once they have slid fully in and are state_active. Menu is
            // checked first, then replay, then the cross.
            if (gameState == LevelEngine_Main.State.Pause && pressDown)
            {
                if (_gui_menu.isTouch(touch) && _gui_menu.State == gui_object_browse.State_GUI.state_active)
                {
                    // timeScale and fixedDeltaTime are static, so they must be reset before the
                    // scene load, or the next scene would start frozen.
                    Time.timeScale = 1;
                    Time.fixedDeltaTime = _fixedDeltaTime;
                    Application.LoadLevel("MainMenu");
                }else                                                   
                if (_gui_replay.isTouch(touch) && _gui_replay.State == gui_object_browse.State_GUI.state_active)
                {
                    // Replay reloads the "Levels" scene, restoring time the same way as the menu
                    // button.
                    Time.timeScale = 1;
                    Time.fixedDeltaTime = _fixedDeltaTime;
                    Application.LoadLevel("Levels");
                }else
                if (_gui_cross.isTouch(touch) && _gui_cross.State == gui_object_browse.State_GUI.state_active)
                {
                    // The cross sends the same toggle as the pause button, which closes the help
                    // window.
                    onChangeCommand(le_Control_Command.cc_game_pause);
                    _isGest = false;
                }
            }

            // Over state: same pattern with the next button in place of the cross; fixedDeltaTime
            // is not restored here.
            if (gameState == LevelEngine_Main.State.Over && pressDown)
            {
                if (_gui_menu.isTouch(touch) && _gui_menu.State == gui_object_browse.State_GUI.state_active)
                {
                    Time.timeScale = 1;
                    Application.LoadLevel("MainMenu");
                }else                                                   
                if (_gui_replay.isTouch(touch) && _gui_replay.State == gui_object_browse.State_GUI.state_active)
                {
                    Time.timeScale = 1;
                    Application.LoadLevel("Levels");
                }else
                if (_gui_next.isTouch(touch) && _gui_next.State == gui_object_browse.State_GUI.state_active)
                {
                    // "NumLevelsPlay" is the current level count. If the next one would equal
                    // "NumLevelsAll" the game goes to MainMenu, else the new count is saved and
                    // "Levels" reloads; with 4 of 5 the game goes to MainMenu, with 2 of 5 it
                    // saves 3.
                    int _lastLevelCount = PlayerPrefs.GetInt("NumLevelsPlay");
                    if (_lastLevelCount + 1 == PlayerPrefs.GetInt("NumLevelsAll"))
                    {
                        Application.LoadLevel("MainMenu");
                    }
                    else
                    {
                        PlayerPrefs.SetInt("NumLevelsPlay", _lastLevelCount + 1);
                        PlayerPrefs.Save();

                        Application.LoadLevel("Levels");
                    }
                    Time.timeScale = 1;
                }
            }
        }
        else
        {
            // With no input at all the joystick is released once, the same as moving off it.
            if (!_joyInCenter) // if command is not joystick center
            {
                onChangeCommand(le_Control_Command.cc_jsk_center);
                _joyInCenter = true;
            }
        }

        if (gameState == LevelEngine_Main.State.Game)
        {
            // Called on each Game frame until the panel named by _gui_joystick_state reports
            // state_active.
            if (isGUIObjectOpen)
            {
                switch (_gui_joystick_state)
                {
                    case le_Control_Command.cc_brws_left:
                        _gui_escape_left.onOpen();
                        if (_gui_escape_left.State == gui_object_browse.State_GUI.state_active)
                            isGUIObjectOpen = false;
                        break;
                    case le_Control_Command.cc_brws_right:
                        _gui_escape_right.onOpen();
                        if (_gui_escape_right.State == gui_object_browse.State_GUI.state_active)
                            isGUIObjectOpen = false;
                        break;
                    case le_Control_Command.cc_brws_up:
                        _gui_escape_up.onOpen();
                        if (_gui_escape_up.State == gui_object_browse.State_GUI.state_active)
                            isGUIObjectOpen = false;
                        break;
                    case le_Control_Command.cc_brws_down:
                        _gui_escape_down.onOpen();
                        if (_gui_escape_down.State == gui_object_browse.State_GUI.state_active)
                            isGUIObjectOpen = false;
                        break;
                }
            }

            // Only the first panel in state_close is stepped each frame, until its Active becomes
            // false.
            if (isGUIObjectClose)
            {
                if (_gui_escape_left.State == gui_object_browse.State_GUI.state_close)
                {
                    _gui_escape_left.onClose();
                    if (!_gui_escape_left.Active)
                        isGUIObjectClose = false;
                }
                else if (_gui_escape_right.State == gui_object_browse.State_GUI.state_close)
                {
                    _gui_escape_right.onClose();
                    if (!_gui_escape_right.Active)
                        isGUIObjectClose = false;
                }
                else if (_gui_escape_up.State == gui_object_browse.State_GUI.state_close)
                {
                    _gui_escape_up.onClose();
                    if (!_gui_escape_up.Active)
                        isGUIObjectClose = false;
                }
                else if (_gui_escape_down.State == gui_object_browse.State_GUI.state_close)
                {
                    _gui_escape_down.onClose();
                    if (!_gui_escape_down.Active)
                        isGUIObjectClose = false;
                }
            }
        }
    }

    /// <summary>
    /// Inclusive at both ends: (0, 5, 5) gives true and (0, 5.1, 5) gives false.
    /// </summary>
    private bool Diapazon(float min, float current, float max)
    {
        if (current >= min && current <= max)
            return true;

        return false;
    }

    /// <summary>
    /// Receives commands from the "le_Control_Command" message. The pause, resume, level-end and
    /// help commands apply in any state; the rest apply only in Game.
    /// </summary>
    private void onLEControlCommand(le_Control_Command cc_user)
    {
        // The other effect of pausing is handled by the comment below; the button states set after
        // it make doUnactiveWindow slide the buttons in.
        if (cc_user == le_Control_Command.cc_on_pause)
        {
            gameState = LevelEngine_Main.State.Pause;
            // Pausing sets timeScale to 0, which makes deltaTime 0 on later frames. Copying the
            // current deltaTime into fixedDeltaTime gives the pause window a frame's step, because
            // its slide-in code advances by fixedDeltaTime. The physics step kept in Awake is
            // given back when the pause ends or the level is left from it.
            Time.fixedDeltaTime = Time.deltaTime;
            Time.timeScale = 0;
            _gui_pause.State = gui_object_browse.State_GUI.state_open;
            _gui_replay.State = gui_object_browse.State_GUI.state_open;
            _gui_menu.State = gui_object_browse.State_GUI.state_open;
            AdvertisementManager.Show();
        }
        else if (cc_user == le_Control_Command.cc_off_pause)
        {
            // Resuming restores time and the physics step, drops the help flag, and sets the
            // buttons to close so OnGUI slides them back up; the cross is hidden straight away.
            gameState = LevelEngine_Main.State.Game;
            Time.timeScale = 1;
            Time.fixedDeltaTime = _fixedDeltaTime;
            _showHelp = false;
            _gui_pause.State = gui_object_browse.State_GUI.state_close;
            _gui_replay.State = gui_object_browse.State_GUI.state_close;
            _gui_menu.State = gui_object_browse.State_GUI.state_close;
            _gui_cross.State = gui_object_browse.State_GUI.state_deactive;
            AdvertisementManager.Hide();
        }
        else if (cc_user == le_Control_Command.cc_level_complete)
        {
            // Time stops and OnGUI switches to the over window; fixedDeltaTime is left as it is.
            gameState = LevelEngine_Main.State.Over;
            Time.timeScale = 0;
            AdvertisementManager.Show();
        }
        else if (cc_user == le_Control_Command.cc_level_failed)
        {
            gameState = LevelEngine_Main.State.Over;
            _levelFailed = true;
            Time.timeScale = 0;
            AdvertisementManager.Show();
        }
        else if (cc_user == le_Control_Command.cc_show_help)
        {
            // Shows the help window with the current _numHelp indices; unlike onSetNumHelp it does
            // not reset or reopen the cross.
            gameState = LevelEngine_Main.State.Pause;
            Time.timeScale = 0;
            _showHelp = true;
        }
        else if (gameState == LevelEngine_Main.State.Game && _gui_joystick_state != cc_user)
        {
            // Joystick and browse commands are applied only in Game state, and only when they
            // differ from the last one accepted.
            _gui_joystick_state = cc_user;

            switch (cc_user)
            {
                case le_Control_Command.cc_null:
                    break;
                case le_Control_Command.cc_jsk_center:
                    _gui_joystick.onCenter();
                    break;
                case le_Control_Command.cc_jsk_left:
                    // The arm moves only if its active zone allows it, but _gui_joystick_state
                    // still records the command either way.
                    if(_gui_joystick.getActiveZone.left)
                        _gui_joystick.onLeft();
                    break;
                case le_Control_Command.cc_jsk_right:
                    if(_gui_joystick.getActiveZone.right)
                        _gui_joystick.onRight();
                    break;
                case le_Control_Command.cc_jsk_up:
                    if(_gui_joystick.getActiveZone.up)
                        _gui_joystick.onUp();
                    break;
                case le_Control_Command.cc_jsk_down:
                    if(_gui_joystick.getActiveZone.down)
                        _gui_joystick.onDown();
                    break;
                case le_Control_Command.cc_brws_left:
                    // Marks the panel as opening; Update then calls onOpen on each frame until it
                    // is active.
                    _gui_escape_left.State = gui_object_browse.State_GUI.state_open;
                    isGUIObjectOpen = true;
                    break;
                case le_Control_Command.cc_brws_right:
                    _gui_escape_right.State = gui_object_browse.State_GUI.state_open;
                    isGUIObjectOpen = true;
                    break;
                case le_Control_Command.cc_brws_up:
                    _gui_escape_up.State = gui_object_browse.State_GUI.state_open;
                    isGUIObjectOpen = true;
                    break;
                case le_Control_Command.cc_brws_down:
                    _gui_escape_down.State = gui_object_browse.State_GUI.state_open;
                    isGUIObjectOpen = true;
                    break;
                case le_Control_Command.cc_brws_esc:
                    // Every Active panel is set to close, and Update then steps them out one at a
                    // time.
                    if (_gui_escape_left.Active)
                        _gui_escape_left.State = gui_object_browse.State_GUI.state_close;
                    if (_gui_escape_right.Active)
                        _gui_escape_right.State = gui_object_browse.State_GUI.state_close;
                    if (_gui_escape_up.Active)
                        _gui_escape_up.State = gui_object_browse.State_GUI.state_close;
                    if (_gui_escape_down.Active)
                        _gui_escape_down.State = gui_object_browse.State_GUI.state_close;
                    isGUIObjectClose = true;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Forwards the allowed zones from "le_Control_Joystick_Color" to the joystick's colouring.
    /// </summary>
    private void onSetJoystickColor(ActiveZone az)
    {
        _gui_joystick.onJoystickColor(az);
    }

    /// <summary>
    /// Stores the two string indices and pauses. The cross is put back at its rest point before it
    /// is opened, so it slides in again each time help is shown.
    /// </summary>
    private void onSetNumHelp(int _num1, int _num2)
    {
        _numHelp = new int[] { _num1, _num2 };
        gameState = LevelEngine_Main.State.Pause;
        Time.timeScale = 0;
        _gui_cross.Center = _gui_cross.CenterDefault;
        _gui_cross.State = gui_object_browse.State_GUI.state_open;
        _showHelp = true;
    }

    private void onChangeCommand(le_Control_Command cc)
    {
        // cc_game_pause is always forwarded, because each press toggles pause, and so are the
        // browse commands, which come once per swipe or escape press. Other commands are
        // forwarded only when they change, so held input does not flood listeners.
        if (cc == le_Control_Command.cc_game_pause)
            Messenger<le_Control_Command>.Broadcast("le_Main_ControlCommand", cc);
        else if (_gui_command != cc || (cc >= le_Control_Command.cc_brws_left && cc <= le_Control_Command.cc_brws_esc))
        {
            _gui_command = cc;
            Messenger<le_Control_Command>.Broadcast("le_Main_ControlCommand", cc);
        }
    }
    
    /// <summary>
    /// Window IDs 0, 1 and 2 keep the pause, over and help windows apart for IMGUI.
    /// </summary>
    void OnGUI()
    {
        if (gameState == LevelEngine_Main.State.Pause)
        {
            GUI.skin = _gui_skin;
            // UnActive Window
            if (!_showHelp)
                GUI.Window(0, _rectUnActiveWindow, doUnactiveWindow, " ");
            else
                GUI.Window(2, _rectUnActiveWindow, doHelpWindow, " ");
        }
        else if (gameState == LevelEngine_Main.State.Game)
        {
            // Back in Game, each button that was set to close moves back up by deltaTime until it
            // passes its rest y and snaps there. Pause becomes active again, while replay and menu
            // become deactive.
            if (_gui_pause.State == gui_object_browse.State_GUI.state_close)
            {
                _gui_pause.Center -= _gui_pause.Direction  * Time.deltaTime;

                if (_gui_pause.Center.y > _gui_pause.CenterDefault.y)
                {
                    _gui_pause.Center = _gui_pause.CenterDefault;
                    _gui_pause.State = gui_object_browse.State_GUI.state_active;
                }
            }

            if (_gui_replay.State == gui_object_browse.State_GUI.state_close)
            {
                _gui_replay.Center -= _gui_replay.Direction * Time.deltaTime;

                if (_gui_replay.Center.y > _gui_replay.CenterDefault.y)
                {
                    _gui_replay.Center = _gui_replay.CenterDefault;
                    _gui_replay.State = gui_object_browse.State_GUI.state_deactive;
                }
            }

            if (_gui_menu.State == gui_object_browse.State_GUI.state_close)
            {
                _gui_menu.Center -= _gui_menu.Direction * Time.deltaTime;

                if (_gui_menu.Center.y > _gui_menu.CenterDefault.y)
                {
                    _gui_menu.Center = _gui_menu.CenterDefault;
                    _gui_menu.State = gui_object_browse.State_GUI.state_deactive;
                }
            }
        }
        else if (gameState == LevelEngine_Main.State.Over)
        {
            GUI.skin = _gui_skin;
            // Over Game Window
            GUI.Window(1, _rectUnActiveWindow, doOverGameWindow, " ");
        }
    }

    /// <summary>
    /// Slides the open buttons in by fixedDeltaTime until each passes its target y, then marks it
    /// active so Update's pause checks accept it.
    /// </summary>
    void doUnactiveWindow(int windowID)
    {
        // buttons
        if (_gui_pause.State == gui_object_browse.State_GUI.state_open)
        {
            _gui_pause.Center += _gui_pause.Direction * Time.fixedDeltaTime;

            if (_gui_pause.Center.y < _gui_pause.CenterDestanation.y)
            {
                _gui_pause.Center = _gui_pause.CenterDestanation;
                _gui_pause.State = gui_object_browse.State_GUI.state_active;
            }
        }
        // IMGUI measures y from the top and these objects from the bottom, so each draw flips with
        // Screen.height - Top.
        GUI.DrawTexture(new Rect(_gui_pause.Left, Screen.height - _gui_pause.Top, _gui_pause.Width, _gui_pause.Height), _gui_pause.SetTexture.texture);

        if (_gui_replay.State == gui_object_browse.State_GUI.state_open)
        {
            _gui_replay.Center += _gui_replay.Direction  * Time.fixedDeltaTime;

            if (_gui_replay.Center.y < _gui_replay.CenterDestanation.y)
            {
                _gui_replay.Center = _gui_replay.CenterDestanation;
                _gui_replay.State = gui_object_browse.State_GUI.state_active;
            }
        }
        GUI.DrawTexture(new Rect(_gui_replay.Left, Screen.height - _gui_replay.Top, _gui_replay.Width, _gui_replay.Height), _gui_replay.SetTexture.texture);

        if (_gui_menu.State == gui_object_browse.State_GUI.state_open)
        {
            _gui_menu.Center += _gui_menu.Direction  * Time.fixedDeltaTime;

            if (_gui_menu.Center.y < _gui_menu.CenterDestanation.y)
            {
                _gui_menu.Center = _gui_menu.CenterDestanation;
                _gui_menu.State = gui_object_browse.State_GUI.state_active;
            }
        }
        GUI.DrawTexture(new Rect(_gui_menu.Left, Screen.height - _gui_menu.Top, _gui_menu.Width, _gui_menu.Height), _gui_menu.SetTexture.texture);
        // Pause message, string index 11, centred in the middle half of the screen.
        GUI.Label(
            new Rect(Screen.width/4, Screen.height / 4, Screen.width/2, Screen.height/2), _langArray.getReturnArray(11), _styleLabelsWhite);
    }

    /// <summary>
    /// Sets the button positions on every call and marks them active at once, so in the over window
    /// they appear with no slide and can be pressed straight away.
    /// </summary>
    void doOverGameWindow(int windowID)
    {
        // Screen.width / 2 is integer division, so an odd width rounds down by half a pixel.
        _gui_replay.Center = new Vector2(Screen.width / 2, Screen.height / 4);
        _gui_replay.State = gui_object_browse.State_GUI.state_active;
        GUI.DrawTexture(new Rect(_gui_replay.Left, Screen.height - _gui_replay.Top, _gui_replay.Width, _gui_replay.Height), _gui_replay.SetTexture.texture);
        _gui_menu.Center = new Vector2(Screen.width / 2 - _gui_menu.Width * 1.5f, Screen.height / 4);
        _gui_menu.State = gui_object_browse.State_GUI.state_active;
        GUI.DrawTexture(new Rect(_gui_menu.Left, Screen.height - _gui_menu.Top, _gui_menu.Width, _gui_menu.Height), _gui_menu.SetTexture.texture);

        // Only a completed level shows next, string 12 and the time; a failed level shows string
        // 31 instead.
        if (!_levelFailed)
        {
            _gui_next.Center = new Vector2(Screen.width / 2 + _gui_next.Width * 1.5f, Screen.height / 4);
            _gui_next.State = gui_object_browse.State_GUI.state_active;
            GUI.DrawTexture(new Rect(_gui_next.Left, Screen.height - _gui_next.Top, _gui_next.Width, _gui_next.Height), _gui_next.SetTexture.texture);
            GUI.Label(
                new Rect(0, Screen.height / 8, Screen.width, Screen.height/4), _langArray.getReturnArray(12), _styleLabelsWhite);
            GUI.Label(
                new Rect(0, Screen.height / 8 * 3, Screen.width, Screen.height/4), timeGUIText.text, _styleLabelsWhite);
        }
        else
        {
            GUI.Label(
                new Rect(0, Screen.height / 8, Screen.width, Screen.height / 4), _langArray.getReturnArray(31), _styleLabelsWhite);
        }
    }

    /// <summary>
    /// Shows the pause button and the help text at indices _numHelp[0] and, when not 0,
    /// _numHelp[1], then slides the cross in the same way as the pause buttons.
    /// </summary>
    void doHelpWindow(int windowID)
    {
        GUI.DrawTexture(new Rect(_gui_pause.Left, Screen.height - _gui_pause.Top, _gui_pause.Width, _gui_pause.Height), _gui_pause.SetTexture.texture);
        GUI.Label(
                new Rect(_rectUnActiveWindow.width / 6, _rectUnActiveWindow.height / 6, _rectUnActiveWindow.width / 3 * 2, _rectUnActiveWindow.height / 3), _langArray.getReturnArray(_numHelp[0]), _styleLabelsWhite);

        if (_numHelp[1] != 0)
        {
            GUI.Label(
                    new Rect(_rectUnActiveWindow.width / 6, _rectUnActiveWindow.height / 2, _rectUnActiveWindow.width / 3 * 2, _rectUnActiveWindow.height / 4), _langArray.getReturnArray(_numHelp[1]), _styleLabelsWhite);
        }


        if (_gui_cross.State == gui_object_browse.State_GUI.state_open)
        {
            _gui_cross.Center += _gui_cross.Direction * Time.fixedDeltaTime;

            if (_gui_cross.Center.y < _gui_cross.CenterDestanation.y)
            {
                _gui_cross.Center = _gui_cross.CenterDestanation;
                _gui_cross.State = gui_object_browse.State_GUI.state_active;
            }
        }
        GUI.DrawTexture(new Rect(_gui_cross.Left, Screen.height - _gui_cross.Top, _gui_cross.Width, _gui_cross.Height), _gui_cross.SetTexture.texture);

    }

    /// <summary>
    /// true gives 1 and false gives 0.
    /// </summary>
    private int boolTOint(bool b)
    {
        if (b)
            return 1;
        else
            return 0;
    }

    /// <summary>
    /// Only exactly 1 gives true; 0, 2 or -1 all give false.
    /// </summary>
    private bool intTObool(int i)
    {
        if (i == 1)
            return true;
        else
            return false;
    }
}

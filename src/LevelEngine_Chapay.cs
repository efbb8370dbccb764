/*
 * Drives the hero around a circular tower. A state machine in the Start coroutine reads joystick
 * commands that arrive through Messenger into ccNext. It then moves the hero around the ring of
 * segments, up and down levels, or inward through the middle to the opposite segment, using a
 * tower_matrix built for the level saved in PlayerPrefs. Animation sequences are queued in the sm
 * arrays and drained by subMove, which then hands control to a stored next state. The Center
 * transform is shared with another script: this one sends it commands, reads back its state and
 * places the hero relative to its position and yaw. A crossing that ends on a segment whose
 * StepCenter is 5 completes the level, and a cc_level_failed command ends it through the Caught
 * clip.
 */
using UnityEngine;
using System.Collections;

public class LevelEngine_Chapay : MonoBehaviour {
	
	/// <summary>
	/// Saved speed multiplier; it sets the speed of the turbo clips and scales the angular walk
	/// speed around the ring directly.
	/// </summary>
	private float gameSpeed = 1.0f;
	/// <summary>
	/// Speed for the ordinary clips and for the inward and outward walk: it stays 1 unless
	/// gameSpeed is above 1, and then it is fixed at 1.5 rather than following gameSpeed.
	/// </summary>
	private float a_GameSpeed = 1.0f;
	private State state;
	/// <summary>
	/// Level index read from PlayerPrefs; it selects the tower_matrix layout and, for 0 and 8,
	/// turns on the help broadcasts. It stays 0 when the key is missing.
	/// </summary>
	private int NUMBER_LEVEL ;    
    private Transform transformCenter;// Ссылка на Центр вращения
	private Vector2 transformCenterOld;// Старый угол поворота и высота Центра, для однократного открывания помощи
    private Transform transformChapay;
    private tower_matrix towerMatrix;
    private tower_matrix_base towerMatrixNow;
    private Vector2 towerSegmentCount;// x - кол-во сегментов, y - кол-во уровней
    private float distance = 10f;// Дистанция до центра
    private float stepAngle = 9f;// Шагов за 1 сек. 180/20=9
    private float stepIn = 1.0f;// Шагов за 1 сек. 2/2.0=1.0
	private float stepHeight = 0.5f;// Шагов за 1 сек для градного перехода между устами
    private float towerSegmentAngle;// 360/20= угловой размер столба. 
	/// <summary>
	/// Yaw in degrees the current step must reach. It can be 360 when the hero wraps past the last
	/// segment, so the increasing angle in Move has a target above every real yaw.
	/// </summary>
	public float towerSegmentFinishAngle;// Для дробного перехода на 2-й столб.
    private float heightElement = 1.0f;// Высота одного уровня столба
    private float heightHeroPosition;// Высота Героя
    /// <summary>
    /// Current distance from the Center axis during an in or out move; it starts at distance,
    /// shrinks to 2 and grows back.
    /// </summary>
    private float distanceIn;// Дополнительное расстояние для входа на балкон
    private Vector2 towerSegmentNum;// Номер сегмента x и уровня y
    /// <summary>
    /// ccNow is the command the hero last acted on and ccNext the latest one received; Wait and
    /// Move compare them to decide whether a new command must be handled or the current walk
    /// continued.
    /// </summary>
    private LevelEngine_Control_GUI.le_Control_Command ccNow = LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center;// Состояние движения героя.
    private LevelEngine_Control_GUI.le_Control_Command ccNext = LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center;//Введенная команда
    private LevelEngine_Center.le_Center_Command centerState;// Состояние Центра. В ходе игры может меняться как из скритпа чапая так и из скрипта центра.
    private MoveDirection moveDirection = MoveDirection.None;
	private LookDirection lookDirection = LookDirection.None;
	private string smAltAnimName;
	private bool smAltAnimPlay = false;
	/// <summary>
	/// Seconds of unchanged input left before Wait plays a random alternative idle; reset to 6 on
	/// each new command.
	/// </summary>
	private float smSecondLeft = 6.0f;
	/// <summary>
	/// Sign of the turn chosen before sitting: 1 picks TurnLeft90d, -1 picks TurnRight90d.
	/// </summary>
	private int smTurnDirection = 0;
	/// <summary>
	/// Queue of clips for subMove, up to four; index 0 is the clip playing and smArrayCount says
	/// how many entries are live. Entries beyond the count are left as they were.
	/// </summary>
	public string[] smArrayPlayingAnim = new string[4];
	/// <summary>
	/// Yaw the hero snaps to when the clip at the same index ends.
	/// </summary>
	public float[] smArrayFinalAngles = new float[4];
	private int smArrayCount = 0;
	/// <summary>
	/// State and clip that subMove switches to once the queue is drained.
	/// </summary>
	private State smFinalState;
	private string smFinalAnim;
    private string smLookAnimName;// Анимация посмотреть
	private bool showHelp = false;
	/// <summary>
	/// Set after one help broadcast while looking, so that a still camera does not broadcast on
	/// every frame.
	/// </summary>
	private bool checkedHelp = false;
	/// <summary>
	/// Per-second descent and yaw rate of the Center during the opening camera move, computed in
	/// Awake.
	/// </summary>
	private float fsCenterDownStep;
	private float fsCenterRotateStep;
	/// <summary>
	/// Full-screen black overlay faded out by InitWait and then destroyed.
	/// </summary>
	private GUITexture blackLock;
	
	#region Animation
	//Анимации перемещения
    public AnimationClip a_Idle;
    public AnimationClip a_Walk, a_Walk_Turbo;
    public AnimationClip a_SitDown;
    // Анимации покоя
    public AnimationClip a_Idle1;
    public AnimationClip a_Idle2;
    public AnimationClip a_Idle3;
    // Анимации смотреть
    public AnimationClip a_LookLeft;
    public AnimationClip a_LookLeftEsc;
    public AnimationClip a_LookRight;
    public AnimationClip a_LookRightEsc;
    public AnimationClip a_LookUp;
    public AnimationClip a_LookUpEsc;	
    public AnimationClip a_LookDown;
	public AnimationClip a_LookDownEsc;
    // Анимации поворотов и шагов
    public AnimationClip a_StandUp;
    public AnimationClip a_StairsUp, a_StairsUp_Turbo;
    public AnimationClip a_StairsDown, a_StairsDown_Turbo;
    public AnimationClip a_StandsSteps4;
    public AnimationClip a_TurnRight90d;
    public AnimationClip a_TurnLeft90d;
    public AnimationClip a_OnBalkon; // Выходит на балкон
    // Анимации Глаз
    public AnimationClip a_Glaza;// Открывать и закрывать
    // Анимации открывание замка
    public AnimationClip a_LockLeft;
    public AnimationClip a_LockRight;
    public AnimationClip a_LockIn1;
    public AnimationClip a_LockIn2;
	// Анимации проигрыша
	public AnimationClip a_Caught;
	
	#endregion
	#region Constructor
	
	/// <summary>
	/// Start dispatches each value to the method of the same name, except Idle and GameOver, which
	/// have no handler and so leave the hero inert.
	/// </summary>
	public enum State {
        Idle,
        Setup, //Инициализация
		InitWait,
		FinSetup,
		Wait, // Ожидание нажатия дижения
		Move, // Движения
		subMove,
		Look, // Переход к отображению уменьшительного поля
		OverComplete, // Голова вышла на балкон
		OverFailed, // Голова полетела
		GameOver
    }
	public enum LookDirection {
		None = 0,
		Left = 1,
		Right = 2,
		Up = 3,
		Down = 4
	}
    /// <summary>
    /// The values double as multipliers: Left and Right give the sign of the yaw change and of the
    /// segment step, and In and Out give the sign and a factor of 2 for the radial step in Move.
    /// </summary>
    public enum MoveDirection {
		None = 0,
		Left = 1,
        Right = -1,
        In = -2,
        Out = 2
    }
	#endregion
	#region Monosetup
		
    /// <summary>
    /// Runs before Start, so the matrix, angles and opening camera pose are in place when the Setup
    /// state runs.
    /// </summary>
    void Awake()
    {
		if (PlayerPrefs.HasKey("NumLevelsPlay")) {
        	NUMBER_LEVEL = PlayerPrefs.GetInt("NumLevelsPlay");
		}
		if (PlayerPrefs.HasKey("GameSpeed")) {
			gameSpeed = PlayerPrefs.GetFloat("GameSpeed");
		}
		// Any speed above 1 selects 1.5 for the ordinary clips; a speed of 1 or below leaves them
		// at 1.
		if (gameSpeed > 1) {
			a_GameSpeed = 1.5f;
		}
        transformChapay = transform;
		heightHeroPosition = transformChapay.position.y;
        transformCenter = GameObject.Find("Center").transform;// Ссылка на Центр вращения для правильного отображения дигания Чапая и установки камеры для того.
        // Levels 0 and 8 enable the help broadcasts sent when movement pauses.
        if (NUMBER_LEVEL == 0) {
			showHelp = true;
		} else if (NUMBER_LEVEL == 8) {
			showHelp = true;
		}
        towerMatrix = new tower_matrix(NUMBER_LEVEL);// Создается класс матрицы TowerMatrix
        towerSegmentCount = towerMatrix.MatrixSize;// Кол-во сегментов в столбе и уровней столба
        // Vector2.up is (0, 1): segment 0 on level 1.
        towerSegmentNum = Vector2.up;// Герой стоит на первом сегменте в первом уровне.
        towerMatrixNow = towerMatrix.getMatrixElement(towerSegmentNum);// Запоминается состояние тайла в матрице на котором находится герой
        towerSegmentAngle = 360f / towerSegmentCount.x;// Угол на 1 сегмент
        // Half a segment per second, so at gameSpeed 1 one segment step takes two seconds; with 20
        // segments that is 18 degrees per segment at 9 degrees per second.
        stepAngle = towerSegmentAngle / 2f;
		towerSegmentFinishAngle = 0f;
        // Radius and radial step are tuned for 12, 20, 28 and 36 segments; any other count keeps
        // the defaults 10 and 1.
        if (towerSegmentCount.x == 20) {
			distance = 10f;
			stepIn = 1f;
		} else if (towerSegmentCount.x == 12) {
			distance = 6.5f;
			stepIn = 0.65f;
		} else if (towerSegmentCount.x == 28) {
			distance = 13.5f;
			stepIn = 1.4f;
		} else if (towerSegmentCount.x == 36){
			distance = 17;
			stepIn = 1.7f;
		}
        // Places the hero at yaw 0 on the ring, the same spot Move computes for a Center yaw of 0:
        // distance units along +z from the Center.
        transformChapay.position = new Vector3(transformCenter.position.x, heightHeroPosition, distance);
        // Для примера установим дигание камеры Центра к уровню балкона
        tower_matrix_base tmb;
        // Searches level count.y - 5 for the exit segment (StepCenter 5). The loop does not break,
        // so if several segments match, the last one sets the camera.
        for (int i = 0; i < towerSegmentCount.x; i++) {
			tmb = towerMatrix.getMatrixElement(new Vector2(i, towerSegmentCount.y - 5));// Целевую высоту выбираю 5 - это балкон
			if (tmb.StepCenter == 5) {
        		transformCenter.position = new Vector3(0, towerSegmentCount.y - 3, 0);// Ставим высоту башни == 3
        		transformCenter.rotation = Quaternion.Euler(0, i * towerSegmentAngle, 0);// Поворачиваем башню так, чтобы она смотрела на наш балкон
				// FinSetup lowers the Center at this rate each second, so a drop of count.y - 6
				// units takes two seconds.
				fsCenterDownStep = (towerSegmentCount.y - 6) * 0.5f;
				// The yaw rate is chosen so that two seconds of rotation carry i times the segment
				// angle on to 360 when it is below 180, or back to 0 otherwise. With 20 segments,
				// i = 5 gives 90 degrees and 135 per second; i = 15 gives 270 degrees and -135 per
				// second.
				if (i * towerSegmentAngle < 180) {
					fsCenterRotateStep = (360f - i * towerSegmentAngle) * 0.5f;
				} else {
					fsCenterRotateStep = -i * towerSegmentAngle * 0.5f;
				}
				onSetJoystickColor(tmb);
			}
		}
        // Stretches the overlay over the whole screen before the fade begins.
        blackLock = GameObject.Find("BlackLock").GetComponent<GUITexture>();
		blackLock.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
        // Переводим игру в инициализацию
        state = State.Setup;
    }
	
	#region Подписка и отписка на слушателей
	void OnEnable()
	{
		// Center messages keep centerState in step; control messages land in ccNext and are acted
		// on by the state methods on later frames.
		Messenger<LevelEngine_Center.le_Center_Command>.AddListener("le_Chapay_CenterCommand", onLEChapayCenterCommand);
		Messenger<LevelEngine_Control_GUI.le_Control_Command>.AddListener("le_Chapay_ControlCommand", onLEChapayControlCommand);
	}
	void OnDisable()
	{
		Messenger<LevelEngine_Center.le_Center_Command>.RemoveListener("le_Chapay_CenterCommand", onLEChapayCenterCommand);
		Messenger<LevelEngine_Control_GUI.le_Control_Command>.RemoveListener("le_Chapay_ControlCommand", onLEChapayControlCommand);
	}
	#endregion
    #endregion
	#region Monoprocess
    /// <summary>
    /// Each frame this calls the handler for the current state once and yields, so a state change
    /// made by a handler takes effect on the next frame.
    /// </summary>
    IEnumerator Start()
    {
        while(true) {
            switch (state) {
					case State.Setup:
				Setup();
						break;
					case State.InitWait:
				InitWait();
						break;
					case State.FinSetup:
						FinSetup();
				break;
					case State.Wait:
						Wait();
				break;
					case State.Move:
						Move();
				break;
					case State.subMove:
						subMove();
				break;
					case State.Look:
						Look();
				break;
					case State.OverComplete:
						OverComplete();
				break;
					case State.OverFailed:
						OverFailed();
				break;
                    default:
                        break;
            }
            // Run a coroutine every frame. You could make this
            // run slower by increasing the yielded value.
            yield return null;
        }
    }
	
	void Update () {
	}
	void OnGUI(){
	}
	#endregion
	#region Monostates
	/// <summary>
	/// Configures clip layers, wrap modes and speeds once. The eye clip is on layer 1 and loops, so
	/// it plays on top of every body clip.
	/// </summary>
	void Setup () {
            animation.wrapMode = WrapMode.Once;
			animation[a_Glaza.name].layer = 1;
			animation[a_Glaza.name].wrapMode = WrapMode.Loop;
			animation[a_Idle.name].wrapMode = WrapMode.Loop;
			animation[a_Walk.name].wrapMode = WrapMode.Loop;
			animation[a_Walk_Turbo.name].wrapMode = WrapMode.Loop;
            // Stop clears anything already playing before the opening look-up pose starts.
            animation.Stop();
			animation[a_Walk_Turbo.name].speed = gameSpeed;
			animation[a_StairsUp_Turbo.name].speed = gameSpeed;
			animation[a_StairsDown_Turbo.name].speed = gameSpeed;
			animation[a_Walk.name].speed = a_GameSpeed;
			animation[a_StandUp.name].speed = a_GameSpeed;
			animation[a_SitDown.name].speed = a_GameSpeed;
			animation[a_TurnLeft90d.name].speed = a_GameSpeed;
			animation[a_TurnRight90d.name].speed = a_GameSpeed;
		
			animation.Play(a_LookUp.name);
		    animation.Play(a_Glaza.name);
			// unStart differs from None, so the later onChangeCenter(None) in FinSetup is sure to
			// be broadcast.
			centerState = LevelEngine_Center.le_Center_Command.unStart;
      		state = State.InitWait;
	}
    /// <summary>
    /// Fades the overlay by 0.01 alpha per frame rather than per second, so the fade time follows
    /// the frame rate; from alpha 1 it takes about 93 frames to drop below 0.08.
    /// </summary>
    void InitWait() {
		float tempAlpha = blackLock.color.a;
		if (tempAlpha < 0.08f) {
			DestroyObject(blackLock);
	      	state = State.FinSetup;
		} else {
			tempAlpha -=0.01f;
			blackLock.color = new Color(0,0,0,tempAlpha);
		}
    }
	/// <summary>
	/// Lowers and turns the Center each frame until it is no more than 2 units above the hero. The
	/// stop is by height only, so the yaw reached depends on how long the descent takes.
	/// </summary>
	void FinSetup () {
		if (transformCenter.position.y > transformChapay.position.y + 2f) {
			transformCenter.position = new Vector3(0, transformCenter.position.y - fsCenterDownStep * Time.deltaTime, 0);
			transformCenter.Rotate(Vector3.up * fsCenterRotateStep * Time.deltaTime);
		} else {
			GameObject.Find("guiTime").GetComponent<GUIText>().enabled = true;
			onChangeCenter(LevelEngine_Center.le_Center_Command.None);
	        // Help levels get a first help check here, once the camera has settled.
	        if (showHelp) Messenger.Broadcast("le_Main_CheckHelp");
      		onSetJoystickColor(towerMatrixNow);
      		moveDirection = MoveDirection.None;
      		lookDirection = LookDirection.None;
			// Queues the look-up return clip; subMove then snaps the yaw to 0, switches to Wait
			// and loops the idle clip.
			animation.Play(a_LookUpEsc.name);
			smArrayPlayingAnim[0] = a_LookUpEsc.name;
			smArrayFinalAngles[0] = 0f;
			smArrayCount = 1;
			smFinalState = State.Wait;
			smFinalAnim = a_Idle.name;
			state = State.subMove;
		}
	}
    /// <summary>
    /// Handles input at rest. A command is acted on only when ccNext differs from ccNow; otherwise
    /// the alternative idle chain runs.
    /// </summary>
    void Wait () {
		smSecondLeft -= Time.deltaTime;
		if (ccNext != ccNow) {
			Idle();
			smAltAnimPlay = false;
			smSecondLeft = 6.0f;
			switch (ccNext) {
				case LevelEngine_Control_GUI.le_Control_Command.cc_null: // Нет нажатий
					break;
				case LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center: // Нажатие в центр джойстика
					break;
				case LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left: // Нажатие на слевой сегмент
					setDirectionValuesLR();
					break;
				case LevelEngine_Control_GUI.le_Control_Command.cc_jsk_right: // Нажатие на правый сегмент джойстика
					setDirectionValuesLR();
					break;
				case LevelEngine_Control_GUI.le_Control_Command.cc_jsk_up: // Нажата верхняя кнопка
					setDirectionValuesIO();
					break;
				case LevelEngine_Control_GUI.le_Control_Command.cc_jsk_down: // Нажата нижняя кнопка
					setDirectionValuesIO();
					break;
				case LevelEngine_Control_GUI.le_Control_Command.cc_brws_left: // Смотреть влево
					lookDirection = LookDirection.Left;
					animation.Play(a_LookLeft.name);
					smLookAnimName = a_LookLeft.name;
					onChangeCenter(LevelEngine_Center.le_Center_Command.turnLeft);
					setDirectionValuesLook();
					break;
				case LevelEngine_Control_GUI.le_Control_Command.cc_brws_right: // Смотреть вправо
					lookDirection = LookDirection.Right;
					animation.Play(a_LookRight.name);
					smLookAnimName = a_LookRight.name;
					onChangeCenter(LevelEngine_Center.le_Center_Command.turnRight);
					setDirectionValuesLook();
					break;
				case LevelEngine_Control_GUI.le_Control_Command.cc_brws_up: // Смотреть вверх
					// Looking up is allowed only below level count.y - 9, and looking down only
					// above level 5; otherwise the press is ignored.
					if (towerSegmentNum.y < towerSegmentCount.y - 9) {
						lookDirection = LookDirection.Up;
						animation.Play(a_LookUp.name);
						smLookAnimName = a_LookUp.name;
						onChangeCenter(LevelEngine_Center.le_Center_Command.turnUp);
						setDirectionValuesLook();
					}
					break;
				case LevelEngine_Control_GUI.le_Control_Command.cc_brws_down: // Смотреть вниз
					if (towerSegmentNum.y > 5) {
						lookDirection = LookDirection.Down;
						animation.Play(a_LookDown.name);
						smLookAnimName = a_LookDown.name;
						onChangeCenter(LevelEngine_Center.le_Center_Command.turnDown);
						setDirectionValuesLook();
					}
					break;
				case LevelEngine_Control_GUI.le_Control_Command.cc_brws_esc:
					break;
				// A failure while resting skips any turn and plays Caught at once.
				case LevelEngine_Control_GUI.le_Control_Command.cc_level_failed:
					state = State.OverFailed;
						Caught();
					break;
				default:
					break;
			}
		} else if (smAltAnimPlay) {
			if (!animation.IsPlaying(smAltAnimName)) {
				if (smAltAnimName != a_Idle3.name) {
					Idle();
					smAltAnimPlay = false;
					smSecondLeft = 6.0f;
				} else {
		      		SitDown();
					smAltAnimName = a_SitDown.name;
				} 
			}
			} else if (smSecondLeft <= 0.0) {
				altIdle();
		}
    }
    /// <summary>
    /// Each frame does one of three things, chosen by moveDirection: pick the next move when none
    /// is active, advance around the ring, or advance along the radius.
    /// </summary>
    void Move () {
        if (moveDirection == MoveDirection.None) { // Новое направление должно быть еще определено
			// Положение по высоте должно быть фиксированно.
			float moveAngle = 0;
            // Snaps the height to the level, clearing any remainder left by the gradual height
            // change of a stair step.
            heightHeroPosition = towerSegmentNum.y * heightElement;
            transformChapay.position = new Vector3(transformChapay.position.x, heightHeroPosition, transformChapay.position.z);
			// On failure, a hero walking left turns right and one walking right turns left, ending
			// at the Center yaw before Caught plays; after any other command Caught plays
			// directly.
			if (ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_level_failed) {
				if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left) {
					TurnRight90d();
					smArrayPlayingAnim[0] = a_TurnRight90d.name;
					smArrayFinalAngles[0] = transformCenter.eulerAngles.y;
					smArrayCount = 1;
					smFinalState = State.OverFailed;
					smFinalAnim = a_Caught.name;
					state = State.subMove;
				} else if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_right) {
					TurnLeft90d();
					smArrayPlayingAnim[0] = a_TurnLeft90d.name;
					smArrayFinalAngles[0] = transformCenter.eulerAngles.y;
					smArrayCount = 1;
					smFinalState = State.OverFailed;
					smFinalAnim = a_Caught.name;
					state = State.subMove;
				} else {
					state = State.OverFailed;
					Caught();
				}
			} else if (ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center ||
				           ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_brws_right ||
				           ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_brws_left ||
				           ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_brws_up ||
				           ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_brws_down) {
					// Встать также могут контроллеры Управляй и Смотри
				moveAngle = transformCenter.eulerAngles.y - transformChapay.eulerAngles.y;
				// moveAngle is the Center yaw minus the hero yaw; a magnitude above 100 means the
				// two angles lie on either side of 0/360, so the sign is flipped. Center 100 and
				// hero 190 after walking left gives -90 and a right turn; Center 10 and hero 280
				// after walking right gives -270, which is flipped to a left turn.
				if (Mathf.Abs(moveAngle) > 100) {
					if (moveAngle > 0) {
						smTurnDirection = -1;
					} else {
						smTurnDirection = 1;
					}
				} else if (moveAngle > 0) {
					smTurnDirection = 1;
				} else {
					smTurnDirection = -1;
				}
					// After an in or out move the hero only sits. In every other case it turns and
					// then sits, with both clips ending at the Center yaw.
					if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_up) {
						SitDown();
						smArrayPlayingAnim[0] = a_SitDown.name;
						smArrayFinalAngles[0] = transformCenter.eulerAngles.y;
						smArrayCount = 1;
					} else {
						if (smTurnDirection > 0) {
							TurnLeft90d();
							smArrayPlayingAnim[0] = a_TurnLeft90d.name;
						} else {
							TurnRight90d();
							smArrayPlayingAnim[0] = a_TurnRight90d.name;
						}
						smArrayPlayingAnim[1] = a_SitDown.name;
						smArrayFinalAngles[0] = transformCenter.eulerAngles.y;
						smArrayFinalAngles[1] = transformCenter.eulerAngles.y;
						smArrayCount = 2;
					}
					smFinalState = State.Wait;
					smFinalAnim = a_Idle.name;
					state = State.subMove;
					// ccNow is updated only for jsk_center; a look command leaves ccNow different
					// from ccNext, so Wait handles the look after the hero has sat down.
					if(ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center) {
						ccNow = ccNext;
					}
            } else if (ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left ||
			ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_right) {
                    setDirectionValuesLR();
            } else if (ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_up ||
			ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_down) {
                    setDirectionValuesIO();
            }
        } else if (moveDirection == MoveDirection.Left || moveDirection == MoveDirection.Right){
            float tempAngle = transformCenter.eulerAngles.y;
            // For a rightward, decreasing move a yaw of 0 is read as 360, so a target such as 342
            // with 20 segments is approached from above.
            if (tempAngle == 0 && moveDirection < 0){
                    tempAngle = 360;
            }
			tempAngle = tempAngle + (int)moveDirection * stepAngle * gameSpeed * Time.deltaTime;		                
            if (moveDirection > 0) {
                    // Leftward moves increase the angle and stop at the target, and a target of
                    // 360 is stored back as 0. If the same command is still held the next step
                    // starts at once; otherwise the None branch stops the hero on the next frame.
                    if (tempAngle >= towerSegmentFinishAngle) {
                            tempAngle = towerSegmentFinishAngle;
							if (tempAngle == 360) {
								tempAngle = 0;
							}
							if (showHelp) {
								Messenger.Broadcast("le_Main_CheckHelp");
							}
		                    if (ccNow == ccNext) {
		                            setDirectionValuesLRCont();
		                    } else {
			                    moveDirection = MoveDirection.None;
							}
                    }
            } else {
                    if (tempAngle <= towerSegmentFinishAngle) {
                            tempAngle = towerSegmentFinishAngle;
							if (showHelp) {
								Messenger.Broadcast("le_Main_CheckHelp");
							}
		                    if (ccNow == ccNext) {
		                            setDirectionValuesLRCont();
		                    } else {
			                    moveDirection = MoveDirection.None;
							}
                    }
            }
			// The height moves toward the new level at 0.5 units per second times gameSpeed, so a
			// one-level stair step takes two seconds at speed 1, the same time as a segment step.
			if (heightHeroPosition != towerSegmentNum.y * heightElement) { // Если различаются значения высотный, то значение высоты немного меняем.
				if (heightHeroPosition > towerSegmentNum.y * heightElement) {
					heightHeroPosition = heightHeroPosition - stepHeight * gameSpeed * Time.deltaTime;
				} else {
					heightHeroPosition = heightHeroPosition + stepHeight * gameSpeed * Time.deltaTime;
				}
			}			
			
			Quaternion rotation = Quaternion.Euler(0, tempAngle, 0);
            transformChapay.position = new Vector3(transformCenter.position.x, heightHeroPosition, transformCenter.position.z);
            // Subtracting rotation times back is the same as adding rotation times forward, so at
            // yaw 0 the hero stands distance units along +z from the Center.
            transformChapay.position -= rotation * Vector3.back * distance;
			
			if (moveDirection != 0) {
					// The hero faces along the ring: Center yaw plus 90 for Left, minus 90 for
					// Right.
					transformChapay.rotation = Quaternion.Euler(0f, transformCenter.eulerAngles.y + 90 * (int)moveDirection, 0f);
			}
        } else if (moveDirection == MoveDirection.In || moveDirection == MoveDirection.Out) {
			// A failure during an inward move queues two right turns, through Center yaw + 90 to
			// the Center yaw, and then Caught.
			if (moveDirection == MoveDirection.In && ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_level_failed) {
				TurnRight90d();
				smArrayPlayingAnim[0] = a_TurnRight90d.name;
				smArrayPlayingAnim[1] = a_TurnRight90d.name;
				smArrayFinalAngles[0] = transformCenter.eulerAngles.y + 90f;
				smArrayFinalAngles[1] = transformCenter.eulerAngles.y;
				smArrayCount = 2;
				smFinalState = State.OverFailed;
				smFinalAnim = a_Caught.name;
				state = State.subMove;
			} else {
	            // In and Out are -2 and 2, so the radius changes by 2 * stepIn units per second at
	            // clip speed 1. With distance 10 and stepIn 1, walking in to the turning radius of
	            // 2 takes four seconds.
	            distanceIn = distanceIn + (int)moveDirection * stepIn * a_GameSpeed * Time.deltaTime;
	            // Inside radius 4 the Center is told to rotateLeft; onChangeCenter sends this only
	            // once, because repeated equal commands are dropped.
	            if (distanceIn < 4 && moveDirection == MoveDirection.In) {
	            	onChangeCenter(LevelEngine_Center.le_Center_Command.rotateLeft);
	            }
	            // At radius 2 the walk reverses outward and the heading is taken from the segment
	            // index, which setDirectionValuesIO has already moved half a ring. With 20
	            // segments, starting on segment 3 (54 degrees) the index became 13, so the hero
	            // leaves at 234 degrees on the opposite side.
	            if (distanceIn < 2 ) {
	                    moveDirection = MoveDirection.Out; // Идем назад с балкона
	                    distanceIn = 2;
						towerSegmentFinishAngle = towerSegmentNum.x * towerSegmentAngle;
	            }
	            Quaternion rotation = Quaternion.Euler(0, towerSegmentFinishAngle, 0);
	            transformChapay.position = new Vector3(transformCenter.position.x, transformChapay.position.y, transformCenter.position.z);
	            transformChapay.position -= rotation * Vector3.back * distanceIn;
	            // Walking in, the hero faces the axis (heading minus 180); walking out, it faces
	            // away from it.
	            if (moveDirection < 0) {
	                    transformChapay.rotation = Quaternion.Euler(0f, towerSegmentFinishAngle-180, 0f);
	            } else {
	                    transformChapay.rotation = Quaternion.Euler(0f, towerSegmentFinishAngle, 0f);
	            }
	            // The crossing ends when the radius passes the ring distance, and the radius is
	            // then clamped to distance.
	            if (distanceIn > distance) {
					if (showHelp) {
						Messenger.Broadcast("le_Main_CheckHelp");
					}
					// A StepCenter of 5 on the reached segment ends the level. Otherwise a command
					// that is still held starts another crossing, and anything else stops the
					// hero.
					if (towerMatrixNow.StepCenter == 5) {
                   		OnBalkon();
                    	state = State.OverComplete;						
	                } else if (ccNow == ccNext) {
	                		setDirectionValuesIO();
	                } else {
		            	moveDirection = MoveDirection.None;					
					}
					distanceIn = distance;
					// centerState is cleared locally without a broadcast, so the next rotateLeft
					// will be sent again.
					centerState = LevelEngine_Center.le_Center_Command.None;
	            }
            }
        }
    }
	/// <summary>
	/// Plays the queued clips in order. When the head clip stops, the hero snaps to its yaw and the
	/// queue shifts down by one; when the last clip ends, the stored final state and clip take
	/// over. Starting a left step from rest queues StandUp at the Center yaw and the turn at yaw +
	/// 90, then enters Move with a walk clip.
	/// </summary>
	void subMove() {
		if (!animation.IsPlaying(smArrayPlayingAnim[0])) {
			transformChapay.rotation = Quaternion.Euler(0f, smArrayFinalAngles[0], 0f);
			if (smArrayCount > 1) {
				for (int i = 1; i < smArrayCount; i ++) {
					smArrayPlayingAnim[i - 1] = smArrayPlayingAnim[i];
					smArrayFinalAngles[i - 1] = smArrayFinalAngles[i];
				}
				animation.Play(smArrayPlayingAnim[0]);
				smArrayCount--;
			} else {
				state = smFinalState;
				animation.Play(smFinalAnim);
			}
		}
	}
    void Look () {
		// A new command other than jsk_center cancels the look: the Center is sent turnEscape and
		// the control side is told cc_brws_esc.
		if (ccNext != ccNow && lookDirection != LookDirection.None && ccNext != LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center) { // Отмена просмотра
			lookDirection = LookDirection.None;
			onChangeCenter(LevelEngine_Center.le_Center_Command.turnEscape);
			Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Control_Command", LevelEngine_Control_GUI.le_Control_Command.cc_brws_esc);
		}
      // centerState returns to None when the Center script reports, through
      // onLEChapayCenterCommand, that its camera move is done.
      if (centerState == LevelEngine_Center.le_Center_Command.None) { // Движения камеры закончились и мы можем перейти дальше
      		// Each look clip is swapped for its matching return clip, which then runs through
      		// subMove back to Wait.
      		if (smLookAnimName == a_LookLeft.name) {
				smLookAnimName = a_LookLeftEsc.name;
			} else if (smLookAnimName == a_LookRight.name) {
				smLookAnimName = a_LookRightEsc.name;
			} else if (smLookAnimName == a_LookUp.name) {
				smLookAnimName = a_LookUpEsc.name;
			} else if (smLookAnimName == a_LookDown.name) {
				smLookAnimName = a_LookDownEsc.name;
			}
            animation.Play(smLookAnimName); // Анимация возвращения в исходное состояние
			smArrayPlayingAnim[0] = smLookAnimName;
			smArrayFinalAngles[0] = transformCenter.eulerAngles.y;
			smArrayCount = 1;
			smFinalState = State.Wait;
			smFinalAnim = a_Idle.name;
			state = State.subMove;
			// Setting ccNow to cc_brws_esc makes any later command differ from it, so Wait acts on
			// that command.
			ccNow = LevelEngine_Control_GUI.le_Control_Command.cc_brws_esc;
			checkedHelp = false;
        }
		
		if (showHelp) {
			// When the Center's yaw and height have not changed since the last frame, the camera
			// has stopped, and one help check is broadcast per look.
			if (transformCenter.eulerAngles.y == transformCenterOld.x && transformCenter.position.y == transformCenterOld.y) {
				if (!checkedHelp) {
					checkedHelp = true;
					Messenger.Broadcast("le_Main_CheckHelp");
				}
			} else {
				transformCenterOld = new Vector2(transformCenter.eulerAngles.y, transformCenter.position.y);
			}
		}
    }
	/// <summary>
	/// Waits for the balcony clip to finish, then reports completion once and parks in GameOver,
	/// which has no handler.
	/// </summary>
	void OverComplete () {
		if (!animation.IsPlaying(a_OnBalkon.name)) {
			Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Main_ControlCommand", LevelEngine_Control_GUI.le_Control_Command.cc_level_complete);
			state = State.GameOver;
		}
    }
	/// <summary>
	/// Waits for the Caught clip to finish, then sends cc_level_failed on the control channel and
	/// parks in GameOver.
	/// </summary>
	void OverFailed () {
		if (!animation.IsPlaying(a_Caught.name)) {
			Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Control_Command", LevelEngine_Control_GUI.le_Control_Command.cc_level_failed);
			state = State.GameOver;
		}
    }
	#endregion
    #region Monomethods
	// Чтобы не дублировался код, выносим функции
	#region setDirectionOrLook
	void setDirectionValuesLR () {
		// Starts a left or right step from rest or after a stop. A StepLeft or StepRight of 10
		// blocks the move; any other value is added to the level, so 1 climbs one level and 0
		// keeps it.
		moveDirection = MoveDirection.None;
		float oldLevel = towerSegmentNum.y;
		if (ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left) {
			if (towerMatrixNow.StepLeft != 10) {
				moveDirection = MoveDirection.Left;
				towerSegmentNum.y = towerSegmentNum.y + towerMatrixNow.StepLeft;
				smArrayPlayingAnim[1] = a_TurnLeft90d.name;
			}
		} else {
			if (towerMatrixNow.StepRight != 10) {
				moveDirection = MoveDirection.Right;
				towerSegmentNum.y = towerSegmentNum.y + towerMatrixNow.StepRight;
				smArrayPlayingAnim[1] = a_TurnRight90d.name;
			}
		}
		if (moveDirection != MoveDirection.None) {
			// The walk or stair clip is chosen from the level change and played by subMove once
			// the queue ends.
			if (oldLevel == towerSegmentNum.y) {
				if (gameSpeed > 1f) {
					smFinalAnim = a_Walk_Turbo.name;
				} else {
					smFinalAnim = a_Walk.name;
				}
			} else if (oldLevel < towerSegmentNum.y) {
				if (gameSpeed > 1f) {
					smFinalAnim = a_StairsUp_Turbo.name;
				} else {
					smFinalAnim = a_StairsUp.name;
				}
			} else {
				if (gameSpeed > 1f) {
					smFinalAnim = a_StairsDown_Turbo.name;
				} else {
					smFinalAnim = a_StairsDown.name;
				}
			}
			// Left adds 1 and Right subtracts 1. Wrapping past the last segment gives index 0 with
			// a target of 360, so the increasing angle in Move can reach it; wrapping below 0 adds
			// the count, so with 20 segments -1 becomes 19 with a target of 342.
			towerSegmentNum.x = towerSegmentNum.x + (int)moveDirection;
            if (towerSegmentNum.x == towerSegmentCount.x) {
                    towerSegmentNum.x = 0f;
                    towerSegmentFinishAngle = 360;
            } else if (towerSegmentNum.x < 0){
                    towerSegmentNum.x = towerSegmentNum.x + towerSegmentCount.x;
                    towerSegmentFinishAngle = towerSegmentNum.x * towerSegmentAngle;
            } else {
            		towerSegmentFinishAngle = towerSegmentNum.x * towerSegmentAngle;
            }
        	towerMatrixNow = towerMatrix.getMatrixElement(towerSegmentNum);
            onSetJoystickColor(towerMatrixNow);
            // The queued clips depend on the hero's last action. After an in or out move only the
            // turn plays; from rest the hero stands up and then turns; after a side step the turn
            // is played twice, the second time ending at Center yaw plus 90 times the direction.
            if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_up) { // Cразу по кнопке. Шаг предидущего контроллена "посидеть", переносим в шаг move
				animation.Play(smArrayPlayingAnim[1]);
				smArrayPlayingAnim[0] = smArrayPlayingAnim[1];
				smArrayFinalAngles[0] = transformCenter.eulerAngles.y + 90 * (int)moveDirection;
				smArrayCount = 1;
            } else {
				if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center || ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_brws_esc) {
					StandUp();
					smArrayPlayingAnim[0] = a_StandUp.name;
				} else if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left || ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_right) {
					animation.Play(smArrayPlayingAnim[1]);
					smArrayPlayingAnim[0] = smArrayPlayingAnim[1];
				}
				smArrayFinalAngles[0] = transformCenter.eulerAngles.y;
				smArrayFinalAngles[1] = transformCenter.eulerAngles.y + 90 * (int)moveDirection;
				smArrayCount = 2;
			}
			smFinalState = State.Move;
			state = State.subMove;
		} else {
			// A blocked step: after an in or out move the hero sits and waits; from rest it plays
			// a lock clip, which the alternative-idle branch of Wait then finishes.
			if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_up) { // Cразу по кнопке. Шаг предидущего контроллена "посидеть", переносим в шаг move
				SitDown();
				smArrayPlayingAnim[0] = a_SitDown.name;
				smArrayFinalAngles[0] = transformCenter.eulerAngles.y;
				smArrayCount = 1;
				smFinalState = State.Wait;
				smFinalAnim = a_Idle.name;
				state = State.subMove;
			} else if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center) {
				if (ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left) {
						smAltAnimName = a_LockLeft.name;
					} else {
						smAltAnimName = a_LockRight.name;
					}
				animation.CrossFade(smAltAnimName);
				smAltAnimPlay = true;
			}
			// ccNext is reset to jsk_center, so when this runs from Move the next frame takes the
			// stop branch there and the hero turns and sits.
			ccNext = LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center;
		}
		ccNow = ccNext;
	}
	/// <summary>
	/// Continues a held side walk from one segment to the next without the subMove queue: the clip
	/// is played directly and the state stays Move. If the next step is blocked, the hero turns
	/// back to the Center yaw and sits.
	/// </summary>
	void setDirectionValuesLRCont() {
		moveDirection = MoveDirection.None;
		// Положение по высоте должно быть фиксированно.
		heightHeroPosition = towerSegmentNum.y * heightElement;
		transformChapay.position = new Vector3(transformChapay.position.x, heightHeroPosition, transformChapay.position.z);
		float oldLevel = towerSegmentNum.y;
		if (ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left) {
			if (towerMatrixNow.StepLeft != 10) {
				moveDirection = MoveDirection.Left;
				towerSegmentNum.y = towerSegmentNum.y + towerMatrixNow.StepLeft;
			}
		} else {
			if (towerMatrixNow.StepRight != 10) {
				moveDirection = MoveDirection.Right;
				towerSegmentNum.y = towerSegmentNum.y + towerMatrixNow.StepRight;
			}
		}
		if (moveDirection != MoveDirection.None) {
			if (oldLevel == towerSegmentNum.y) {
				// Walk loops and simply continues, while the stair clips are restarted for each
				// step.
				Walk();
			} else if (oldLevel < towerSegmentNum.y) {
				StairsUp();
			} else {
				StairsDown();
			}
			state = State.Move;
			towerSegmentNum.x = towerSegmentNum.x + (int)moveDirection;
			if (towerSegmentNum.x == towerSegmentCount.x) {
                towerSegmentNum.x = 0f;
                towerSegmentFinishAngle = 360;
        	} else if (towerSegmentNum.x < 0){
                towerSegmentNum.x = towerSegmentNum.x + towerSegmentCount.x;
                towerSegmentFinishAngle = towerSegmentNum.x * towerSegmentAngle;
			} else {
	    		towerSegmentFinishAngle = towerSegmentNum.x * towerSegmentAngle;
			}
			towerMatrixNow = towerMatrix.getMatrixElement(towerSegmentNum);
            onSetJoystickColor(towerMatrixNow);
		} else {
			// A hero walking left turns right and one walking right turns left before sitting,
			// both clips ending at the Center yaw.
			if (ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left) {
					TurnRight90d();
					smArrayPlayingAnim[0] = a_TurnRight90d.name;
			} else {
					TurnLeft90d();
					smArrayPlayingAnim[0] = a_TurnLeft90d.name;
			}
			smArrayPlayingAnim[1] = a_SitDown.name;
			smArrayFinalAngles[0] = transformCenter.eulerAngles.y;
			smArrayFinalAngles[1] = transformCenter.eulerAngles.y;
			smArrayCount = 2;
			smFinalState = State.Wait;
			smFinalAnim = a_Idle.name;
			state = State.subMove;
			ccNext = LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center;
		}
		ccNow = ccNext;
	}
	/// <summary>
	/// Starts a crossing through the middle. Only a StepCenter of 2 allows it; jsk_up goes in, and
	/// any other command goes out.
	/// </summary>
	void setDirectionValuesIO() {
		moveDirection = MoveDirection.None;
		heightHeroPosition = towerSegmentNum.y * heightElement;
		transformChapay.position = new Vector3(transformChapay.position.x, heightHeroPosition, transformChapay.position.z);
		if (towerMatrixNow.StepCenter == 2) {
			if (ccNext == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_up) {
				moveDirection = MoveDirection.In;
			} else {
				moveDirection = MoveDirection.Out;
			}
		}
		if (moveDirection != MoveDirection.None) {
			// The segment index jumps half a ring at once, so towerMatrixNow and the joystick
			// colours describe the far side during the crossing; with 12 segments, index 8 becomes
			// 14 and wraps to 2.
			distanceIn = distance;
			towerSegmentFinishAngle = towerSegmentNum.x * towerSegmentAngle;
			towerSegmentNum.x = towerSegmentNum.x + towerSegmentCount.x/2f;
			if (towerSegmentNum.x >= towerSegmentCount.x) {
				towerSegmentNum.x = towerSegmentNum.x - towerSegmentCount.x;
			}
			towerMatrixNow = towerMatrix.getMatrixElement(towerSegmentNum);
            onSetJoystickColor(towerMatrixNow);
			// From rest the hero stands and makes two right turns to Center yaw - 180. After a
			// side walk it makes one turn to that yaw, and after another crossing it makes two
			// left turns through Center yaw + 90.
			if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center || ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_brws_esc) {
				StandUp();
				smArrayPlayingAnim[0] = a_StandUp.name;
				smArrayPlayingAnim[1] = a_TurnRight90d.name;
				smArrayPlayingAnim[2] = a_TurnRight90d.name;
				smArrayFinalAngles[0] = transformCenter.eulerAngles.y;
				smArrayFinalAngles[1] = transformCenter.eulerAngles.y -90f;
				smArrayFinalAngles[2] = transformCenter.eulerAngles.y -180f;
				smArrayCount = 3;
			} else if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_right ||
			ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left) {
				if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left) {
					TurnLeft90d();
					smArrayPlayingAnim[0] = a_TurnLeft90d.name;
				} else {
					TurnRight90d();
					smArrayPlayingAnim[0] = a_TurnRight90d.name;
				}
				smArrayFinalAngles[0] = transformCenter.eulerAngles.y -180f;
				smArrayCount = 1;
			} else if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_up) {
				TurnLeft90d();
				smArrayPlayingAnim[0] = a_TurnLeft90d.name;
				smArrayPlayingAnim[1] = a_TurnLeft90d.name;
				smArrayFinalAngles[0] = transformCenter.eulerAngles.y +90f;
				smArrayFinalAngles[1] = transformCenter.eulerAngles.y -180f;
				smArrayCount = 2;
			}
			smFinalState = State.Move;
			// The final clip is always the normal walk, even at turbo speed.
			smFinalAnim = a_Walk.name;
			state = State.subMove;
		} else {
			// When blocked at rest, one of two lock clips is picked at random with even odds;
			// otherwise the hero turns back and sits, or just sits after a crossing.
			if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center) {
				// Если нет выхода, то "прогуляйся" дрыгая глазами.
				float rand = Random.value;
				if (rand > 0.5f) {
					smAltAnimName = a_LockIn1.name;
				} else {
					smAltAnimName = a_LockIn2.name;
				}
				animation.CrossFade(smAltAnimName);
				smAltAnimPlay = true;
			} else {
				if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_right ||
				ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left) {
					if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left) {
						TurnRight90d();
						smArrayPlayingAnim[0] = a_TurnRight90d.name;
					} else {
						TurnLeft90d();
						smArrayPlayingAnim[0] = a_TurnLeft90d.name;
					}
					smArrayPlayingAnim[1] = a_SitDown.name;
					smArrayFinalAngles[0] = transformCenter.eulerAngles.y;
					smArrayFinalAngles[1] = transformCenter.eulerAngles.y;
					smArrayCount = 2;
				} else if (ccNow == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_up) {
					SitDown();
					smArrayPlayingAnim[0] = a_SitDown.name;
					smArrayFinalAngles[0] = transformCenter.eulerAngles.y;
					smArrayCount = 1;
				}
				smFinalState = State.Wait;
				smFinalAnim = a_Idle.name;
				state = State.subMove;
			}
			ccNext = LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center;
		}
		ccNow = ccNext;
	}
	void setDirectionValuesLook() {
		// При нажатии со стороны задаем перемещение
		// расчет, что герою делать, уже завершен, поэтому переходим в следующий мод героя
		ccNow = ccNext;
		// Commits the look command and enters Look. On help levels the stored Center pose is set
		// to (-1, -1), so the first Look frame records a fresh pose instead of matching an old
		// one.
		state = State.Look;
		if (showHelp) {
			checkedHelp = false;
			transformCenterOld = new Vector2(-1, -1);
		}
		// The control side receives the same look command.
		Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Control_Command", ccNow);
	}
	void Idle() {
        animation.CrossFade(a_Idle.name);
	}
	void Walk() {
		if (gameSpeed > 1f) {
        	animation.Play(a_Walk_Turbo.name);
		} else {
			animation.Play(a_Walk.name);
		}
	}
	/// <summary>
	/// Calling Stop before Play rewinds the non-looping stair clip, so each consecutive step
	/// replays it from its start.
	/// </summary>
	void StairsUp() {
		if (gameSpeed > 1f) {
			animation.Stop(a_StairsUp_Turbo.name);
			animation.Play(a_StairsUp_Turbo.name);
		} else {
			animation.Stop(a_StairsUp.name);
			animation.Play(a_StairsUp.name);
		}
	}
	void StairsDown() {
		if (gameSpeed > 1f) {
			animation.Stop(a_StairsDown_Turbo.name);
			animation.Play(a_StairsDown_Turbo.name);
		} else {
			animation.Stop(a_StairsDown.name);
			animation.Play(a_StairsDown.name);
		}
	}
	void StandUp() {
        animation.CrossFade(a_StandUp.name);
	}
	void SitDown() {
        animation.Play(a_SitDown.name);
	}
	void TurnRight90d() {
        animation.Play(a_TurnRight90d.name);
	}
	void TurnLeft90d() {
        animation.Play(a_TurnLeft90d.name);
	}
	void OnBalkon() {
        animation.Play(a_OnBalkon.name);
	}
	void Caught() {
		animation.CrossFade(a_Caught.name);
	}
    /// <summary>
    /// Picks Idle1 when rand is above 0.5, Idle2 when it is above 0.2, and Idle3 otherwise: about
    /// 50, 30 and 20 percent.
    /// </summary>
    void altIdle() {
        // Альтернативное движение
        float rand = Random.value;
        if (rand > 0.5f) {
                smAltAnimName = a_Idle1.name;
        } else if (rand > 0.2f) {
                smAltAnimName = a_Idle2.name;
        } else {
                smAltAnimName = a_Idle3.name;
        }
        animation.CrossFade(smAltAnimName);
        smAltAnimPlay = true;
    }
	/// <summary>
	/// Stores the Center's reported state without rebroadcasting it.
	/// </summary>
	void onLEChapayCenterCommand(LevelEngine_Center.le_Center_Command le_cc) {
		centerState = le_cc;
	}
	/// <summary>
	/// Sends a command to the Center only when it differs from the last known state, so callers may
	/// repeat it every frame.
	/// </summary>
	void onChangeCenter(LevelEngine_Center.le_Center_Command le_cc) {
		if (centerState != le_cc) {
			centerState = le_cc;
			Messenger<LevelEngine_Center.le_Center_Command>.Broadcast("le_Center_Command", le_cc);
		}
	}
	/// <summary>
	/// Once cc_level_failed has arrived it is latched, and later commands are ignored so the
	/// failure path is not overridden.
	/// </summary>
	void onLEChapayControlCommand(LevelEngine_Control_GUI.le_Control_Command command) {
		if (ccNext != LevelEngine_Control_GUI.le_Control_Command.cc_level_failed) {
			ccNext = command;
		}
	}
    /// <summary>
    /// Tells the joystick which directions are open on the tile: left and right unless the step is
    /// 10, and up only when StepCenter is 2, the same rules the step methods use. Down is never
    /// set.
    /// </summary>
    void onSetJoystickColor(tower_matrix_base tmb) {
		ActiveZone az = new ActiveZone();
		if (tmb.StepLeft != 10) az.left = true;
		if (tmb.StepRight != 10) az.right = true;
		if (tmb.StepCenter == 2) az.up = true;
		Messenger<ActiveZone>.Broadcast("le_Control_Joystick_Color", az);
 	}
	#endregion
	#endregion
}

/*
 * Runs one level as a small state machine that a coroutine in Start steps once per frame: Init
 * waits one second, places the timer label and sets up the crows, then hands over to Game, which
 * advances and moves the timer. Awake reads the level number from PlayerPrefs and builds the tower
 * and help matrices that the rest of the class relies on. Control commands arrive on
 * "le_Main_ControlCommand". Completion saves the best time and unlocks the next level, failure
 * ends the game, pause toggles, and other commands are forwarded only during Game.
 * "le_Main_CheckHelp" looks up the help matrix at the Center object's position and pauses for
 * help.
 */
using UnityEngine;
using System.Collections;

// Основной жизненный цикл игры (MonoBehaviour)
public class LevelEngine_Main: MonoBehaviour 
{	
	// Состояния игры
	public enum State { Init, Game, Pause, Over }
	// Номер уровня, и состояние игры
	private int NUMBER_LEVEL;
	/// <summary>
	/// Set to Init in Awake; afterwards only Init, onLEMainControlCommand and OnSetNumHelp change
	/// it.
	/// </summary>
	private State state;
	
	// Текст времени
	private GUIText timeGUIText;
	/// <summary>
	/// Grows only in Game while the timer text is enabled; its whole seconds are what gets saved as
	/// the level time.
	/// </summary>
	private float timePlayedSec = 0.0f;
	/// <summary>
	/// Set in Init to the screen height minus 12; Game stops moving the timer label once its y
	/// offset reaches this.
	/// </summary>
	private float yOffsetMax = 0.0f;	

	// Центральный объект, для проверки подсказки
	private Transform transformCenter;
	private help_matrix helpMatrix;
	/// <summary>
	/// Passed to every crow in Init, picked from the tower width.
	/// </summary>
	private float crowDistance;
	
	private crow_matrix crowMatrix;
	
	private void Awake() 
	{
		// Without the key NUMBER_LEVEL keeps its default 0.
		if(PlayerPrefs.HasKey("NumLevelsPlay"))
			NUMBER_LEVEL = PlayerPrefs.GetInt("NumLevelsPlay");
			
		tower_matrix tmInstance = new tower_matrix(NUMBER_LEVEL);
		Vector2 towerSize = tmInstance.MatrixSize;
		
		// Exact comparisons map width 12 to 9, 20 to 12.5, 28 to 16 and 36 to 19.5; any other
		// width leaves crowDistance at 0.
		if(towerSize.x == 20.0f)		crowDistance = 12.5f;
		else if(towerSize.x == 12.0f)	crowDistance = 9.0f;
		else if(towerSize.x == 28.0f) 	crowDistance = 16.0f;
		else if(towerSize.x == 36.0f)	crowDistance = 19.5f;
		
		transformCenter = GameObject.Find("Center").transform;
		helpMatrix = new help_matrix(NUMBER_LEVEL);
		
		timeGUIText = GameObject.Find("guiTime").GetComponent<GUIText>();
		// Game advances and shows the clock only while this text is enabled.
		timeGUIText.enabled = false;
		state = State.Init;
	}
	
	// Назначаем событие для получения команд с управления
	private void OnEnable() 
	{
		// Paired with the removals in OnDisable, so a disabled component no longer receives
		// messages.
		Messenger<LevelEngine_Control_GUI.le_Control_Command>.AddListener("le_Main_ControlCommand", onLEMainControlCommand);
		Messenger.AddListener("le_Main_CheckHelp", onLEMainCheckHelp);
		// Keeps the screen awake while this component is enabled; OnDisable restores the system
		// setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	// Убираем событие
	private void OnDisable() 
	{
		Messenger<LevelEngine_Control_GUI.le_Control_Command>.RemoveListener("le_Main_ControlCommand", onLEMainControlCommand);
		Messenger.RemoveListener("le_Main_CheckHelp", onLEMainCheckHelp);
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	// Цикличные функции
	private IEnumerator Start() 
	{
		// Init sets the state to Game, so the one-second wait and Init happen only once per run.
		while (true) 
		{
			switch (state) 
			{
				case State.Init:
					yield return new WaitForSeconds(1.0f);
					Init();
					break;
				case State.Game:
					Game();
					break;
				case State.Pause:
					Pause();
					break;
				case State.Over:
					Over();
					break;
			}
			yield return null;
		}
	}

	private void Update() {}

	private void OnGUI() {}
	
	private void Init()
	{	
		// The label starts at the screen centre and Game then drifts it toward the top right.
		timeGUIText.pixelOffset = new Vector2(Screen.width/2, Screen.height/2);
		yOffsetMax = Screen.height - 12;
			
		state = State.Game;
		
		GameObject crow_01 = GameObject.Find("Crow_01");
		// Crow rows are indexed from level 8, so level 10 reads row 2 of the crow matrix.
		if(NUMBER_LEVEL < 8)
		{
			// Если уровней в матрице меньше 8-и то и воронов нет
			Destroy(crow_01);
		}
		else
		{	// Число воронов
			crowMatrix = new crow_matrix();
			int countCrow = crowMatrix.getCrowSize(NUMBER_LEVEL - 8);
			int[,] arrayCrowItem = crowMatrix.getCrowContent(NUMBER_LEVEL - 8);
								
			// Начинаем с 2-го ворона, создаем дополнительные объекты
			for(int i = 1; i < countCrow; ++i)
			{
				// Clones are taken from Crow_01 before it is initialised, and each clone gets its
				// own row i; row 0 is applied to the original last.
				GameObject newCrow = GameObject.Instantiate(crow_01) as GameObject;
				newCrow.name = "Crow_0"+(i+1);
				Crow_base crow_base = newCrow.GetComponentInChildren<Crow_base>();
				crow_base.Init(crowDistance, arrayCrowItem[i,0], arrayCrowItem[i,1],arrayCrowItem[i,2],arrayCrowItem[i,3],arrayCrowItem[i,4]);
			}
			Crow_base crow_base_01 = crow_01.GetComponentInChildren<Crow_base>();
			crow_base_01.Init(crowDistance, arrayCrowItem[0,0], arrayCrowItem[0,1],arrayCrowItem[0,2],arrayCrowItem[0,3],arrayCrowItem[0,4]);
		}
	}
	
	// Обновление состояния игры
	private void Game()
	{
		if(timeGUIText.enabled == true)
		{
			timePlayedSec+= Time.deltaTime;
			// For example 125.7 s gives 2 minutes and 5 seconds, shown as "02:05".
			int minutes = (int)timePlayedSec / 60;
			int seconds = (int)timePlayedSec % 60;
			timeGUIText.text = string.Format("{0:00}:{1:00}", minutes, seconds);

			if(timeGUIText.pixelOffset.y < yOffsetMax) 
			{
				// Moves 5% of the remaining distance each frame toward 7/8 of the width (integer
				// division, so width 1000 gives 875) and height minus 10.
				timeGUIText.pixelOffset = Vector2.Lerp( timeGUIText.pixelOffset, new Vector2(Screen.width/8*7, Screen.height - 10), 0.05f);	
			}
		}
		
	}
	
	// Пауза в игре
	private void Pause() 
	{}

	// Конец игры
	private void Over() 
	{}
	
	// Реакция на команду с GUI или Клавиатуры
	private void onLEMainControlCommand(LevelEngine_Control_GUI.le_Control_Command cc) 
	{
		if(cc == LevelEngine_Control_GUI.le_Control_Command.cc_level_complete) 
		{
			// Ворон перестает атаковать, чтобы камера остановилась и на него больше не смотрела
			if(NUMBER_LEVEL > 7)
				Messenger<bool>.Broadcast("Crow_NotAttack", true);
			
			state = State.Over;
			
			// The best time per level is stored under "TimeLevel" plus the level number and is
			// replaced only by a smaller time.
			if(PlayerPrefs.HasKey("TimeLevel" + NUMBER_LEVEL))
			{
				if(PlayerPrefs.GetInt("TimeLevel" + NUMBER_LEVEL) > (int)timePlayedSec)
					PlayerPrefs.SetInt("TimeLevel"+NUMBER_LEVEL, (int)timePlayedSec);	
			}
			else
				PlayerPrefs.SetInt("TimeLevel"+NUMBER_LEVEL, (int)timePlayedSec);	
				
			// Сохраняем открытые уровни
			if(PlayerPrefs.GetInt("NumLevelsAll") != PlayerPrefs.GetInt("NumLevelsOpen"))
				if(NUMBER_LEVEL + 1 == PlayerPrefs.GetInt("NumLevelsOpen"))
					PlayerPrefs.SetInt("NumLevelsOpen", NUMBER_LEVEL + 2);					
					
			PlayerPrefs.Save();
			
			Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Control_Command", cc); 
		
		}
		else if(cc == LevelEngine_Control_GUI.le_Control_Command.cc_level_failed) 
		{
			state = State.Over;
			
			// Обработка команд в старом формате
			Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Chapay_ControlCommand", cc);
			
			// Ворон перестает атаковать, чтобы камера остановилась и на него больше не смотрела
			Messenger<bool>.Broadcast("Crow_NotAttack", true);
		}
		else if(cc == LevelEngine_Control_GUI.le_Control_Command.cc_game_pause)
		{
			// Pause toggles between Game and Pause; in Over it resets the time scale and loads the
			// main menu; in Init it is ignored.
			if(state == State.Game)
			{	// Начало паузы
				state = State.Pause;
				Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Control_Command", LevelEngine_Control_GUI.le_Control_Command.cc_on_pause);
			}
			else if(state == State.Pause)
			{	// Конец паузы
				state = State.Game;
				Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Control_Command", LevelEngine_Control_GUI.le_Control_Command.cc_off_pause);
			}
			else if(state == State.Over)
			{	// Конец игры
				Time.timeScale = 1.0f;
				Application.LoadLevel("MainMenu");
			}
		}
		else if(state == State.Game)
		{
			// Обработка команд в старом формате
			Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Chapay_ControlCommand", cc);
			
			// Stick commands also go to "le_Control_Command"; browse commands reach only the
			// old-format channel.
			if(cc == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left ||
				cc == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_right ||	
				cc == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_up ||	
				cc == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_down ||	
				cc == LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center)
				Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Control_Command", cc);
		}		
	}
	
	// Команда для проверки подсказки
	private void onLEMainCheckHelp() 
	{
		// The lookup key is the Center's rounded Y rotation paired with its rounded height.
		Vector2 curPos = new Vector2(Mathf.Round(transformCenter.eulerAngles.y), Mathf.Round(transformCenter.position.y));	
		int[] numHelp = helpMatrix.getMatrixElement(curPos);
		
		// A first element of 0 means this position has no help.
		if(numHelp[0] != 0) 
		{ // Остановка героя
			Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Chapay_ControlCommand", LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center);
			Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Control_Command", LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center);
			//  перемещение героя к нужному объекту
			OnSetNumHelp(numHelp);
		}
	} 
	private void OnSetNumHelp(int[] numHelp)
	{	// Подключаем модуль подсказок 
		// Pause stops Game's timer until a pause command switches the state back to Game.
		state = State.Pause;
		Messenger<int, int>.Broadcast("le_Control_Help", numHelp[0], numHelp[1]);
	}
}

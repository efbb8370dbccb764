using UnityEngine;

/// <summary>
/// Translates keyboard and axis input into control commands and broadcasts them on
/// "le_Main_ControlCommand".
/// </summary>
public class LevelEngine_Control_Key: MonoBehaviour 
{
	private LevelEngine_Control_GUI.le_Control_Command controlCommand;
	
	private void Start() 
	{
		// Start centered so the first centering release does not re-broadcast a command that is
		// already in effect.
		controlCommand = LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center;
	}
	
	private void Update() 
	{
// Esc - пауза в игре
		if(Input.GetKeyUp(KeyCode.Escape)) 
			onChangeCommand(LevelEngine_Control_GUI.le_Control_Command.cc_game_pause);
				
// Перемещение левого джойстика по горизонтали
		if(Input.GetButton("Horizontal")) 
		{
			// A zero axis value counts as right (or up below), since only a negative value selects
			// left.
			if(Input.GetAxis("Horizontal") < 0)
				onChangeCommand(LevelEngine_Control_GUI.le_Control_Command.cc_jsk_left);
			else
				onChangeCommand(LevelEngine_Control_GUI.le_Control_Command.cc_jsk_right); 
		}
		// Releasing either axis recenters the stick, so when both are held, releasing one stops
		// movement entirely until the other sends again.
		if(Input.GetButtonUp("Horizontal"))
			onChangeCommand(LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center);
		
// Перемещение левого джойстика по вертикали
		if(Input.GetButton("Vertical")) 
		{
			if(Input.GetAxis("Vertical") < 0)
				onChangeCommand(LevelEngine_Control_GUI.le_Control_Command.cc_jsk_down);
			else
				onChangeCommand(LevelEngine_Control_GUI.le_Control_Command.cc_jsk_up); 
		}
		if(Input.GetButtonUp("Vertical"))
			onChangeCommand(LevelEngine_Control_GUI.le_Control_Command.cc_jsk_center);
		
		// The browse axes fire once per press, not every frame like the stick axes.
		if(Input.GetButtonDown("HorizontalShow")) 
		{
			if(Input.GetAxis("HorizontalShow") < 0)
				onChangeCommand(LevelEngine_Control_GUI.le_Control_Command.cc_brws_left);
			else
				onChangeCommand(LevelEngine_Control_GUI.le_Control_Command.cc_brws_right); 
		}
		if(Input.GetButtonDown("VerticalShow")) 
		{
			if(Input.GetAxis("VerticalShow") < 0)
				onChangeCommand(LevelEngine_Control_GUI.le_Control_Command.cc_brws_down);
			else
				onChangeCommand(LevelEngine_Control_GUI.le_Control_Command.cc_brws_up); 
		}
		if(Input.GetButtonDown("NoneShow"))
		{
			// Only the positive side of "NoneShow" sends the escape command; the negative side is
			// ignored.
			if(Input.GetAxis("NoneShow") < 0)
				return;
			onChangeCommand(LevelEngine_Control_GUI.le_Control_Command.cc_brws_esc);
		}			
			
	}
	// Реагируем на команду с клавиатуры
	private void onChangeCommand(LevelEngine_Control_GUI.le_Control_Command cc)
	{
		// Pause always goes out, even when repeated, because each press toggles it; so do the
		// browse commands, which come once per press. Stick commands go out only when they change.
		if(cc == LevelEngine_Control_GUI.le_Control_Command.cc_game_pause)
			Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Main_ControlCommand", cc);
		else
		{
			if (controlCommand != cc || (cc >= LevelEngine_Control_GUI.le_Control_Command.cc_brws_left && cc <= LevelEngine_Control_GUI.le_Control_Command.cc_brws_esc))
			{
				controlCommand = cc;
				Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Main_ControlCommand", cc);
			}
		}
	}	
}

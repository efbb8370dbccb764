/*
 * Builds an on-screen joystick from a knob texture plus five zone textures. ActiveZone flags say
 * which of left, right, up and down are enabled. setExTexture supplies the zone textures, and
 * onSetDefaultProp then lays them out around the default center. isTouch sorts a touch into a
 * direction state, and onCenter, onLeft, onRight, onUp and onDown place the knob in the matching
 * zone. onJoystickColor dims the directions that are switched off.
 */
using UnityEngine;

public class ActiveZone{
	public bool left, right, up, down;
	public ActiveZone(){
		left 	= false;
		right 	= false;
		up 		= false;
		down 	= false;
	}
	public ActiveZone(bool l, bool r, bool u, bool d){
		left 	= l;
		right 	= r;
		up 		= u;
		down 	= d;
	}
}
public class gui_object_joystick : gui_object_base {
	
	public enum State_GUI {state_deactive, state_center, state_left, state_right, state_up, state_down}
	
	private State_GUI _state;
	private Vector2 _centerDefault;
	/// <summary>
	/// Radius of the central zone. Each zone is a square with sides of twice this radius, and the
	/// knob moves twice this distance.
	/// </summary>
	private float _azRadiusCenter;
	private ActiveZone _activeZone;
	private GUITexture _guiJTCenter;
	private GUITexture _guiJTLeft;
	private GUITexture _guiJTRight;
	private GUITexture _guiJTUp;
	private GUITexture _guiJTDown;

	public gui_object_joystick(GUITexture gui_tex){
		SetTexture = gui_tex;
	}
	
	//set ex. texture
	public void setExTexture(State_GUI pos, GUITexture tex){
		// Any position other than the five named ones, such as state_deactive, is ignored.
		switch(pos){
			case State_GUI.state_center:
				_guiJTCenter = tex;
				break;
			case State_GUI.state_left:
				_guiJTLeft = tex;
				break;
			case State_GUI.state_right:
				_guiJTRight = tex;
				break;
			case State_GUI.state_up:
				_guiJTUp = tex;
				break;
			case State_GUI.state_down:
				_guiJTDown = tex;
				break;
			default:
				break;
		}
	}
	//core
	public void onSetDefaultProp(Vector2 cDef, float azCenter, bool azLeft, bool azRight, bool azUp, bool azDown){
		// All five zone textures must already be set through setExTexture, because each is written
		// here. With cDef (100,100) and azCenter 20, the center zone is rect (80,80,40,40) and the
		// left zone is (40,80,40,40), edge to edge with it. Disabled directions are hidden instead
		// of placed.
		CenterDefault = cDef;
		_azRadiusCenter = azCenter;
		_activeZone = new ActiveZone(azLeft, azRight, azUp, azDown);

		_guiJTCenter.pixelInset = new Rect(cDef.x - azCenter, cDef.y - azCenter, azCenter*2, azCenter*2); 
		if(_activeZone.left){
			_guiJTLeft.pixelInset = new Rect(cDef.x - azCenter*3, cDef.y - azCenter, azCenter*2, azCenter*2);
		}
		else{
			_guiJTLeft.enabled = false;
		}
		if(_activeZone.right){
			_guiJTRight.pixelInset = new Rect(cDef.x + azCenter, cDef.y - azCenter, azCenter*2, azCenter*2);
		}
		else{
			_guiJTRight.enabled = false;
		}
		if(_activeZone.up){
			_guiJTUp.pixelInset = new Rect(cDef.x - azCenter, cDef.y + azCenter, azCenter*2, azCenter*2);
		}
		else{
			_guiJTUp.enabled = false;
		}
		if(_activeZone.down){
			_guiJTDown.pixelInset = new Rect(cDef.x - azCenter, cDef.y - azCenter*3, azCenter*2, azCenter*2);
		}
		else{
			_guiJTDown.enabled = false;
		}
	}

	/// <summary>
	/// Replaces the base rectangle test with a radial one. It writes _state directly, so visibility
	/// is not changed.
	/// </summary>
	public new bool isTouch(Vector2 _touch){
		float nX = _touch.x - _centerDefault.x;
		float nY = _touch.y - _centerDefault.y;
		
		float nXY_hyp = Mathf.Sqrt(Mathf.Pow(nX, 2)+Mathf.Pow(nY,2));
		
		//sposobnost joystika schatyvat dalshe, chem prosta jego predely
		if(nXY_hyp < _azRadiusCenter*3){
			//voshel v zonu center
			if(nXY_hyp < _azRadiusCenter){
				_state = State_GUI.state_center;
			}
			else{
				// Asin gives an angle between -90 and 90 degrees, so it measures only steepness;
				// the signs of nX and nY then choose the side. An offset of (30,10) with radius 20
				// gives a distance of about 31.6 and an angle of about 18.4, so the state is right
				// when that zone is enabled.
				float nXY_sin = nY/nXY_hyp;
				float nRadian = Mathf.Asin(nXY_sin);
				float nAngle = nRadian*180/Mathf.PI;
				if(Diapazon(-45,nAngle,45)){
					// A disabled horizontal direction inside the band falls back to center rather
					// than trying up or down.
					if(_activeZone.left&&nX<0) _state = State_GUI.state_left;
					else if(_activeZone.right&&nX>0) _state = State_GUI.state_right;
					else _state = State_GUI.state_center;
				}else if (_activeZone.up&&nY>0) 	_state = State_GUI.state_up;
				else if	(_activeZone.down&&nY<0) 	_state = State_GUI.state_down;
				else _state = State_GUI.state_center;
			}
			// Returns true for any touch within three radii, even when the state stays center.
			return true;		
		}
		//poshel v zonu center
		_state = State_GUI.state_center;
		return false;
	}
	//set
	private bool Diapazon(float min, float current, float max){
		if(current>=min && current<=max){
			return true;
		}	
		return false;
	}
	public void onCenter(){
		Center = _centerDefault;
	}
	public void onLeft(){
		// An offset of two radii puts the knob at the middle of the neighbouring zone square laid
		// out in onSetDefaultProp.
		Center = new Vector2(_centerDefault.x - _azRadiusCenter*2, _centerDefault.y);
	}
	public void onRight(){
		Center = new Vector2(_centerDefault.x + _azRadiusCenter*2, _centerDefault.y);
	}
	public void onUp(){
		Center = new Vector2(_centerDefault.x, _centerDefault.y + _azRadiusCenter*2);
	}
	public void onDown(){
		Center = new Vector2(_centerDefault.x, _centerDefault.y - _azRadiusCenter*2);
	}
	
	public void onJoystickColor(ActiveZone az){
		// Enabled directions are drawn white and others dim and mostly transparent. Textures that
		// were never supplied are skipped.
		if(_guiJTLeft!=null){
			if(az.left) _guiJTLeft.color = Color.white;
			else _guiJTLeft.color = new Color(0.2f, 0.2f, 0.2f, 0.2f);
		}
		if(_guiJTRight!=null){
			if(az.right) _guiJTRight.color = Color.white;
			else _guiJTRight.color = new Color(0.2f, 0.2f, 0.2f, 0.2f);
		}
		if(_guiJTUp!=null){
			if(az.up) _guiJTUp.color = Color.white;
			else _guiJTUp.color = new Color(0.2f, 0.2f, 0.2f, 0.2f);
		}
		if(_guiJTDown!=null){
			if(az.down) _guiJTDown.color = Color.white;
			else _guiJTDown.color = new Color(0.2f, 0.2f, 0.2f, 0.2f);
		}
	}
	
	//set/get
	public Vector2 CenterDefault{
		get{
			return _centerDefault;
		}
		set{
			_centerDefault = value;
			Center = _centerDefault;
		}
	}
	public State_GUI State{
		get{
			return _state;
		}
		set{
			_state = value;
	        // Only state_deactive hides the knob, and isTouch bypasses this setter.
	        if (_state == State_GUI.state_deactive)
				Active = false;
			else
				Active = true;
		}
	}
	public ActiveZone getActiveZone{
		get{
			return _activeZone;
		}
	}
}

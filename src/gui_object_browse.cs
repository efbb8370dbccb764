/*
 * Slides a GUI texture between a default center and one or two target centers, one frame step at a
 * time. onSetDefaultProp sets the positions and a direction velocity. The caller then calls
 * onOpen, onClose, onClose2 or onOpen2 every frame while that transition runs. Each call moves the
 * center by direction times Time.deltaTime and snaps onto the target once it passes it, changing
 * State. The two deactive states hide the texture and all other states show it.
 */
using UnityEngine;

public class gui_object_browse : gui_object_base {

	/// <summary>
	/// state_close_change has the same value as state_deactive, so comparisons cannot tell the two
	/// apart.
	/// </summary>
	public enum State_GUI {state_deactive, state_deactive2, state_active, state_open, state_close2 ,state_open2, state_close, state_close_change = state_deactive}

	private State_GUI _state;
	private Vector2 _centerDefault;
	private Vector2 _centerDestanation;
	private Vector2 _centerDestanation2;
	private Vector2 _direction;

	public gui_object_browse(GUITexture gui_tex){
		// SetTexture runs first so the texture exists before State and CenterDefault write to it.
		SetTexture = gui_tex;
	}
	public gui_object_browse(GUITexture gui_tex, Vector2 cDef, Vector2 cDes, Vector2 direc){
		SetTexture = gui_tex;
		onSetDefaultProp(cDef, cDes, direc);
	}

	//core
	public void onSetDefaultProp(Vector2 cDef, Vector2 cDes, Vector2 direc){
		// Starting in state_deactive hides the texture, and setting CenterDefault also moves the
		// object to its resting place.
		State = State_GUI.state_deactive;
		CenterDefault = cDef;
		CenterDestanation = cDes;
		Direction = direc;
	}
	public void onSetDefaultProp(Vector2 cDef, Vector2 cDes, Vector2 cDes2, Vector2 direc){
		State = State_GUI.state_deactive;
		CenterDefault = cDef;
		CenterDestanation = cDes;
		CenterDestanation2 = cDes2;
		Direction = direc;
	}
	public void onOpen(){
		// Only one axis is tested: the x coordinate decides when direction has no y part,
		// otherwise y decides. With direction (200,0) and a 0.02 s frame the center moves 4
		// pixels. The frame that carries it past the destination snaps it onto the destination and
		// activates it.
		Center += _direction * Time.deltaTime;
		if(_direction.y==0){
			if(_direction.x>0){			
				if(Center.x > _centerDestanation.x)
				{
					Center = _centerDestanation;
					State = State_GUI.state_active;
				}
			}
			else{	
				if(Center.x < _centerDestanation.x)
				{
					Center = _centerDestanation;
					State = State_GUI.state_active;
				}
			}
		}
		else{
			if(_direction.y>0){			
				if(Center.y > _centerDestanation.y)
				{
					Center = _centerDestanation;
					State = State_GUI.state_active;
				}
			}
			else {	
				if(Center.y < _centerDestanation.y)
				{
					Center = _centerDestanation;
					State = State_GUI.state_active;
				}
			}
		}
	}
	public void onClose(){
		// Moves against direction, back toward the default center. The overshoot tests are
		// mirrored because the motion is reversed, and arrival hides the object.
		Center -= _direction * Time.deltaTime;
		if(_direction.y==0){
			if(_direction.x<0){			
				if(Center.x > _centerDefault.x)
				{
					Center = _centerDefault;
					State = State_GUI.state_deactive;
				}
			}
			else{	
				if(Center.x < _centerDefault.x)
				{
					Center = _centerDefault;
					State = State_GUI.state_deactive;
				}
			}
		}
		else{
			if(_direction.y<0){			
				if(Center.y > _centerDefault.y)
				{
					Center = _centerDefault;
					State = State_GUI.state_deactive;
				}
			}
			else {	
				if(Center.y < _centerDefault.y)
				{
					Center = _centerDefault;
					State = State_GUI.state_deactive;
				}
			}
		}
	}
	public void onClose2(){
		// Continues along direction, past the first destination, to the second destination. There
		// the object is hidden as state_deactive2.
		Center += _direction * Time.deltaTime;
		if(_direction.y==0){
			if(_direction.x>0){			
				if(Center.x > _centerDestanation2.x)
				{
					Center = _centerDestanation2;
					State = State_GUI.state_deactive2;
				}
			}
			else{	
				if(Center.x < _centerDestanation2.x)
				{
					Center = _centerDestanation2;
					State = State_GUI.state_deactive2;
				}
			}
		}
		else{
			if(_direction.y>0){			
				if(Center.y > _centerDestanation2.y)
				{
					Center = _centerDestanation2;
					State = State_GUI.state_deactive2;
				}
			}
			else {	
				if(Center.y < _centerDestanation2.y)
				{
					Center = _centerDestanation2;
					State = State_GUI.state_deactive2;
				}
			}
		}
	}
	public void onOpen2(){
		// Moves against direction from the second destination back to the first and shows the
		// object again on arrival.
		Center -= _direction * Time.deltaTime;
		if(_direction.y==0){
			if(_direction.x<0){			
				if(Center.x > _centerDestanation.x)
				{
					Center = _centerDestanation;
					State = State_GUI.state_active;
				}
			}
			else{	
				if(Center.x < _centerDestanation.x)
				{
					Center = _centerDestanation;
					State = State_GUI.state_active;
				}
			}
		}
		else{
			if(_direction.y<0){			
				if(Center.y > _centerDestanation.y)
				{
					Center = _centerDestanation;
					State = State_GUI.state_active;
				}
			}
			else {	
				if(Center.y < _centerDestanation.y)
				{
					Center = _centerDestanation;
					State = State_GUI.state_active;
				}
			}
		}
	}
	//set/get
	public Vector2 CenterDefault{
		get{
			return _centerDefault;
		}
		set{
			_centerDefault = value;
			// Assigning the default position also moves the object there.
			Center = _centerDefault;
		}
	}
	public Vector2 CenterDestanation{
		get{
			return _centerDestanation;
		}
		set{
			_centerDestanation = value;
		}
	}
	public Vector2 CenterDestanation2{
		get{
			return _centerDestanation2;
		}
		set{
			_centerDestanation2 = value;
		}
	}
	public Vector2 Direction{
		get{
			return _direction;
		}
		set{
			_direction = value;
		}
	}
	public State_GUI State{
		get{
			return _state;
		}
		set{
			_state = value;
			if(_state==State_GUI.state_deactive || _state==State_GUI.state_deactive2)
				Active = false;
			else
				Active = true;
		}
	}
}

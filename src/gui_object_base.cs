/*
 * Wraps a GUITexture as a screen rectangle, caching its edges, size and center and writing each
 * position change back to the texture's pixelInset. SetTexture must be assigned first: it reads
 * the starting geometry from the texture and hides it. The position setters keep the size fixed,
 * while SetTextureDif resizes around the current center.
 */
using UnityEngine;

public class gui_object_base {

	private GUITexture _guiTexture;
	private Vector2 _center;
	private float _left;
	private float _right;
	private float _top;
	private float _bottom;
	private float _width;
	private float _height;

	public gui_object_base(){
		_width 	= 0;
		_height = 0;

		_left 	= 0;
		_right 	= 0;
		_bottom = 0;
		_top 	= 0;

		_center = new Vector2(0,0);
	}
	//function
	public bool isTouch(Vector2 _touch){
		// Edges count as inside, so a touch exactly on Left or Top returns true.
		if(Diapazon(_left, _touch.x, _right) && Diapazon(_bottom, _touch.y, _top)){
			return true;
		}
		return false;
	}
	//set-get
	private bool Diapazon(float min, float current, float max){
		if(current>=min && current<=max){
			return true;
		}	
		return false;
	}
	public float Left{
		get{ 
			return _left;
		}
		set{
			_left = value;
			// Edge setters move the rectangle without resizing it. With width 40, setting Left to
			// 10 gives Right 50 and center x 30.
			_right = _left + _width;
			_center.x = _left + _width*0.5f;
			_guiTexture.pixelInset = new Rect(_left, _bottom, _width, _height);
		}
	}
	public float Right{
		get{ 
			return _right;
		}
		set{
			_right = value;
			_left = _right - _width;
			_center.x = _left + _width*0.5f;
			_guiTexture.pixelInset = new Rect(_left, _bottom, _width, _height);
		}
	}
	public float Bottom{
		get{ 
			return _bottom;
		}
		set{
			_bottom = value;
			_top = _bottom + _height;
			_center.y = _bottom + _height*0.5f;
			_guiTexture.pixelInset = new Rect(_left, _bottom, _width, _height);
		}
	}
	public float Top{
		get{ 
			return _top;
		}
		set{
			_top = value;
			// Top works from the top edge down. With height 20, Top 100 gives Bottom 80 and center
			// y 90.
			_bottom = _top - _height;
			_center.y = _bottom + _height*0.5f;
			_guiTexture.pixelInset = new Rect(_left, _bottom, _width, _height);
		}
	}
	public float Height{
		get{ 
			return _height;
		}
	}
	public float Width{
		get{ 
			return _width;
		}
	}
	public Vector2 Center{
		get{ 
			return _center;
		}
		set{
			_center = value;
			_left = _center.x - _width*0.5f;
			_right = _left + _width;
			_bottom = _center.y - _height*0.5f;
			_top = _bottom + _height;
			// Center skips the texture write when no texture has been assigned yet.
			if(_guiTexture != null){
				_guiTexture.pixelInset = new Rect(_left, _bottom, _width, _height);
			}
		}
	}
	public bool Active{
		get{ 
			if(_guiTexture != null){
				return _guiTexture.enabled;
			}
			return false;
		}
		set{
			if(_guiTexture != null){
				_guiTexture.enabled = value;
			}
		}
	}

	public GUITexture SetTexture{
		get{ 
			return _guiTexture;
		}
		set{
			_guiTexture = value;
			// Geometry comes from the texture's own pixelInset, so the wrapper starts wherever the
			// texture already sits.
			_width = _guiTexture.pixelInset.width;
			_height = _guiTexture.pixelInset.height;

			_left = _guiTexture.pixelInset.x;
			_right = _left + _width;
			_bottom = _guiTexture.pixelInset.y;
			_top = _bottom + _height;

			_center = new Vector2(_left+_width*0.5f,_bottom+_height*0.5f);
			// A newly assigned texture starts hidden until Active or a subclass state change shows
			// it.
			_guiTexture.enabled = false;
		}
	}
	public Texture SetTextureNew{
		set{
			_guiTexture.texture = value;
			// Reapplies the cached rectangle after swapping the image, so the new picture keeps
			// the current position and size.
			_guiTexture.pixelInset = new Rect(_left, _bottom, _width, _height);
		}
	}
	public Vector2 SetTextureDif{
		set{
			_width = value.x;
			_height = value.y;
			// Resizes around the fixed center. A center of (100,50) with size (40,20) gives left
			// 80, right 120, bottom 40 and top 60.
			_left = _center.x - _width*0.5f;
			_right = _left + _width;
			_bottom = _center.y - _height*0.5f;
			_top = _bottom + _height;
			_guiTexture.pixelInset = new Rect(_left, _bottom, _width, _height);
		}
	}
}

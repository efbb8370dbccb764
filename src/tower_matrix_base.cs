/// <summary>
/// One cell of the tower. StepLeft is the change of row when the hero walks to segment x+1, StepRight
/// the change when he walks to x-1, and 10 closes that side. StepCenter: 0 nothing, 1 a platform, 2 a
/// passage through the tower, 5 the balcony.
/// </summary>
public class tower_matrix_base {

	private int _stepLeft;
	private int _stepCenter;
	private int _stepRight;

	public tower_matrix_base(){
		// An empty cell is closed on both sides and holds nothing.
		_stepLeft 	= 10;
		_stepCenter = 0;
		_stepRight 	= 10;
	}
	public tower_matrix_base(int stepLeft, int stepCenter, int stepRight){
		_stepLeft 	= stepLeft;
		_stepCenter = stepCenter;
		_stepRight 	= stepRight;
	}
	//set-get
	public int StepLeft{
		get{ 
			return _stepLeft;
		}
	}
	public int StepCenter{
		get{ 
			return _stepCenter;
		}
	}
	public int StepRight{
		get{ 
			return _stepRight;
		}
	}
}

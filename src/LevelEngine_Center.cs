using UnityEngine;

public class LevelEngine_Center : MonoBehaviour 
{
	public enum le_Center_Command  
	{ 
		None = 0, 
		unStart = -100, 
		rotateLeft = 60, 
		rotateRight = -60, 
		turnLeft = 30, 
		turnRight = -30, 
		turnUp = 3, 
		turnDown = -4, 
		turnEscape = -1, 
	}
	
	private Transform transformCenter;					// компонент Transform для объекта Center
	private Transform transformChapay;					// компонент Transform для объекта Chapay
	private le_Center_Command le_Comand;				// текущая команда управления самим собой
	
	private float  chapayHeight = 2.0f;					// начальная позиция самого Api относительно Чапаю по вертикали
	private float gameSpeed = 1.0f;						// множитель скорости игры

	private float finishAngle;							// целевой угол общего поворота Api при поворотах вокруг Чапаю
	private float startAngle;							// начальный угол
	private float finishHeight;							// целевая позиция самого Api относительно Чапаю по вертикали, при вертикальном повороте
	private float startHeight;							// начальная позиция по вертикали, при вертикальном повороте
	private float stepEscape;							// "волшебный" множитель разница скорости поворотов в градусах и высоте

	public float _dAngle;


	// Use this for initialization
	void Awake () 
	{
		transformCenter = transform;
		transformChapay = GameObject.Find("Chapay").transform;

		if(PlayerPrefs.HasKey("GameSpeed")) gameSpeed = PlayerPrefs.GetFloat("GameSpeed");
		// Any saved speed above 1 becomes 1.5, so only 1.5 or a value of 1 or less is used.
		if(gameSpeed > 1.0f) gameSpeed = 1.5f;

		// unStart matches no branch in LateUpdate, so the rig does not move until its first
		// command arrives.
		le_Comand = le_Center_Command.unStart;
	}

	void OnEnable ()
	{
		// Paired with OnDisable so a disabled rig does not handle commands.
		Messenger<le_Center_Command>.AddListener ("le_Center_Command", onLECenterCommand);
	}

	void OnDisable ()
	{
		Messenger<le_Center_Command>.RemoveListener ("le_Center_Command", onLECenterCommand);
	}
	
	void Start () 
	{
	
	}

	void LateUpdate()
	{
		// While idle the rig keeps chapayHeight above the character and faces it; the other states
		// set only height or yaw.
		if(le_Comand == le_Center_Command.None)												// всегда находимся над Чапаю
		{
			if(transformCenter.position.y != transformChapay.position.y + chapayHeight)
				transformCenter.position = new Vector3(transformCenter.position.x, transformChapay.position.y + chapayHeight, transformCenter.position.z);
			transformCenter.LookAt(transformChapay);
		}
		else if(le_Comand == le_Center_Command.rotateLeft || le_Comand == le_Center_Command.rotateRight) 	// доворачиваемся
		{
			// Only this manoeuvre scales with game speed; the turns, height changes and escape run
			// at fixed rates.
			startAngle += ((int)le_Comand * Time.deltaTime * gameSpeed);							// прирастаем на небольшое значение просчитываемое в секунду
			// The sign of the enum value gives the direction, so each clamp tests the side the
			// angle moves toward.
			if((int)le_Comand > 0)
			{
				if(startAngle > finishAngle)														// либо в одну сторону...
				{
					startAngle = finishAngle;
					// The rig goes back to following; turnLeft, turnRight, turnUp and turnDown
					// never set None, and stay active until another command.
					le_Comand = le_Center_Command.None;												// при достижении финиша
					Messenger<le_Center_Command>.Broadcast("le_Chapay_CenterCommand", le_Comand);	// сообщаем о переходе Чапаю в нормальное состояние
				}
			}
			else
			{
				if(startAngle < finishAngle)														// либо в другую сторону...
				{
					startAngle = finishAngle;
					le_Comand = le_Center_Command.None;												// при достижении финиша
					Messenger<le_Center_Command>.Broadcast("le_Chapay_CenterCommand", le_Comand);	// сообщаем о переходе Чапаю в нормальное состояние
				}
			}

			// The rotation is rebuilt from yaw only, which drops the pitch LookAt gave while idle.
			transformCenter.rotation = Quaternion.Euler(0f, startAngle, 0f);						// вращаем Api вокруг Чапаю
		}
		else if(le_Comand == le_Center_Command.turnLeft || le_Comand == le_Center_Command.turnRight)   	// доворачиваем влево или вправо
		{
			startAngle += ((int)le_Comand * Time.deltaTime);										// прирастаем на небольшое значение просчитываемое в секунду
			if((int)le_Comand > 0)
			{
				if(startAngle > finishAngle)
				{
					startAngle = finishAngle;
				}
			}
			else
			{
				if(startAngle < finishAngle)
				{
					startAngle = finishAngle;
				}
			}

			transformCenter.rotation = Quaternion.Euler(0f, startAngle, 0f);						// вращаем Api вокруг Чапаю
		}
		else if(le_Comand == le_Center_Command.turnUp || le_Comand == le_Center_Command.turnDown)	// либо подниимаемся или опускаемся
		{
			startHeight += ((int)le_Comand * Time.deltaTime);										// при этом, скорость вертикального подъема ниже, чем поворотов. 
			if((int)le_Comand > 0)
			{
				if(startHeight > finishHeight)
				{
					startHeight = finishHeight;
				}
			}
			else
			{
				if(startHeight < finishHeight)
				{
					startHeight = finishHeight;
				}
			}
			
			transformCenter.position = new Vector3(transformCenter.position.x, startHeight, transformCenter.position.z);
		}
		else if(le_Comand == le_Center_Command.turnEscape)	// а при убегании Чапаю нужно сделать все вертикальное, а потом горизонтальное
		{
			// Height is finished before the angle. The clamps below make startHeight equal
			// finishHeight exactly, so this exact float compare does end.
			if(startHeight != finishHeight)					// если нужно менять высоту, то меняем высоту
			{
				startHeight += stepEscape * Time.deltaTime;
				if(stepEscape > 0.0f)						// определяемся в каую сторону двигаться в текущий момент (вверх или вниз)
				{
					if(startHeight > finishHeight)			// в какую сторону двигаем данный компонент
					{										// в текущий момент
						startHeight = finishHeight;			// и стопоорим, когда доезжаем до новой позиции по оси Y
					}
				}
				else
				{
					if(startHeight < finishHeight)			// в какую сторону двигаем данный компонент
					{										// в текущий момент
						startHeight = finishHeight;			// и стопоорим, когда доезжаем до новой позиции по оси Y
					}
				}

				transformCenter.position = new Vector3(transformCenter.position.x, startHeight, transformCenter.position.z);
			}
			else if(startAngle != finishAngle)				// когда высота достигнута, поворачиваем на нужное значение градусов
			{
				startAngle += stepEscape * Time.deltaTime;
				if(stepEscape > 0.0f)
				{
					if(startAngle > finishAngle)
					{
						startAngle = finishAngle;
					}
				}
				else
				{
					if(startAngle < finishAngle)
					{
						startAngle = finishAngle;
					}
				}

				transformCenter.rotation = Quaternion.Euler(0f, startAngle, 0f);
			}
			else 											// после окончания всех маневров
			{												// прекращаем все манипуляции над координатами
				le_Comand = le_Center_Command.None;											// сообщаем об окончании
				Messenger<le_Center_Command>.Broadcast("le_Chapay_CenterCommand", le_Comand);
			}
		}
	}

	void onLECenterCommand(le_Center_Command command)
	{
		// The requested direction is ignored; left or right is picked at random with even odds.
		if(command == le_Center_Command.rotateLeft || command == le_Center_Command.rotateRight) 
		{
			float dX = Random.value;										// тут случайным образом выбирается какие повороты нужно сделать

			if(dX > 0.5f)													// толи в одну сторону, толи в другую
			{
				le_Comand = le_Center_Command.rotateLeft;
			}
			else
			{
				le_Comand = le_Center_Command.rotateRight;
			}

			startAngle = transformCenter.eulerAngles.y;						// запоминаем начальные координаты по оси вращению
			// The enum value is also the rate in degrees per second, so the target is three
			// seconds of rotation, e.g. 60 * 3 = 180 degrees.
			finishAngle = startAngle + ((int)le_Comand * 3.0f);				// и конечные
		} 
		else
		{
			le_Comand = command;
			if(le_Comand == le_Center_Command.turnLeft || le_Comand == le_Center_Command.turnRight)	// если задан горизонтальный поворот
			{
				startAngle = transformChapay.eulerAngles.y;							// но на данном этапе мы запоминаем информацию относительно самого Чапаю
				// The target is taken from the character's own heading, so the rig can jump to it
				// on the first frame; 30 * 2 gives 60 degrees.
				finishAngle = startAngle + ((int)le_Comand * 2.0f);					// без ориентации на сам Api
			}
			else if(le_Comand == le_Center_Command.turnUp || le_Comand == le_Center_Command.turnDown)	// а при вертикальном повороте запоминаем информацию о высоте относительно
			{																													// самого Чапаю
				startHeight = transformChapay.position.y + chapayHeight;
				// turnUp gives +3.9 and turnDown -5.2 units; at 3 and 4 units a second each takes
				// 1.3 seconds.
				finishHeight = startHeight + ((int)le_Comand * 1.3f);
			}
			else if(le_Comand == le_Center_Command.turnEscape)									// а при убегании Чапаю, нужно определиться, что именно сначала меняем
			{																					// высоту или угол поворота
				startHeight = transformCenter.position.y;										// пока зададим одинаковую высоту и угол поворота
				finishHeight = startHeight;
				startAngle = transformCenter.eulerAngles.y;
				finishAngle = startAngle;
				stepEscape = 0.0f;
				
				if(transformCenter.position.y != transformChapay.position.y + chapayHeight)		// если Api находится не на одном уровне с Чапаю
				{
					startHeight = transformCenter.position.y;
					finishHeight = transformChapay.position.y + chapayHeight;
					// Speed is twice the height gap, so the height change takes about half a
					// second whatever its size, e.g. a gap of -1.3 gives a step of -2.6 per
					// second.
					stepEscape = ((finishHeight - startHeight) * 2.0f);
				}
				else if(transformCenter.eulerAngles.y != transformChapay.eulerAngles.y)			// если Api смотрит не в ту же сторону что и Чапаю
				{
					float dX = (transformCenter.eulerAngles.y - transformChapay.eulerAngles.y);
					
					if(dX > 0)																	// то нужно определиться, повернуть больше на одну сторону
					{																			// при просчете дельты, а затем повернуть меньше в другую
						// A gap beyond 100 degrees is taken the other way round the circle, e.g.
						// dX 300 gives a step of 60 and a target 60 degrees past the current
						// angle.
						if(Mathf.Abs(dX) > 100.0f)
						{
							stepEscape = (360.0f - dX);
						}
						else
						{
							stepEscape = (-dX);
						}
					}
					else
					{
						if(Mathf.Abs(dX) > 100.0f)
						{
							stepEscape = (-360.0f - dX);
						}
						else
						{
							stepEscape = (-dX);
						}
					}
					
					startAngle = transformCenter.eulerAngles.y;
					finishAngle = startAngle + stepEscape;
					// After finishAngle is set, the rate is doubled so the swing lasts about half
					// a second, like the height change.
					stepEscape =  stepEscape * 2.0f;
				}
			}
		}
	}
}

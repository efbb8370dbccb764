using UnityEngine;

/// <summary>
/// A crow circling the tower. It does nothing until LevelEngine_Main.Init hands it one row of
/// crow_matrix; while it attacks, reaching Chapay fails the level once.
/// </summary>
public class Crow_base : MonoBehaviour 
{
	private bool isInit = false;
	private bool isAttack = false;
	private float distance;			// радиус полета от оси башни
	private float height;			// высота полета, один уровень башни - одна единица
	private float angle;			// текущий угол вокруг башни
	private float stepAngle;		// градусов в секунду, со знаком направления
	private Transform transformChapay;
	
	private void OnEnable() 
	{
		Messenger<bool>.AddListener("Crow_NotAttack", onCrowNotAttack);
	}
	
	private void OnDisable() 
	{
		Messenger<bool>.RemoveListener("Crow_NotAttack", onCrowNotAttack);
	}
	
	/// <summary>
	/// row is the tower row, segment the start segment, direction +1 or -1 like Chapay's
	/// MoveDirection, halfSegments half the tower's segment count and speed 0 to 2. Example: speed 1
	/// on 6 half segments flies 15 degrees a second, half a segment like Chapay.
	/// </summary>
	public void Init(float crowDistance, int row, int segment, int direction, int halfSegments, int speed)
	{
		distance = crowDistance;
		height = row;
		angle = segment * 180.0f / halfSegments;
		stepAngle = direction * (speed + 1) * 0.25f * 180.0f / halfSegments;
		transformChapay = GameObject.Find("Chapay").transform;
		isInit = true;
		isAttack = true;
	}
	
	private void Update() 
	{
		if(!isInit)
			return;
		
		angle += stepAngle * Time.deltaTime;
		// Placed around the tower's axis the same way Chapay is placed around the Center.
		Quaternion rotation = Quaternion.Euler(0, angle, 0);
		transform.position = new Vector3(0, height, 0) - rotation * Vector3.back * distance;
		transform.rotation = Quaternion.Euler(0, angle + (stepAngle > 0 ? 90 : -90), 0);
		
		if(isAttack && (transform.position - transformChapay.position).magnitude < 3.0f)
		{
			// Ворон поймал Чапая
			isAttack = false;
			Messenger<LevelEngine_Control_GUI.le_Control_Command>.Broadcast("le_Main_ControlCommand", LevelEngine_Control_GUI.le_Control_Command.cc_level_failed);
		}
	}
	
	private void onCrowNotAttack(bool notAttack)
	{
		if(notAttack)
			isAttack = false;
	}
}

/*
 * Builds the level's scenery once in Awake, reading sizes and cloud layouts from the level's tower
 * matrix. It clones the cloud, panorama and glade templates into place and then destroys the
 * templates. Update then keeps the scenery matched to the camera: for the widest tower it toggles
 * the Ground renderers by camera height, and it turns every cloud to the camera's yaw minus 180.
 */
using UnityEngine;

public class LevelEngine_Nature: MonoBehaviour 
{
	private int NUMBER_LEVEL;
	/// <summary>
	/// Its x value decides whether the panorama is built and whether the ground toggling runs.
	/// </summary>
	private Vector2 towerSegmentCount;
	
	 /// <summary>
	 /// Caches the last camera values so the ground and cloud work is repeated only when the camera
	 /// has changed.
	 /// </summary>
	 private float lastCameraHeight;
	 private float lastCameraAngle;
	
	// Расчитывем матрицу облаков, на ее основе создаем облако
	private Transform transformCamera;
	
	private void Awake() 
	{
		if(PlayerPrefs.HasKey("NumLevelsPlay"))
			NUMBER_LEVEL = PlayerPrefs.GetInt("NumLevelsPlay");

		// Высчитываем положение облаков в зависимости от размера башни
		transformCamera = GameObject.Find("Camera").transform;

		tower_matrix tmInstance = new tower_matrix(NUMBER_LEVEL);
		
		towerSegmentCount = tmInstance.MatrixSize;
		
		GameObject Cloud_01 = GameObject.Find("Nature/Cloud_01");
		GameObject Cloud_02 = GameObject.Find("Nature/Cloud_02");
		GameObject Cloud_03 = GameObject.Find("Nature/Cloud_03");
		GameObject Cloud_04 = GameObject.Find("Nature/Cloud_04");
		
		// Номер из 8 матриц облаков
		int numMatrix = NUMBER_LEVEL % 8;
		// Level 11 uses cloud layout 3, and level 8 wraps back to layout 0.
		int natureCount = tmInstance.getNatureSize(numMatrix); 
		int[,] natureContent = tmInstance.getNatureContent(numMatrix);
		
		// Создаем облака
		for(int i = 0; i < natureCount; i++)
		{
			// Each row is [cloud type 1–4, x, y, z]; other type values create nothing.
			switch(natureContent[i,0])
			{
				case 1:
					Instantiate(Cloud_01, new Vector3(natureContent[i,1],natureContent[i,2],natureContent[i,3]), Quaternion.Euler(0, 0 , 0));
					break;
				case 2:
					Instantiate(Cloud_02, new Vector3(natureContent[i,1],natureContent[i,2],natureContent[i,3]), Quaternion.Euler(0, 0 , 0));
					break;
				case 3:
					Instantiate(Cloud_03, new Vector3(natureContent[i,1],natureContent[i,2],natureContent[i,3]), Quaternion.Euler(0, 0 , 0));
					break;
				case 4:
					Instantiate(Cloud_04, new Vector3(natureContent[i,1],natureContent[i,2],natureContent[i,3]), Quaternion.Euler(0, 0 , 0));
					break;
			}
		}
		
		// The templates are removed only after all clones exist, so only the copies stay in the
		// scene.
		Destroy(Cloud_01);
		Destroy(Cloud_02);
		Destroy(Cloud_03);
		Destroy(Cloud_04);
		
		// Создаем панораму

		GameObject Pano_01 = GameObject.Find("Nature/Pano_01");
		GameObject Pano_02 = GameObject.Find("Nature/Pano_02");
			
		// Панорама точно по шаблону, у последнего случая есть косяк
		if(towerSegmentCount.x != 36)
		{
			// Sixteen panorama pieces every 22.5°, with the two templates alternating; none are
			// built for width 36.
			for(int i = 0; i < 8; ++i)
			{
				Instantiate(Pano_01, Vector3.zero, Quaternion.Euler(270, i*45, 0));
				Instantiate(Pano_02, Vector3.zero, Quaternion.Euler(270, i*45+22.5f, 0));
			}
		}

		Destroy(Pano_01);
		Destroy(Pano_02);
		
		// Создаем поляны
		GameObject polana = GameObject.Find("Nature/Polana"); 
		// Sixteen steps of 22.5° cover the full 360° ring.
		for(int i = 0; i < 16; ++i)
		{
			Instantiate(polana, Vector3.zero, Quaternion.Euler(270, i*22.5f, 0));
		}
		
		Destroy(polana);
	}
	
	private void Start()
	{
		lastCameraHeight = 0.0f;
		lastCameraAngle = 5.0f;
	}
	
	private void Update()
	{
		// Земля в зависимости от высоты камеры
		if(lastCameraHeight != transformCamera.position.y)
		{
			lastCameraHeight = transformCamera.position.y;
		
			// Applies only for width 36 with the camera between 7 and 9: below 8 the ground is
			// shown, from 8 up it is hidden, and outside that band it is left as it is.
			if(lastCameraHeight > 7.0f && lastCameraHeight < 9.0f && towerSegmentCount.x == 36)
			{
				GameObject[] grounds = GameObject.FindGameObjectsWithTag("Ground");
				
				foreach(GameObject go in grounds)
				{
					if(lastCameraHeight < 8.0f)
						go.renderer.enabled = true;
					else
						go.renderer.enabled = false;
				}
			}
		}
		
		// Облака в зависимости о поворота камеры
		if(lastCameraAngle != transformCamera.eulerAngles.y - 180.0f)
		{
			// A camera yaw of 90 turns the clouds to −90.
			lastCameraAngle = transformCamera.eulerAngles.y - 180.0f;
			
			// Облака
			GameObject[] clouds = GameObject.FindGameObjectsWithTag("Clouds");
			
			foreach(GameObject cloud in clouds)
			{
				cloud.transform.rotation = Quaternion.Euler(0, lastCameraAngle, 0);
			}	
		}
	}
}

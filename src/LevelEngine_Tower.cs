/*
 * Builds a tower as a ring of rotated segment pieces from a level's cell matrix, then turns their
 * renderers on or off by camera yaw. Awake reads the saved level number and asks tower_matrix for
 * the grid size and per-cell data. It then picks size-specific scales and the matching Plato and
 * Stupen templates, and walks every segment and row cloning templates at that segment's yaw. A
 * per-cell variant grid, tempTM, is filled first and raised by 10 around StepCenter 5 and 2 cells,
 * so those rows get h_bort pieces instead of plain walls. Update, whenever the camera yaw changes,
 * shows or hides objects tagged Walls and Plato_Stupen through Diapazon, using the window column
 * chosen in Awake.
 */
using UnityEngine;

public class LevelEngine_Tower : MonoBehaviour
{
	/// <summary>
	/// Level index read from PlayerPrefs in Awake; it stays 0 when the key is absent.
	/// </summary>
	private int 					NUMBER_LEVEL;
	private tower_matrix 			towerMatrix;
	//эти переменные работают вместе
	private Vector2 				towerSegmentCount;
	/// <summary>
	/// Yaw step per segment, 360 / x as float division, e.g. 18 degrees for 20 segments; every
	/// piece is rotated by its segment index times this.
	/// </summary>
	private float  					towerSegmentAngle;
	//для постройки башни
	private int[,]					tempTM;
	/// <summary>
	/// Column into anglesRender, set by tower size in Awake; it stays 0 when the size matches none
	/// of the four branches.
	/// </summary>
	private int						anglesRenderNum;
	private float scaleWallY 		= 8.5f; // это вертикальный размер башни
	private float[,] anglesRender	= new float[,] { {140, 120, 108, 58}, {77, 71, 73, 58} };
	/// <summary>
	/// Last value of camera yaw minus 180, kept so Update can skip work while the camera has not
	/// turned.
	/// </summary>
	private float lastCameraAngle;
	private Transform 				transformCamera;
	/// <summary>
	/// How far from the axis perila_18d is pushed at the StepCenter 5 cell, set per tower size.
	/// </summary>
	private float distance 			= 10;
	
	void Awake () 
	{
		if ( PlayerPrefs.HasKey("NumLevelsPlay") )
		{
			NUMBER_LEVEL = PlayerPrefs.GetInt("NumLevelsPlay");
		}
		
		// The scene must hold an object named Camera; Find returns null otherwise and .transform
		// throws.
		transformCamera = GameObject.Find("Camera").transform;
		towerMatrix = new tower_matrix(NUMBER_LEVEL);
		towerSegmentCount = towerMatrix.MatrixSize;
		towerSegmentAngle = 360 / towerSegmentCount.x;
		
		
		// для меньших матриц другая высота
		if (towerSegmentCount.x == 20) 	
		{
			// Each size branch keeps only the Plato and Stupen templates whose name holds its own
			// segment count and destroys the rest. A size outside 12, 20, 28 and 36 keeps every
			// template and the field defaults.
			scaleWallY = 8.5f;
			distance = 10;
			anglesRenderNum = 1;
			Destroy( GameObject.Find("Tower/Plato_12s") );
			Destroy( GameObject.Find("Tower/Stupen_12s") );
			Destroy( GameObject.Find("Tower/Plato_28s") );
			Destroy( GameObject.Find("Tower/Stupen_28s") );
			Destroy( GameObject.Find("Tower/Plato_36s") );
			Destroy( GameObject.Find("Tower/Stupen_36s") );
		}
		else if (towerSegmentCount.x == 12) 
		{
			scaleWallY = 5.02f;
			distance = 6.5f;
			anglesRenderNum = 0;
			Destroy( GameObject.Find("Tower/Plato_20s") );
			Destroy( GameObject.Find("Tower/Stupen_20s") );
			Destroy( GameObject.Find("Tower/Plato_28s") );
			Destroy( GameObject.Find("Tower/Stupen_28s") );
			Destroy( GameObject.Find("Tower/Plato_36s") );
			Destroy( GameObject.Find("Tower/Stupen_36s") );
		}
		else if (towerSegmentCount.x == 28) 
		{
			scaleWallY = 11.95f;
			distance = 13.5f;
			anglesRenderNum = 2;
			Destroy( GameObject.Find("Tower/Plato_12s") );
			Destroy( GameObject.Find("Tower/Stupen_12s") );
			Destroy( GameObject.Find("Tower/Plato_20s") );
			Destroy( GameObject.Find("Tower/Stupen_20s") );
			Destroy( GameObject.Find("Tower/Plato_36s") );
			Destroy( GameObject.Find("Tower/Stupen_36s") );
		}
		else if (towerSegmentCount.x == 36) 
		{
			scaleWallY = 15.39f;
			distance = 17;
			anglesRenderNum = 3;
			Destroy( GameObject.Find("Tower/Plato_12s") );
			Destroy( GameObject.Find("Tower/Stupen_12s") );
			Destroy( GameObject.Find("Tower/Plato_20s") );
			Destroy( GameObject.Find("Tower/Stupen_20s") );
			Destroy( GameObject.Find("Tower/Plato_28s") );
			Destroy( GameObject.Find("Tower/Stupen_28s") );
		}
		
		//выбор игрового объекта соответствующего текущей матрице
		GameObject Plato 	= GameObject.Find("Tower/Plato_"+towerSegmentCount.x+"s");
		// Both names are built from the float x, which prints as a whole number such as 20, so
		// they match the templates the branch above kept.
		GameObject Stupen 	= GameObject.Find("Tower/Stupen_"+towerSegmentCount.x+"s");
		
		GameObject wall_01 		= GameObject.Find("Tower/Wall_segment_01");
		// Only Y is set to scaleWallY; X and Z are read from the world-space lossyScale and
		// written back as local scale. The same is done for h_bort, h_balka_01, h_flor_01,
		// h_shadow_01 and karniz, but not for perila_18d, Plato or Stupen.
		wall_01.transform.localScale =  new Vector3(wall_01.transform.lossyScale.x, scaleWallY, wall_01.transform.lossyScale.z);
		GameObject wall_02 		= GameObject.Find("Tower/Wall_segment_02");
		wall_02.transform.localScale =  new Vector3(wall_02.transform.lossyScale.x, scaleWallY, wall_02.transform.lossyScale.z);
		GameObject wall_03 		= GameObject.Find("Tower/Wall_segment_03");
		wall_03.transform.localScale =  new Vector3(wall_03.transform.lossyScale.x, scaleWallY, wall_03.transform.lossyScale.z);
		GameObject wall_04 		= GameObject.Find("Tower/Wall_segment_04");
		wall_04.transform.localScale =  new Vector3(wall_04.transform.lossyScale.x, scaleWallY, wall_04.transform.lossyScale.z);
		GameObject wall_05 		= GameObject.Find("Tower/Wall_segment_05");
		wall_05.transform.localScale =  new Vector3(wall_05.transform.lossyScale.x, scaleWallY, wall_05.transform.lossyScale.z);
		GameObject wall_06 		= GameObject.Find("Tower/Wall_segment_06");
		wall_06.transform.localScale =  new Vector3(wall_06.transform.lossyScale.x, scaleWallY, wall_06.transform.lossyScale.z);
		GameObject wall_07 		= GameObject.Find("Tower/Wall_segment_07");
		wall_07.transform.localScale =  new Vector3(wall_07.transform.lossyScale.x, scaleWallY, wall_07.transform.lossyScale.z);
		GameObject wall_08 		= GameObject.Find("Tower/Wall_segment_08");
		wall_08.transform.localScale =  new Vector3(wall_08.transform.lossyScale.x, scaleWallY, wall_08.transform.lossyScale.z);
		
		GameObject h_bort_01 	= GameObject.Find("Tower/Prohod_Bort_01");
		h_bort_01.transform.localScale =  new Vector3(h_bort_01.transform.lossyScale.x, scaleWallY, h_bort_01.transform.lossyScale.z);
		GameObject h_bort_02 	= GameObject.Find("Tower/Prohod_Bort_02");
		h_bort_02.transform.localScale =  new Vector3(h_bort_02.transform.lossyScale.x, scaleWallY, h_bort_02.transform.lossyScale.z);
		GameObject h_bort_03 	= GameObject.Find("Tower/Prohod_Bort_03");
		h_bort_03.transform.localScale =  new Vector3(h_bort_03.transform.lossyScale.x, scaleWallY, h_bort_03.transform.lossyScale.z);
		GameObject h_bort_04 	= GameObject.Find("Tower/Prohod_Bort_04");
		h_bort_04.transform.localScale =  new Vector3(h_bort_04.transform.lossyScale.x, scaleWallY, h_bort_04.transform.lossyScale.z);
		GameObject h_bort_05 	= GameObject.Find("Tower/Prohod_Bort_05");
		h_bort_05.transform.localScale =  new Vector3(h_bort_05.transform.lossyScale.x, scaleWallY, h_bort_05.transform.lossyScale.z);
		GameObject h_bort_06 	= GameObject.Find("Tower/Prohod_Bort_06");
		h_bort_06.transform.localScale =  new Vector3(h_bort_06.transform.lossyScale.x, scaleWallY, h_bort_06.transform.lossyScale.z);
		GameObject h_bort_07 	= GameObject.Find("Tower/Prohod_Bort_07");
		h_bort_07.transform.localScale =  new Vector3(h_bort_07.transform.lossyScale.x, scaleWallY, h_bort_07.transform.lossyScale.z);
		GameObject h_bort_08 	= GameObject.Find("Tower/Prohod_Bort_08");
		h_bort_08.transform.localScale =  new Vector3(h_bort_08.transform.lossyScale.x, scaleWallY, h_bort_08.transform.lossyScale.z);
		
		GameObject h_balka_01 	= GameObject.Find("Tower/Prohod_Balka_01");
		h_balka_01.transform.localScale =  new Vector3(h_balka_01.transform.lossyScale.x, scaleWallY, h_balka_01.transform.lossyScale.z);
		GameObject h_flor_01 	= GameObject.Find("Tower/Prohod_Flor_01");
		h_flor_01.transform.localScale =  new Vector3(h_flor_01.transform.lossyScale.x, scaleWallY, h_flor_01.transform.lossyScale.z);
		GameObject h_shadow_01 	= GameObject.Find("Tower/Prohod_Shadow_01");
		h_shadow_01.transform.localScale =  new Vector3(h_shadow_01.transform.lossyScale.x, scaleWallY, h_shadow_01.transform.lossyScale.z);
		
		GameObject perila_18d 	= GameObject.Find("Tower/Perila_18d");
		
		GameObject karniz 		= GameObject.Find("Tower/Karniz");
		karniz.transform.localScale =  new Vector3(karniz.transform.lossyScale.x, scaleWallY, karniz.transform.lossyScale.z);
		//tempTM, нужна для того, что бы расскрючивать кожный перевернутый сегмент, соответственно .tm = tempTM;
		tempTM = new int[(int)towerSegmentCount.x,(int)towerSegmentCount.y];
		// Start values for the next even and odd segment; after each use they flip between 5 and
		// 7, or between 1 and 3.
		int toggle_tm_case 			= 5;
		int toggle_tm_case_flor 	= 1;
		for (int segment = 0; segment < towerSegmentCount.x; segment++)
		{
			//поворачивание сегментов башни и уваеличенек углов на который они
			//зависит от размерности матрици (20, 28, 36)
			int tempTmCaseEnd 	= 0;
			int tempT_CaseDown 	= 0;
			// Even segments cycle through variants 5..8 and odd ones through 1..4, so neighbouring
			// segments always use different wall sets. Example: segment 0 gets 5,6,7,8,5...,
			// segment 2 gets 7,8,5,6..., segment 1 gets 1,2,3,4... and segment 3 gets 3,4,1,2...
			if (segment % 2 == 0) 
			{
				tempTmCaseEnd 	= 8;
				tempT_CaseDown 	= toggle_tm_case;
				if (toggle_tm_case == 5) 
				{
					toggle_tm_case = 7;
				} else {
					toggle_tm_case = 5;
				}
			} else {
				tempTmCaseEnd 	= 4;
				tempT_CaseDown 	= toggle_tm_case_flor;
				if (toggle_tm_case_flor == 1) 
				{
					toggle_tm_case_flor = 3;
				} else {
					toggle_tm_case_flor = 1;
					}
				}
			for (int i = 0; i < towerSegmentCount.y; i++)
			{
				tempTM[segment, i] = tempT_CaseDown;
				tempT_CaseDown++;
				// Wraps the counter back into its four-value range, e.g. 8+1 = 9 becomes 5 and 4+1
				// = 5 becomes 1.
				if (tempT_CaseDown > tempTmCaseEnd) 
				{
					tempT_CaseDown -=4;
				}
			}
		}
		tower_matrix_base tPart_index;
		//проход матрицью башни
		for (int segment = 0; segment < towerSegmentCount.x; segment++)
		{
			for (int i = 0; i < towerSegmentCount.y; i++)
			{
				// Reads the cell's step data from tower_matrix, with segment as x and row as y.
				tPart_index = towerMatrix.getMatrixElement(new Vector2(segment, i));
				//размещение ступеней башни(основа стен)
				if (tPart_index.StepCenter != 0) 
				{
					// For value 5 the templates themselves are moved rather than cloned, so the
					// kept Plato, Stupen, h_balka_01, h_flor_01, h_shadow_01 and perila_18d end up
					// at this cell. If several cells hold 5, the last one wins.
					if (tPart_index.StepCenter == 5) // размещение Входа 
					{
						Plato.transform.position = new Vector3(0, i, 0);
						Plato.transform.rotation = Quaternion.Euler(270, segment * towerSegmentAngle, 0 );
						
						Stupen.transform.position = new Vector3(0, i, 0);
						Stupen.transform.rotation = Quaternion.Euler(270, (segment + 0.5f) * towerSegmentAngle, 0 );
						
						// A Stupen clone covers the other half-segment edge, so this cell has a
						// Stupen on both sides.
						Instantiate(Stupen, new Vector3(0, i, 0), Quaternion.Euler(270, (segment - 0.5f) * towerSegmentAngle, 0 ));
						
						h_balka_01.transform.position = new Vector3(0, i, 0);
						h_balka_01.transform.rotation = Quaternion.Euler(270, segment * towerSegmentAngle, 0 );
						h_shadow_01.transform.position = new Vector3(0, i, 0);
						h_shadow_01.transform.rotation = Quaternion.Euler(270, segment * towerSegmentAngle, 0 );
						h_flor_01.transform.position = new Vector3(0, i, 0);
						h_flor_01.transform.rotation = Quaternion.Euler(270, segment * towerSegmentAngle, 0 );
						
						Quaternion q = Quaternion.Euler(0, segment * towerSegmentAngle, 0);
						perila_18d.transform.position = new Vector3(0, i, 0);
						// Subtracting the rotated back vector pushes perila_18d distance units
						// outward along the segment's yaw, e.g. 10 units for 20 segments.
						perila_18d.transform.position -= q * Vector3.back * distance;
						perila_18d.transform.rotation = Quaternion.Euler(270, segment * towerSegmentAngle, 0 );
						
						// Raising three rows by 10 turns their walls into the matching h_bort
						// variants 11..18. The cell needs two rows above it, or i+2 is out of
						// range and throws. A row raised twice reaches 21..28 and gets no piece.
						tempTM[segment, i] 	 += 10;
						tempTM[segment, i+1] += 10;
						tempTM[segment, i+2] += 10;
						
					} else {
						
						// Every other nonzero StepCenter value, including 2, gets a cloned Plato
						// at its row.
						Instantiate(Plato, i*Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0 ));
						
					}
					
					if (tPart_index.StepCenter == 2) // размещение Фонаря
					{
						tempTM[segment, i] 	 += 10;
						tempTM[segment, i+1] += 10;
						tempTM[segment, i+2] += 10;
						// Clones copy their scale from the templates, already set to scaleWallY.
						// Position and rotation are given explicitly, so a move made for a value-5
						// cell does not carry over.
						Instantiate(h_balka_01, i*Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0));
						Instantiate(h_flor_01, i*Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0));
						Instantiate(h_shadow_01, i*Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0));
					}
					
				}
				//размещение левых чистих ступеней(новые ступения, отделяет ступеньки башни)
				if (tPart_index.StepLeft != 10)
				{
					// StepLeft 10 means no extra Stupen. Other values lift it by half a row each,
					// e.g. StepLeft 1 on row 3 puts it at height 3.5, turned half a segment past
					// the cell.
					Instantiate(Stupen, new Vector3(0, i +tPart_index.StepLeft*0.5f, 0), Quaternion.Euler(270, (segment + 0.5f) * towerSegmentAngle, 0 ));
				}
				
				//размещение с tm стен
				switch (tempTM[segment,i])
				{
					case 1: // первый подтип стен (простой)
						Instantiate(wall_01, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 2:
						Instantiate(wall_02, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 3:
						Instantiate(wall_03, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 4:
						Instantiate(wall_04, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 5:
						Instantiate(wall_05, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 6:
						Instantiate(wall_06, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 7:
						Instantiate(wall_07, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 8:
						Instantiate(wall_08, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					//проходы с tm боковой стенли
					case 11:  // первый подтип боковин (к простим высоким стенам)
						Instantiate(h_bort_01, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 12:
						Instantiate(h_bort_02, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 13:
						Instantiate(h_bort_03, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 14:
						Instantiate(h_bort_04, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 15:
						Instantiate(h_bort_05, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 16:
						Instantiate(h_bort_06, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 17:
						Instantiate(h_bort_07, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					case 18:
						Instantiate(h_bort_08, i * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0f));
						break;
					// Values outside 1..8 and 11..18 place nothing.
					default:
						break;
				}
				
			}
			//размещение карниза
			Instantiate(karniz, (int)towerSegmentCount.y * Vector3.up, Quaternion.Euler(270, segment * towerSegmentAngle, 0) );
		}
		//clear
		Destroy(wall_01);
		// The wall templates are removed once cloning is done so only copies remain; Destroy takes
		// effect at the end of the frame, so the clones made above are unaffected. Plato, Stupen,
		// h_balka_01, h_flor_01, h_shadow_01 and perila_18d stay in the scene.
		Destroy(wall_02);
		Destroy(wall_03);
		Destroy(wall_04);
		Destroy(wall_05);
		Destroy(wall_06);
		Destroy(wall_07);
		Destroy(wall_08);
		
		Destroy(h_bort_01);
		Destroy(h_bort_02);
		Destroy(h_bort_03);
		Destroy(h_bort_04);
		Destroy(h_bort_05);
		Destroy(h_bort_06);
		Destroy(h_bort_07);
		Destroy(h_bort_08);
		
		// karniz goes too; each segment already has its own clone at the height of the row count.
		Destroy(karniz);
	}
	
	// То что отвечает за видимость сегментов
	void Start () 
	{
		// Any value unlike the first yaw minus 180 makes the first Update run the visibility pass;
		// a camera yaw of exactly 185 skips it until the camera turns.
		lastCameraAngle = 5; //просто заполняем значение
	}
	void Update () 
	{
		// eulerAngles.y lies in 0..360, so this angle is in -180..180 and points opposite the
		// camera's facing; the pass runs only when it changes.
		if (lastCameraAngle != (transformCamera.eulerAngles.y - 180) ) 
		{
			
			lastCameraAngle = transformCamera.eulerAngles.y - 180;
			
			// Walls use row 1 of anglesRender and steps and platforms use row 0. The column is
			// picked by tower size: 12→0, 20→1, 28→2, 36→3. For 20 segments, walls stay visible
			// within ±71 degrees of the view angle and steps within ±120.
			float minValue 	= lastCameraAngle - anglesRender[1,anglesRenderNum];
			float maxValue 	= lastCameraAngle + anglesRender[1,anglesRenderNum];
			
			// The tag search runs on each change, so clones made in Awake are included. Every
			// tagged object needs a Renderer, since .renderer is null otherwise and setting
			// enabled throws.
			GameObject[] walls 	= GameObject.FindGameObjectsWithTag("Walls");
			GameObject[] steps 	= GameObject.FindGameObjectsWithTag("Plato_Stupen");
			foreach (GameObject wall in walls) 
			{
				// Each piece's own yaw is tested against the window, e.g. with 20 segments and a
				// view angle of 100, a wall at yaw 29..171 stays drawn.
				wall.renderer.enabled = Diapazon(minValue, wall.transform.eulerAngles.y, maxValue);
			}
			minValue 	= lastCameraAngle - anglesRender[0, anglesRenderNum];
			maxValue 	= lastCameraAngle + anglesRender[0, anglesRenderNum];
			
			foreach (GameObject step in steps)
			{
				step.renderer.enabled = Diapazon(minValue, step.transform.eulerAngles.y, maxValue);
			}
		}
	}
	//диапазон в котором видимость true (калиброванно)
	bool Diapazon(float min, float current, float max)
	{ 
		// The window wraps at 0/360. Example: min = -31 and max = 31 accepts 0..31 or 329..360,
		// and min = -251 and max = -109 accepts 109..251. Only one end is handled as wrapping, so
		// the window is assumed to be narrower than 360 degrees.
		if (min < 0)// минимал меньше нуля EX: -31
		{
			// With a negative min, the part of the window below 0 is shifted up by 360. Example:
			// view angle -20 with the Plato_Stupen window 120 gives min -140 and max 100, so
			// 0..100 passes and the second range 220..460 passes only 220..360, because yaw never
			// exceeds 360.
			if ((current >= 0 && current <= max)   || (current >= (min+360) && current <= (max+360))) 
			{
				return true;
			} else 
			{
				return false;
			}
		} 
		else  if (max > 360) //максимал больше 360 EX: 360+31= 391
		{
			if ((current >= min && current <= 360) || (current >= 0 && current <= max-360))
			{
				return true;
			} else 
			{
				return false;
			}
		} 
		else //в любом другом случае
		{
			// Bounds are inclusive, so a piece exactly at min or max stays visible.
			if (current >= min && current <= max)
			{
				return true;
			} else 
			{
				return false;
			}
		}
	}
}

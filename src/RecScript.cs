/*
 * Shows ads at start and hides them when Escape is released.
 */
using UnityEngine;
 
public class RecScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		AdvertisementManager.Show();
	}
	void Update() {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			AdvertisementManager.Hide();
		}
	}
}

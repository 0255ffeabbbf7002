using UnityEngine;

public class lambo_camera_settings : MonoBehaviour {

	public GameObject car;
	// Use this for initialization
	void Start () {
		// The car shows while level_complete is at most 1. An unset key reads 0.
		if (PlayerPrefs.GetInt ("level_complete") > 1) {
			car.SetActive(false);
				} 
		else {
			car.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

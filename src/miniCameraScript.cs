/*
 * Keeps this camera above the target chosen by the saved "car_selection" index, copying its
 * horizontal position and heading while keeping the camera's own height.
 */
using UnityEngine;

public class miniCameraScript : MonoBehaviour {
	public Transform[] MiniMapTarget;

	// Update is called once per frame
	void Update () {
	
	}

	void LateUpdate () {
		transform.position = new Vector3(MiniMapTarget[PlayerPrefs.GetInt("car_selection")].position.x, transform.position.y, MiniMapTarget[PlayerPrefs.GetInt("car_selection")].position.z);
		// Only the target's yaw is copied, so the camera keeps its own pitch and roll.
		transform.eulerAngles = new Vector3 (transform.eulerAngles.x, MiniMapTarget[PlayerPrefs.GetInt("car_selection")].eulerAngles.y, transform.eulerAngles.z);
	}
}

using UnityEngine;

/// <summary>
/// Has no behaviour, so attaching it changes nothing.
/// </summary>
public class character_health : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

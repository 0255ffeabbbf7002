using UnityEngine;

public class display_text : MonoBehaviour {

	public GameObject msg;
	// Use this for initialization
	void Start () {
		// Hidden at start, then shown only while the player is inside this trigger.
		msg.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Player") {
			Debug.Log ("trigger");
			msg.SetActive(true);
		}
	
	}
	void OnTriggerExit(Collider col){
		if (col.gameObject.tag == "Player") {
			msg.SetActive(false);
		}
		
	}

}

/*
 * Shows the child named characters while a Player-tagged collider is inside this trigger, and
 * hides it again when that collider leaves.
 */
using UnityEngine;

public class Enable_characters : MonoBehaviour {

	private Transform child;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Player") {
			child = this.gameObject.transform.FindChild("characters");
			child.gameObject.SetActive(true);
		}
	
	}
		
	void OnTriggerExit(Collider col){
		if (col.gameObject.tag == "Player") {
			child = this.gameObject.transform.FindChild("characters");
			child.gameObject.SetActive(false);
		}
		
	}
}

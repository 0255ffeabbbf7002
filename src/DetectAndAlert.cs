/*
 * Each frame casts a ray forward up to distance units; on hitting a Player-tagged collider it
 * alerts the parent Enemy and destroys this detector.
 */
using UnityEngine;

public class DetectAndAlert : MonoBehaviour {
	
	public int distance = 20;
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		Vector3 fwd = transform.TransformDirection(Vector3.forward);
		Debug.DrawRay (transform.position, fwd * distance, Color.red);
		if (Physics.Raycast(transform.position, fwd, out hit, distance)) {
			if(hit.collider.CompareTag("Player")){
				Debug.Log ("You're In Enemy Rang");
				GetComponentInParent<Enemy>().AlertEnemy();
				Destroy(gameObject);		
			}
		}
	}
}

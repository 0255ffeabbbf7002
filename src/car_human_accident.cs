/*
 * When an accident-tagged collider enters while the car moves faster than 10, the Ragdoll is posed
 * at this object, copied there, and this object is hidden.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
public class car_human_accident : MonoBehaviour {

	public CarController car;
	public GameObject Ragdoll;
	// Use this for initialization
	void Start () {
		Ragdoll.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter( Collider col){
		if (col.gameObject.tag=="accident" && car.CurrentSpeed>10) {

			Ragdoll.transform.position =transform.position;
			Ragdoll.transform.eulerAngles = transform.eulerAngles;
			// Activating the Ragdoll before Instantiate makes the spawned copy start active.
			Ragdoll.SetActive (true);

			if (Instantiate (Ragdoll, transform.position, transform.rotation)) {
				gameObject.SetActive(false);
			}
		}
	}
}

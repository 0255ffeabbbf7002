using UnityEngine;

public class MoveBullet : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// A 2.5 s lifetime at 50 units per second gives a range of about 125 units.
		Destroy(gameObject,2.50f);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector3.forward *Time.deltaTime *50);
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.name.Equals("Trigger"))
		{
			GetComponent<BoxCollider>().enabled = false;
		}
	}

}

// Stand-ins for Unity's UI module, the Invector character controller and Standard Assets' car: what src/ calls.
using UnityEngine;

namespace UnityEngine.UI {
	public class Text : Behaviour { public string text; }

	public class Image : Behaviour { }
}

namespace Invector.CharacterController {
	public class vCharacter : MonoBehaviour {
		public int health;
		public void ChangeHealth(int value) { health += value; }
	}
}

namespace UnityStandardAssets.Vehicles.Car {
	public class CarController : MonoBehaviour {
		Vector3 last;
		// How fast the car's object moved over the last step, in units a second.
		public float CurrentSpeed { get; private set; }
		void Start() { last = transform.position; }
		void LateUpdate() {
			CurrentSpeed = Vector3.Distance(transform.position, last) / Time.deltaTime;
			last = transform.position;
		}
	}
}

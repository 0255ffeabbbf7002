using UnityEngine;

public class Pause_menu : MonoBehaviour {

	public GameObject mission_panel;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Takes no arguments, so a button's OnClick can bind it.
	/// </summary>
	public void close()
	{
		mission_panel.SetActive (false);
	}
}

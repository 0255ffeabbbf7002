/*
 * Types out the mission statement for the level stored in PlayerPrefs under level_num, adding one
 * character every 0.03 seconds, then hides its game object five seconds after the full text shows.
 * The typing coroutine raises check, and Update turns each raised flag into a ClearingScreen
 * start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AnimatedText : MonoBehaviour {
	public Text TextArea;
	public string[] MissionStateMent;
	bool check;
	int stringIndex;
	int CharterIndex; 

	void Start() {
		//Start the coroutine we define bellow
		StartCoroutine("WaitForNextLetter");		                   
		check = false;
	}    
	
	IEnumerator WaitForNextLetter() {    	       
		while (true) {    
			yield return new WaitForSeconds(.03f);    
			// level_num counts from 1, so level 1 reads element 0. Using > rather than >= lets
			// Substring run once with CharterIndex equal to Length, showing the whole text before
			// check is raised.
			if(CharterIndex>MissionStateMent[PlayerPrefs.GetInt("level_num")-1].Length)    
			{
				check=true;
				continue;
			}    
			TextArea.text =MissionStateMent[PlayerPrefs.GetInt("level_num")-1].Substring(0, CharterIndex);    
			CharterIndex++;    
		}
	}
	IEnumerator ClearingScreen() {    	       
		yield return new WaitForSeconds(5);    
		gameObject.SetActive(false);
	}
	void Update() {
		if(check)
		{
			print ("time");
			check=false;
			StartCoroutine("ClearingScreen");
		}
	}
}    

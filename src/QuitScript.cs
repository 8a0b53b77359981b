/*
 * Quits the application when an object named QuitButton is clicked.
 */
using UnityEngine;

public class QuitScript : MonoBehaviour {

	
	void Start () {
		
	}

	void Update () {
		
	}
	
	void OnMouseDown() {		
		if(this.name == "QuitButton") { 
			Application.Quit();
		} 
	}
}

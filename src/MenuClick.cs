/*
 * When the mouse goes down on this object's collider, loads a scene chosen by the object's own
 * name. A name that matches none of the branches does nothing.
 */
using UnityEngine;

public class MenuClick : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {

	}
	
	void OnMouseDown() {		
		// Each button name maps to a fixed scene build index.
		if(this.name == "PlayButton") { 
			Application.LoadLevel(6);
		} 
		else if (this.name == "CreditsButton") { 
			Application.LoadLevel(1);
		} 
		else if (this.name == "BackButton") { 
			Application.LoadLevel(0);
		} 
		else if (this.name == "UncleButton") { 
			Application.LoadLevel(2);
		} 
		else if (this.name == "BroSisButton") { 
			Application.LoadLevel(5);
		}
		else if (this.name == "ToSelect") { 
			Application.LoadLevel(3);
		}
	} 
}

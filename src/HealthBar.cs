/*
 * Draws a health bar with the immediate-mode GUI and changes its fill level. OnGUI draws the empty
 * texture, then clips the full texture to a nested group; changeHealth adjusts barDisplay and
 * plays a hurt or death sound through a CharacterSound on the same object, if there is one.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {

	public Texture2D healthBarEmpty; 
	public Texture2D healthBarFull; 
	public Vector2 pos = new Vector2(10, 10); 
	public float barDisplay = 1; //between 0 (empty) and 1 (full)
	private Vector2 size = new Vector2(100,20);
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI ()
	{
	    //draw the background:
	    GUI.BeginGroup (new Rect (pos.x, pos.y, size.x, size.y));
	    GUI.Box (new Rect (0,0, size.x, size.y), healthBarEmpty);
		
		//draw the filled-in part:
	    GUI.BeginGroup (new Rect (0, 0, size.x * barDisplay, size.y));
	    GUI.Box (new Rect (0,0, size.x, size.y), healthBarFull);
		
		
		
	    GUI.EndGroup ();
	    GUI.EndGroup ();
	}
	
		public void changeHealth (float magnitude) {
		
		
		CharacterSound sound = GetComponent<CharacterSound>();
		// A sum at or below zero clamps to 0 and plays the death sound. A sum of 1.0 or more
		// changes nothing: 0.98 + 0.04 leaves the bar at 0.98.
		if (barDisplay + magnitude <= 0.0f) {
			barDisplay = 0.0f;
			
			if (sound != null)
				sound.PlaySound("Player Oh No", true);
		}
		else if (barDisplay + magnitude < 1.0f) {
			barDisplay += magnitude;
			
			if (sound != null)
				sound.PlayHurtSound();
		}
	}
}

using UnityEngine;

public class CameraScript : MonoBehaviour {

	//vector2 to store the max X and Y for both the camera and 
	// the background to prevent them from sliding off the surface 
	public Vector2 maxXAndY;
	public Vector2 minXAndY;
	public float xMargin = 1f; //distance in the x axis to move the character before camera 
	public float yMargin = 1f; //distance in the y axis to move the character before camera following 
	public float xSmooth = 8f; //how smoothly the camera catches up with it's target movement in x axis 
	public float ySmooth = 8f; //how smoothly the camera catches up with it's target movement in y axis 
	public Transform player; //reference to the players transform 
	
	
	void Awake () {
		
	}

	/// <summary>
	/// True once the player is more than xMargin from the camera horizontally; inside that band the
	/// camera stays still.
	/// </summary>
	bool CheckXMargin() {
		
		return Mathf.Abs(transform.position.x-player.position.x) > xMargin; //return if the player character is past the margin on the x-axis 
		
	}
	
	
	bool CheckYMargin() {
		
		return Mathf.Abs(transform.position.y-player.position.y) > yMargin; //returns true if the player character is past the margin on the y-axis 
	}
	
	
	void FixedUpdate() {
		if (player != null)
			TrackPlayer (); 
	}
	
	
	/// <summary>
	/// Only x follows the player; targetY keeps the current height and is only clamped to the
	/// bounds.
	/// </summary>
	void TrackPlayer() {
		
		//store the position of the camera (keeping x and y & restricting values within min max)
		float targetX = transform.position.x;
		float targetY = transform.position.y;
		
		if(CheckXMargin()) { //makes sure the camera only moves when the player moves past a certain point 
			// Covers xSmooth * deltaTime of the gap per step, e.g. 8 * 0.02 = 0.16 of the
			// remaining distance.
			targetX = Mathf.Lerp(transform.position.x, player.position.x, xSmooth * Time.deltaTime);
		}
		
		//camera restriction 
		targetX = Mathf.Clamp(targetX, minXAndY.x, maxXAndY.x);
		targetY = Mathf.Clamp(targetY, minXAndY.y, maxXAndY.y);
		
		transform.position = new Vector3(targetX, targetY, transform.position.z); //updating position 	
	}
	
	void Update () {
		// Escape returns to the scene at build index 0.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			Application.LoadLevel(0);
		}
	}
}

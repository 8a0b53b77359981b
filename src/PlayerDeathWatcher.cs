/*
 * Ends the round once health is gone. After a one-second start delay, an empty health bar marks
 * the player dead and counts down five seconds, then loads scene 3.
 */
using UnityEngine;


public class PlayerDeathWatcher : MonoBehaviour {
	
	private float startTimer = 1f;
	private float endTimer = 5f;
	public HealthBar healthbar;
	public Player player;

	// Use this for initialization
	void Start () {
		Debug.Log(this.gameObject.transform.name);
	}
	
	// Update is called once per frame
	void Update () {
		if (startTimer >= 0) {
			startTimer -= Time.deltaTime;
		}
		
		if (startTimer < 0 && healthbar.barDisplay <= 0.0f) {
			// endTimer drops only on frames when the bar is empty and the start delay has passed.
			endTimer -= Time.deltaTime;
			if (player.alive == true) {
				player.setAlive(false);
			}
		}
		
		if (endTimer <= 0) {
			Debug.Log("Player died!");
			Application.LoadLevel(3);
		}
	}
}

using UnityEngine;

public class PlayerCollision : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		// Only triggers named Collider count, and their parent must carry a HealthBar.
		if (other.gameObject.name == "Collider") {
			HealthBar healthBar = other.transform.parent.GetComponent<HealthBar>();
			// Each contact costs 0.04, so a full bar lasts 25 contacts.
			healthBar.changeHealth(-0.04f);
		}
	}
	
}

using UnityEngine;

public class HandCollision : MonoBehaviour {
	
	public Player player;
	
	void OnTriggerEnter2D (Collider2D other) {
		// The weapon script may sit on a parent of the collider the hand touched.
		Weapon weapon = Utility.FindParentWeaponScript(other.gameObject);
		if (weapon != null) {
			player.PickupWeapon(weapon);
		}
	}
	
}

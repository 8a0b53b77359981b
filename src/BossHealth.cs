using UnityEngine;

/// <summary>
/// The boss's health, lowered by thrown weapons and kept within 0..1.
/// </summary>
public class BossHealth : MonoBehaviour {

	public float health = 1; //between 0 (none) and 1 (full)
	
	public void changeHealth (float magnitude) {
		health = Mathf.Clamp(health + magnitude, 0.0f, 1.0f);
	}
}

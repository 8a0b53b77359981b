/*
 * Holds shared behaviour for pickable weapons and some hierarchy helpers. Utility walks up from a
 * transform to find boss health, player health or a Weapon, and sets one layer on a whole subtree.
 * Weapon counts as held while a HingeJoint2D made by AttachToHand exists, until Drop destroys it.
 * It damages a boss hit by a thrown weapon or a player hit by a boss-thrown one, and rate-limits
 * impact sounds with a timer. Subclasses hook OnCollision and Fire and call base.Update from their
 * own Update, which picks a layer from the held and thrown state.
 */
using UnityEngine;

public static class Utility
{
	/// <summary>
	/// Checks t first, then each ancestor in turn, returning the nearest match, or null once it has
	/// passed the root.
	/// </summary>
	public static BossHealth FindBossHealth(Transform t)
	{
		Transform currentTransform = t;
		
		while (currentTransform != null)
		{
			BossHealth bossHealth = currentTransform.GetComponent<BossHealth>();
			if (bossHealth != null)
			{
				return bossHealth;
			}
			
			currentTransform = currentTransform.parent;
		}
		
		return null;
	}
	
	public static HealthBar FindPlayerHealthScript(Transform t)
	{
		Transform currentTransform = t;
		
		while (currentTransform != null)
		{
			HealthBar health = currentTransform.GetComponent<HealthBar>();
			if (health != null)
			{
				return health;
			}
			
			currentTransform = currentTransform.parent;
		}
		
		return null;
	}
	
	/// <summary>
	/// The search starts at the object's own transform, so a collider on a child part still finds
	/// the Weapon on its parent.
	/// </summary>
	public static Weapon FindParentWeaponScript(GameObject go)
	{
		Transform currentTransform = go.transform;
		
		while (currentTransform != null)
		{
			Weapon weapon = currentTransform.GetComponent<Weapon>();
			if (weapon != null)
			{
				return weapon;
			}
			
			currentTransform = currentTransform.transform.parent;
		}
		
		return null;
	}

	/// <summary>
	/// Depth-first, so every descendant takes the same layer and child colliders follow the
	/// weapon's state.
	/// </summary>
	public static void SetLayerRecursive(GameObject parent, int layer)
	{
		parent.layer = layer;
		foreach(Transform child in parent.transform)
		{
			SetLayerRecursive(child.gameObject, layer);
		}
	}
}

public class Weapon : MonoBehaviour
{
	public bool SkipCollisionSoundThisFrame { get; set; }
	public bool Broken { get; set; }
	
	public bool CanBePickedUp = true;
	/// <summary>
	/// _pickupTime starts at -1, so a weapon never dropped is ready at once; Drop sets it to 1.5
	/// seconds.
	/// </summary>
	public bool ReadyForPickup
	{ 
		get { return CanBePickedUp && _pickupTime <= 0; }
	}
		
	public bool IsHeld
	{
		get { return _hingeJoint != null; }
	}
	
	private HingeJoint2D _hingeJoint;
	private float _soundTime;
	/// <summary>
	/// Drop sets this on every call, including a plain drop. It is cleared after a boss hit or when
	/// a collision comes while the weapon is nearly at rest.
	/// </summary>
	public bool _thrown;
	public string SoundMaterial;
	public bool SwitchDirections;
		
	private bool _collidersDisabledForOneFrame;
	public bool _thrownByBoss; 
	
	private float _pickupTime = -1;
	
	public virtual void Fire()
	{
	
	}
	
	public void Start()
	{
		_thrown = false;
	}
	
	protected virtual void OnCollision(Collision2D collision)
	{
		
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		
		// Subclass handling runs first so it can set SkipCollisionSoundThisFrame before the sound
		// check below.
		OnCollision(collision);
		
		if (_thrown)
		{
			// A thrown weapon takes 0.3 off a boss at most once, because the flag clears after the
			// hit.
			BossHealth boss = Utility.FindBossHealth(collision.transform);
			if (boss != null)
			{
				boss.changeHealth(-0.3f);
				_thrown = false;
			}
			
			Vector2 velocity = rigidbody2D.velocity;
			// A collision while nearly stopped ends the thrown state even if no boss was hit.
			if (velocity.magnitude < 0.01f)
			{
				_thrown = false;
			}
		}
		//whenever boss is punching by player it is type == thrown
		//weapon when its thrown by boss, it is type == thrownByBoss
		else if (_thrownByBoss) {
			HealthBar health = Utility.FindPlayerHealthScript(collision.transform);
			if (health != null)
			{
				// A boss-thrown item takes 0.1 off the player's bar once, then its flag clears.
				health.changeHealth(-0.1f);
				_thrownByBoss = false;
			}
			
			Vector2 velocity = rigidbody2D.velocity;
			if (velocity.magnitude < 0.01f)
			{
				_thrownByBoss = false;
			}
		}
		
		// Within 0.25 s of the last impact sound, further impacts stay silent; Update counts it down.
		if (_soundTime <= 0)
		{
			if (SkipCollisionSoundThisFrame == false)
			{
				float impactVelocity = collision.relativeVelocity.magnitude;
				float minImpactVelocity = 2f;
				if (impactVelocity > minImpactVelocity)
				{
					// Stays empty when the other body has no Weapon.
					string otherMaterial = string.Empty;
					Weapon otherWeapon = collision.gameObject.GetComponent<Weapon>();
					if (otherWeapon != null)
					{
						otherMaterial = otherWeapon.SoundMaterial;
					}
					
					// Volume ramps from 0 at speed 2 to 1 at speed 8. Speed 5 gives 0.5, which
					// CollisionSound then scales to 0.05.
					float volume = Mathf.Clamp((impactVelocity - minImpactVelocity) / 6f, 0f, 1f);
					
					CollisionSound.Play(SoundMaterial, otherMaterial, volume);
					_soundTime = 0.25f;
				}
			}
		}
	}
	
	public void Update()
	{
		if (_pickupTime > 0)
		{
			_pickupTime -= Time.deltaTime;
		}
		
		if (_soundTime > 0)
		{
			_soundTime -= Time.deltaTime;
		}
		
		// Cleared every frame, so a subclass's suppression lasts only until the next Update.
		SkipCollisionSoundThisFrame = false;
		
		if (!IsHeld && _thrown)
		{
			// A thrown, unheld weapon moving upward goes on WeaponRising and returns to Weapon
			// when level or falling. Held weapons share the Player layer.
			if (rigidbody2D.velocity.y > 0)
			{
				Utility.SetLayerRecursive(gameObject, Constants.Layers.WeaponRising);
			}
			else
			{
				Utility.SetLayerRecursive(gameObject, Constants.Layers.Weapon);
			}
		}
		else if (IsHeld)
		{
			Utility.SetLayerRecursive(gameObject, Constants.Layers.Player);
		}
		else 
		{
			Utility.SetLayerRecursive(gameObject, Constants.Layers.Weapon);
		}
	}
	
	/// <summary>
	/// Turns colliders back on one physics step after AttachToHand switched them off.
	/// </summary>
	public void FixedUpdate()
	{
		if (_collidersDisabledForOneFrame)
		{
			_collidersDisabledForOneFrame = false;
			SetColliderEnabled (true); 
		}
	}

	public void AttachToHand(Transform handTransform, Rigidbody2D body)
	{
		Utility.SetLayerRecursive(gameObject, Constants.Layers.Player);		
		
		// The weapon is snapped to the hand's pose before the joint is added, so it joins in
		// place.
		transform.position = handTransform.position;
		transform.rotation = handTransform.rotation;
		
    	_hingeJoint = gameObject.AddComponent<HingeJoint2D>();
    	_hingeJoint.connectedAnchor = new Vector2(0, -0.5f);
    	_hingeJoint.connectedBody = body;
    	_hingeJoint.useLimits = true;
    	JointAngleLimits2D limits = new JointAngleLimits2D();
    	// A minimum and maximum of 0 lock the joint angle, so the weapon turns rigidly with the
    	// arm and does not swing.
    	limits.min = 0;
    	limits.max = 0;
    	_hingeJoint.limits = limits;
		
		// Must use a flag here because when held, colliders may fire on the first frame and a
		// sound will play, but if we reset _colliderWasEnabled every frame this will play whenever
		// the item it picked up.
		_collidersDisabledForOneFrame = true;
		SetColliderEnabled (false); 
	}
	
	void SetColliderEnabled(bool enabled)
	{
		// Covers the colliders on this object and on its active children.
		Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
		foreach (var collider in colliders)
		{
			collider.enabled = enabled;
		}
	}

	public void Drop(bool thrown, Vector3 throwVelocity)
	{
		_thrown = true;
		
		if (_hingeJoint != null)
		{
			GameObject.Destroy(_hingeJoint);
		}
		
		// Blocks pickup for 1.5 seconds, which Update counts down.
		_pickupTime = 1.5f;
		Utility.SetLayerRecursive(gameObject, Constants.Layers.Weapon);

		if (thrown)
		{
			// A plain drop keeps the weapon's current velocity.
			rigidbody2D.velocity = throwVelocity;
		}
	}
	
	public void SetDirection(int direction)
	{
		if (SwitchDirections)
		{
			// The Y scale is truncated and compared with direction (1 or -1). On a mismatch the
			// whole scale is reset to (1, direction, 1), which also forces X and Z to 1.
			if ((int)transform.localScale.y != direction)
			{
				transform.localScale = new Vector3(1, direction, 1);
			}
		}
	}
}

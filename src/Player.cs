/*
 * Drives the player from keyboard and mouse input. Update sets horizontal body velocity and
 * animation, jumps when the feet touch a platform or object, fires or throws the held Weapon, and
 * pushes the hand toward the cursor with a force. PickupWeapon attaches a weapon through
 * Weapon.AttachToHand, and ThrowWeapon releases it through Drop. A jump turns the feet collider
 * off until the next FixedUpdate, and the feet change layer with vertical velocity.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public bool alive = true;
	
	public Weapon CurrentWeapon { get; set; }
	
	Rigidbody2D _body;
	Rigidbody2D _handBody;
	Transform _hand;
	Transform _feet;
	int _direction;
	Animator _anim;
	
	bool _feetColliderDisabledForOneFrame;
	
	public bool CanJump
	{
		get
		{
			// Takes the bottom edge of the feet, half their local Y scale below their centre along
			// their up axis, and tests a 0.2-radius circle there against the platform and object
			// layers only.
			Vector3 raycastPosition = _feet.transform.position + _feet.transform.up * (-_feet.transform.localScale.y /2f);
			return Physics2D.OverlapCircle(raycastPosition, 0.2f, (1 << Constants.Layers.Platform) | (1 << Constants.Layers.Object));
		}
	}
	
	public void PickupWeapon(Weapon weapon)
	{
		// Skips the weapon already held and any weapon that is not pickable or is still in its
		// post-drop cooldown. A weapon already in hand is dropped first, with no velocity.
		if (CurrentWeapon != weapon && weapon.ReadyForPickup)
		{
			if (CurrentWeapon != null)
			{
				CurrentWeapon.Drop(false, new Vector3());
			}
			
			CurrentWeapon = weapon;
			// The weapon is hinged to the rigidbody of the hand's parent, LowerArm, the same body
			// the mouse pushes.
			weapon.AttachToHand(_hand, _hand.transform.parent.rigidbody2D);
		}
	}
	
	void Start()
	{
		_direction = 1;
		_body = transform.Find("Body").GetComponent<Rigidbody2D>();
		_hand = transform.Find("LowerArm/Hand");
		_handBody = transform.Find("LowerArm").GetComponent<Rigidbody2D>();
		_feet = transform.Find("Body/Feet");
		_anim = transform.Find("Body/Sprite").GetComponent<Animator> ();
		_anim.Play("ReidIdle");
	}
	
	public void setAlive(bool isAlive){
		alive = isAlive;
	}
	
	void SetFeetColliderEnabled(bool enabled)
	{
		_feet.GetComponent<Collider2D>().enabled = enabled;
	}
	
	public void FixedUpdate()
	{
		// Make sure this comes before update since a collider can get turned on by a weapon
		// on the first frame, but this sets it off.
		if (_feetColliderDisabledForOneFrame)
		{
			_feetColliderDisabledForOneFrame = false;
			SetFeetColliderEnabled(true);
		}
	}
	
	void Update ()
	{
		if (alive) {
			if(Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D)) {
				_direction = 1;
				// Horizontal speed is set straight to 4 each frame while gravity and jumps keep
				// the vertical speed. With no key held it is zeroed, so the body never slides.
				_body.velocity = new Vector2(4f, _body.velocity.y);
				// Mirroring the sprite's X scale turns the art to face the direction of movement.
				transform.Find("Body/Sprite").transform.localScale = new Vector3(1f, 1f, 1f);
				if (CanJump) {
					_anim.Play("ReidWalk");
				}
			}else if(Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A)) {
				_direction = -1;
				_body.velocity = new Vector2(-4f, _body.velocity.y);
				transform.Find("Body/Sprite").transform.localScale = new Vector3(-1f, 1f, 1f);
				if (CanJump) {
					_anim.Play("ReidWalk");
				}
			}else{
				_body.velocity = new Vector2(0f, _body.velocity.y);
				if (CanJump) {
					_anim.Play("ReidIdle");
				}else{
					_anim.Play("ReidJump");
				}
			}

			if (CurrentWeapon != null)
			{
				// Weapons with SwitchDirections flip their Y scale to match this facing.
				CurrentWeapon.SetDirection(_direction);
			}

			if (Input.GetKeyDown(KeyCode.Space) && CanJump)
			{
				_anim.Play("ReidJump");
				_body.velocity = new Vector2(_body.velocity.x, 15f);
				
				// This is done to make sure the collider is not still colliding with the
				// weapon we just dropped.
				_feet.Translate(new Vector3(0, 0, 0));
				// The next FixedUpdate turns the collider back on, so the feet miss collisions for
				// one physics step after leaving the ground.
				_feetColliderDisabledForOneFrame = true;
				SetFeetColliderEnabled(false);
			}
		
			if (Input.GetKeyDown(KeyCode.X))	// To drop an attached weapon.
			{
				ThrowWeapon();
			}

			if (CurrentWeapon != null)
			{
				// A weapon whose object is no longer active in the hierarchy is let go.
				if (!CurrentWeapon.gameObject.activeInHierarchy)
				{
					CurrentWeapon = null;
				}
				else
				{
					Projectile projectile = CurrentWeapon.GetComponent<Projectile>();
					if (projectile != null)
					{
						// Setting _life back to 5 every frame keeps a held projectile from
						// expiring. Its countdown resumes only after it leaves the hand.
						projectile._life = 5;
					}
				}
			}

			if (Input.GetKeyDown(KeyCode.LeftShift) && CurrentWeapon != null)
			{
				CurrentWeapon.Fire ();
			}
			
			// Releasing the left button throws. While it is held, LowerArm gets a force of fixed
			// size 500 toward the cursor, whatever the distance.
			if (Input.GetMouseButtonUp(0))
			{
				ThrowWeapon();
			}
			else if (Input.GetMouseButton(0))
			{
				Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Vector3 direction = mouse - _handBody.transform.position;
				// Only x and y count: the cursor's world point lies at the camera's depth.
				direction.z = 0;
				direction = direction.normalized * 500;
				
				_handBody.AddForce(new Vector2(direction.x, direction.y));
			}
		}
		else {
			_anim.Play("ReidDie");
		}
		
		// This runs even when the player is dead: the feet sit on the Player layer while rising
		// and on PlayerFeet when level or falling.
		if (_body.velocity.y > 0)
		{
			_feet.gameObject.layer = Constants.Layers.Player;
		}
		else
		{
			_feet.gameObject.layer = Constants.Layers.PlayerFeet;
		}
	}
	
	void ThrowWeapon()
	{
		if (CurrentWeapon != null)
		{
			// The throw velocity is the hand's velocity with X scaled by 1.5, so a hand moving at
			// (4, 2) throws at (6, 2).
			CurrentWeapon.Drop(true, new Vector3(_handBody.velocity.x * 1.5f, _handBody.velocity.y, 0));
			CurrentWeapon = null;
		}
	}
}

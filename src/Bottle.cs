/*
 * A breakable weapon with a half-second grace period after Start. After that, a hit faster than 7
 * units hands its two child pieces to its own parent, activates them, plays a break sound and
 * destroys itself. Update counts the grace timer down and then runs the shared Weapon update.
 */
using UnityEngine;

public class Bottle : Weapon
{
	SpriteRenderer _sprite;
	GameObject _bottleTop;
	GameObject _bottleBottom;
	
	float _timer;
	
	void Start ()
	{
		_sprite = GetComponent<SpriteRenderer>();
		_bottleTop = transform.Find("bottleTop").gameObject;
		_bottleBottom = transform.Find("bottleBottom").gameObject;
		_timer = 0.5f;
	}
	
	public void Update()
	{
		if (_timer > 0)
		{
			_timer -= Time.deltaTime;
		}
		base.Update();
	}
	
	protected override void OnCollision (Collision2D collision)
	{
		if (!Broken)
		{
			if (collision.relativeVelocity.magnitude > 7)
			{
				// This is set even during the grace period, so a hard hit never plays the ordinary
				// thud from the base collision handler.
				SkipCollisionSoundThisFrame = true;
				
				if (_timer <= 0)
				{
					Broken = true;
					CollisionSound.PlaySound("break-glass", 0.2f);
					_bottleBottom.SetActive(true);
					// The pieces are reparented before the Destroy below, so they stay in the
					// scene after this object is gone.
					_bottleBottom.transform.parent = transform.parent;
					_bottleTop.SetActive(true);
					_bottleTop.transform.parent = transform.parent;
					
					HingeJoint2D hj = GetComponent<HingeJoint2D>();
					if (hj != null)
					{
						GameObject.Destroy(hj);
					}
					
					GameObject.Destroy(this.gameObject);
				}
			}
		}
	}
}

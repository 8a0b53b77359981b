/*
 * A weapon that breaks on a hit faster than 7 units. It swaps in the broken-plate sprite from
 * Resources and plays a break sound in place of the normal thud; Broken stops it from breaking a
 * second time.
 */
using UnityEngine;

public class Plate : Weapon
{
	SpriteRenderer _sprite;
	
	void Start ()
	{
		_sprite = GetComponent<SpriteRenderer>();
	}
	
	void Update ()
	{
		base.Update();
	}
	
	protected override void OnCollision(Collision2D collision)
	{
		if (!Broken)
		{
			if (collision.relativeVelocity.magnitude > 7)
			{
				Broken = true;
				SkipCollisionSoundThisFrame = true;
				
				Sprite brokenPlate = Resources.Load<Sprite>("Sprites/plateBroken");
				_sprite.sprite = brokenPlate;
				CollisionSound.PlaySound("break-plate", 0.2f);
			}
		}
	}
}

/*
 * Destroys its object once _life, counted down by frame time, reaches zero.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public float _life;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
		_life -= Time.deltaTime;
		
		if (_life <= 0)
		{
			GameObject.Destroy(gameObject);
		}
	}
}

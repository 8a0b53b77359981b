/*
 * A weapon whose Fire spawns the Bullet prefab from Resources at the BulletSpawn child and sets
 * its velocity to 10 units along that child's right axis, so the shot follows the gun's rotation.
 */
using UnityEngine;

public class HandGun : Weapon
{
	Transform _bulletSpawn;
	
	void Start ()
	{
		_bulletSpawn = transform.Find("BulletSpawn");
	}
	
	public override void Fire ()
	{
		Object bulletPrefab = Resources.Load("Bullet");
		Debug.Log(bulletPrefab);
		GameObject bullet = Instantiate(bulletPrefab) as GameObject;
		bullet.transform.position = _bulletSpawn.transform.position;
		
		Rigidbody2D rigidBody = bullet.GetComponent<Rigidbody2D>();
		rigidBody.velocity = _bulletSpawn.transform.right * 10;
	}
}

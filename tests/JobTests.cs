using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, each on the example's scene, driven as the example drives it.
/// </summary>
public class JobTests
{
	readonly StringWriter output = new StringWriter();

	public JobTests()
	{
		// Output is captured before Build, and the first Play() drops what Build printed; xUnit
		// runs each test on a new instance, so on a new scene.
		Console.SetOut(output);
		Host.Build();
		Play();
	}

	/// <summary>
	/// Runs the example's commands and returns what was printed since the last call.
	/// </summary>
	string Play(params string[] lines)
	{
		foreach (string line in lines)
		{
			Host.Run(line);
		}
		string said = output.ToString();
		// Cleared so each call returns only its own output.
		output.GetStringBuilder().Clear();
		return said;
	}

	static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	static Player Player => Get<Player>("Player");
	static Rigidbody2D Body => Get<Rigidbody2D>("Body");
	static string Animation => Get<Animator>("Sprite").state;

	[Fact]
	public void MenuButtonsLoadTheirLevels()
	{
		string[] names = { "PlayButton", "CreditsButton", "BackButton", "UncleButton", "BroSisButton", "ToSelect" };
		int[] levels = { 6, 1, 0, 2, 5, 3 };
		for (int i = 0; i < names.Length; i++)
		{
			Play("click " + names[i]);
			Assert.Equal(levels[i], Application.loadedLevel);
		}
		new GameObject("Logo").AddComponent<MenuClick>();
		// A MenuClick on any other name prints nothing.
		Assert.Equal("", Play("click Logo"));
	}

	[Fact]
	public void QuitButtonQuits()
	{
		new GameObject("Logo").AddComponent<QuitScript>();
		Play("click Logo");
		Assert.False(Application.quit);
		Play("click QuitButton");
		Assert.True(Application.quit);
	}

	[Fact]
	public void WalkSetsVelocityFacingAndAnimation()
	{
		Play("enter Hand HandGun", "hold D", "step");
		Assert.Equal((4f, 1f, "ReidWalk", 1f), (Body.velocity.x, GameObject.Find("Sprite").transform.localScale.x, Animation, GameObject.Find("HandGun").transform.localScale.y));
		Play("release D", "hold LeftArrow", "step");
		Assert.Equal((-4f, -1f, "ReidWalk", -1f), (Body.velocity.x, GameObject.Find("Sprite").transform.localScale.x, Animation, GameObject.Find("HandGun").transform.localScale.y));
		Play("release LeftArrow", "step");
		Assert.Equal((0f, "ReidIdle"), (Body.velocity.x, Animation));
		Body.transform.position = new Vector3(0, 5, 0);
		Play("step");
		Assert.Equal("ReidJump", Animation);
	}

	[Fact]
	public void JumpOnlyFromTheGround()
	{
		Play("hold Space", "step");
		Assert.Equal((15f, "ReidJump", false, Constants.Layers.Player), (Body.velocity.y, Animation, Get<Collider2D>("Feet").enabled, GameObject.Find("Feet").layer));
		Play("release Space", "step");
		Assert.True(Get<Collider2D>("Feet").enabled);
		// The first jump has lifted the body, so Space must not jump again even at zero velocity.
		Body.velocity = new Vector2(0, 0);
		Play("hold Space", "step");
		Assert.Equal((0f, Constants.Layers.PlayerFeet), (Body.velocity.y, GameObject.Find("Feet").layer));
	}

	[Fact]
	public void HandPicksUpOneWeaponAtATime()
	{
		Play("enter Hand Bottle");
		GameObject bottle = GameObject.Find("Bottle");
		Assert.Equal(GameObject.Find("Hand").transform.position, bottle.transform.position);
		Assert.Same(Get<Rigidbody2D>("LowerArm"), bottle.GetComponent<HingeJoint2D>().connectedBody);
		Assert.Equal((Constants.Layers.Player, false), (bottle.layer, bottle.GetComponent<Collider2D>().enabled));
		Play("step");
		Assert.True(bottle.GetComponent<Collider2D>().enabled);
		// The plate replaces the bottle and frees its joint; the bottle cannot then replace the
		// plate.
		Play("enter Hand Plate", "step", "enter Hand Bottle", "step");
		Assert.Same(Get<Plate>("Plate"), Player.CurrentWeapon);
		Assert.Null(bottle.GetComponent<HingeJoint2D>());
		Get<HandGun>("HandGun").CanBePickedUp = false;
		Play("enter Hand HandGun", "step");
		Assert.Same(Get<Plate>("Plate"), Player.CurrentWeapon);
		GameObject.Find("Plate").SetActive(false);
		Play("step");
		Assert.Null(Player.CurrentWeapon);
	}

	[Fact]
	public void ThrowGivesTheHandsVelocityAndAPickupDelay()
	{
		Play("enter Hand Bottle", "step");
		Get<Rigidbody2D>("LowerArm").velocity = new Vector2(2, 4);
		Play("hold X", "step");
		Weapon bottle = Get<Weapon>("Bottle");
		// Arm velocity (2, 4) throws the bottle at (3, 4).
		Assert.Equal((3f, 4f, true), (bottle.rigidbody2D.velocity.x, bottle.rigidbody2D.velocity.y, bottle._thrown));
		Assert.Null(Player.CurrentWeapon);
		Play("release X", "step");
		Assert.Equal(Constants.Layers.WeaponRising, bottle.gameObject.layer);
		bottle.rigidbody2D.velocity = new Vector2(3, -4);
		// Falling, the bottle is back on the Weapon layer, and the hand cannot catch it within the
		// pickup delay; 75 steps later it can.
		Play("enter Hand Bottle", "step");
		Assert.Equal(Constants.Layers.Weapon, bottle.gameObject.layer);
		Assert.Null(Player.CurrentWeapon);
		Play("step 75", "enter Hand Bottle", "step");
		Assert.Same(bottle, Player.CurrentWeapon);
	}

	[Fact]
	public void LeftMouseButtonPullsTheArmAndThrowsOnRelease()
	{
		// From the arm at (0.5, 0.5) to (30.5, 40.5) is (30, 40), length 50; velocity (6, 8) is 10
		// along it.
		Play("enter Hand Bottle", "step", "mouse 30.5 40.5", "hold Mouse0", "step");
		Vector2 arm = Get<Rigidbody2D>("LowerArm").velocity;
		Assert.Equal((6f, 8f), (arm.x, arm.y));
		Play("release Mouse0", "step");
		Assert.Equal(9f, Get<Rigidbody2D>("Bottle").velocity.x, 4);
		Assert.Null(Player.CurrentWeapon);
	}

	[Fact]
	public void HandGunFiresABulletFromItsSpawn()
	{
		Play("enter Hand Bottle", "step", "hold LeftShift", "step");
		Assert.Null(GameObject.Find("Bullet(Clone)"));
		Play("release LeftShift", "enter Hand HandGun", "step", "hold LeftShift", "step");
		GameObject bullet = GameObject.Find("Bullet(Clone)");
		Assert.Equal(GameObject.Find("BulletSpawn").transform.position, bullet.transform.position);
		Assert.Equal(new Vector2(10, 0), bullet.GetComponent<Rigidbody2D>().velocity);
	}

	[Fact]
	public void ThrownWeaponHurtsTheBossOncePerThrow()
	{
		Play("enter Hand Bottle", "step");
		Get<Rigidbody2D>("LowerArm").velocity = new Vector2(2, 0);
		// Only one hit of the throw counts: the second leaves the boss at 0.7.
		Play("hold X", "step", "hit Bottle Boss 5", "hit Bottle Boss 5");
		Assert.Equal(0.7f, Get<BossHealth>("Boss").health, 4);
		Get<Rigidbody2D>("LowerArm").velocity = new Vector2(0, 0);
		Play("release X", "enter Hand Plate", "step", "hold X", "step", "hit Plate Ground 1", "hit Plate Boss 1");
		Assert.Equal(0.7f, Get<BossHealth>("Boss").health, 4);
	}

	[Fact]
	public void BossWeaponHurtsThePlayerOnce()
	{
		Get<Rigidbody2D>("Rock").velocity = new Vector2(-5, 0);
		// The second hit costs nothing: health goes from 1 to 0.9 once.
		Play("hit Rock Collider 1", "hit Rock Collider 1");
		Assert.Equal(0.9f, Get<HealthBar>("Player").barDisplay, 4);
	}

	[Fact]
	public void ImpactSoundsFollowMaterialAndSpeed()
	{
		Assert.Contains("Playing thud-glass at 0.1", Play("hit Bottle Ground 3"));
		Assert.Contains("Playing thud-plate at 0.05", Play("hit Plate Ground 5"));
		Assert.Contains("Playing thud-wood at 0.1", Play("hit Rock Ground 20"));
		// Speed 2 is silent; a repeat right after a sound is silent, and 13 steps later it sounds
		// again.
		Assert.Equal("", Play("hit HandGun Ground 2"));
		Assert.Contains("Playing thud-generic at 0.1", Play("hit HandGun Ground 8"));
		Assert.Equal("", Play("hit HandGun Ground 8"));
		Assert.Contains("Playing thud-generic", Play("step 13", "hit HandGun Ground 8"));
		CollisionSound.PlaySound("thud-none", 1);
		Assert.Contains("Missing Sound: thud-none", Play());
	}

	[Fact]
	public void BottleBreaksOnAHardHitAfterHalfASecond()
	{
		Play("enter Hand Bottle", "step");
		// No break just after pickup; the same hit 25 steps later breaks it.
		Assert.Equal("", Play("hit Bottle Ground 9"));
		Assert.Contains("Playing break-glass at 0.2", Play("step 25", "hit Bottle Ground 9"));
		Play("step");
		Assert.Null(GameObject.Find("Bottle"));
		// Compared with == rather than Assert.Null, since UnityEngine.Object overloads == so that
		// a destroyed object equals null.
		Assert.True(Player.CurrentWeapon == null);
		foreach (string piece in new[] { "bottleTop", "bottleBottom" })
		{
			Assert.Null(GameObject.Find(piece).transform.parent);
		}
	}

	[Fact]
	public void PlateBreaksOnceThenThuds()
	{
		Assert.Equal("Playing break-plate at 0.2", Play("hit Plate Ground 9", "hit Plate Ground 9").Trim());
		Assert.Equal("plateBroken", Get<SpriteRenderer>("Plate").sprite.name);
		Assert.Contains("Playing thud-plate at 0.1", Play("step 20", "hit Plate Ground 9"));
	}

	[Fact]
	public void HealthBarDrawsHealthAndSoundsDamage()
	{
		HealthBar bar = Get<HealthBar>("Player");
		bar.changeHealth(-0.5f);
		Assert.Contains("Playing Player Ouch", Play("step"));
		// The 100-wide frame, then the fill, 50 wide at health 0.5.
		Assert.Equal(new[] { new Rect(10, 10, 100, 20), new Rect(10, 10, 50, 20) }, GUI.boxes);
		// Gaining 0.5 leaves the bar at 0.5; losing 0.7 from there stops at 0, not -0.2.
		bar.changeHealth(0.5f);
		Assert.Equal(0.5f, bar.barDisplay);
		bar.changeHealth(-0.7f);
		Assert.Equal(0f, bar.barDisplay);
		Assert.Contains("Playing Player Oh No", Play());
	}

	[Fact]
	public void EnemyTriggerNamedColliderCostsHealth()
	{
		// Only the object named Collider costs health, 0.04 a touch.
		Play("enter Spikes Hand");
		Assert.Equal(1f, Get<HealthBar>("Player").barDisplay);
		Play("enter Spikes Collider");
		Assert.Equal(0.96f, Get<HealthBar>("Player").barDisplay, 4);
	}

	[Fact]
	public void EmptyHealthKillsThePlayerAndLoadsLevelThree()
	{
		Get<HealthBar>("Player").changeHealth(-1);
		// After 40 steps the player still lives; after 61 it is dead and ignores walking.
		Play("step 40");
		Assert.True(Player.alive);
		Play("step 20", "hold A", "step");
		Assert.Equal((false, 0f, "ReidDie"), (Player.alive, Body.velocity.x, Animation));
		// The level reads -1 after 228 more steps, then 3 after 15 more.
		Play("step 228");
		Assert.Equal(-1, Application.loadedLevel);
		Play("step 15");
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void CameraFollowsPastTheMarginWithinBounds()
	{
		Transform camera = GameObject.Find("Main Camera").transform;
		Body.transform.position = new Vector3(0.9f, 3, 0);
		// x 0.9 is inside the margin; from x 5 the camera moves to 0.8 in one step, and y stays 0.
		Play("step");
		Assert.Equal(0f, camera.position.x);
		Body.transform.position = new Vector3(5, 3, 0);
		Play("step");
		Assert.Equal(0.8f, camera.position.x, 4);
		Assert.Equal(0f, camera.position.y);
		Body.transform.position = new Vector3(500, 0, 0);
		// Held Escape gives level -1; released, level 0.
		Play("step 300", "hold Escape", "step");
		Assert.Equal((50f, -1), (camera.position.x, Application.loadedLevel));
		Play("release Escape", "step");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void ProjectileLivesFiveSecondsOnceOutOfHand()
	{
		// The rock outlasts 300 steps in hand, then after the throw lives 240 steps but not 260.
		Play("enter Hand Rock", "step 300", "hold X", "step 240");
		Assert.NotNull(GameObject.Find("Rock"));
		Play("step 20");
		Assert.Null(GameObject.Find("Rock"));
	}

	[Fact]
	public void CollidableMeshesAreCleared()
	{
		Assert.Empty(Get<MeshFilter>("Ground").mesh.vertices);
	}
}

// The example host: it plays the Unity engine's part for the game's scripts. It builds the level's
// scene in code, runs its first frame, then reads commands from standard input, one a line.
using System;
using UnityEngine;

public static class Host
{
	static void Main()
	{
		Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Only FormatException, from the Parse calls, is caught; any other exception ends the
			// host.
			try
			{
				Run(line);
			}
			catch (FormatException)
			{
				Console.WriteLine("Not a number in: " + line);
			}
		}
	}

	/// <summary>
	/// hold KEY, release KEY, mouse X Y, step [N], click NAME, hit NAME OTHER SPEED, enter NAME OTHER.
	/// </summary>
	public static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		KeyCode key;
		// The case key joins the command with its word count, so "hold D" becomes "hold2" and a
		// wrong number of words reaches Unknown command.
		switch (w.Length == 0 ? "" : w[0] + w.Length)
		{
			case "":
				return;
			case "hold2":
			case "release2":
				if (!Enum.TryParse(w[1], out key))
				{
					Console.WriteLine("No key named " + w[1]);
				}
				else if (w[0] == "hold")
				{
					Input.Hold(key);
				}
				else
				{
					Input.Release(key);
				}
				return;
			case "mouse3":
				Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
				return;
			case "step1":
			case "step2":
				// A count of zero or less steps nothing but still prints the status.
				for (int i = w.Length > 1 ? int.Parse(w[1]) : 1; i > 0; i--)
				{
					Engine.Step();
				}
				Console.WriteLine(Status());
				return;
			case "click2":
				Find(w[1])?.SendMessage("OnMouseDown", null);
				return;
			case "hit4":
				// Parsed before Both, so a bad number sends no message; both sides get
				// relativeVelocity (speed, 0).
				float speed = float.Parse(w[3]);
				Both(w[1], w[2], "OnCollisionEnter2D", o => new Collision2D { gameObject = o, relativeVelocity = new Vector2(speed, 0) });
				return;
			case "enter3":
				Both(w[1], w[2], "OnTriggerEnter2D", o => o.GetComponent<Collider2D>());
				return;
		}
		Console.WriteLine("Unknown command: " + line);
	}

	static GameObject Find(string name)
	{
		GameObject g = GameObject.Find(name);
		if (g == null)
		{
			Console.WriteLine("No object named " + name);
		}
		return g;
	}

	/// <summary>
	/// Sends the message to both objects, each with what it gets of the other.
	/// </summary>
	static void Both(string name, string otherName, string message, Func<GameObject, object> of)
	{
		// Both names are looked up so each missing one is reported; nothing is sent unless both
		// exist.
		GameObject a = Find(name), b = Find(otherName);
		if (a != null && b != null)
		{
			a.SendMessage(message, of(b));
			b.SendMessage(message, of(a));
		}
	}

	static string Status()
	{
		// Needs the names Build gives: Player, Body with Sprite and Feet, and Boss.
		Player player = GameObject.Find("Player").GetComponent<Player>();
		Transform body = player.transform.Find("Body");
		return string.Format("body {0} velocity {1} {2}, feet layer {3}, health {4:0.##}, holds {5}, camera x {6:0.##}, boss {7:0.##}, level {8}",
			(Vector2)body.position, body.rigidbody2D.velocity, body.Find("Sprite").GetComponent<Animator>().state,
			body.Find("Feet").gameObject.layer, player.GetComponent<HealthBar>().barDisplay,
			player.CurrentWeapon != null ? player.CurrentWeapon.name : "nothing", Camera.main.transform.position.x,
			GameObject.Find("Boss").GetComponent<BossHealth>().health, Application.loadedLevel);
	}

	/// <summary>
	/// Builds the level's scene, with the names and fields that the scripts look up, and runs its
	/// first frame.
	/// </summary>
	public static void Build()
	{
		// Each test builds again on the same static engine, so the old scene is cleared first.
		Engine.Clear();
		GameObject player = Make("Player", null, 0, 0, 0);
		GameObject body = Make("Body", player, 0, 0, Constants.Layers.Player);
		body.AddComponent<Rigidbody2D>();
		GameObject feet = Make("Feet", body, 0, -1, Constants.Layers.PlayerFeet);
		feet.transform.localScale = new Vector3(0.5f, 0.2f, 1);
		feet.AddComponent<Collider2D>();
		GameObject sprite = Make("Sprite", body, 0, 0, Constants.Layers.Player);
		sprite.AddComponent<Animator>();
		sprite.AddComponent<SpriteRenderer>();
		Make("Collider", player, 0, 0, Constants.Layers.Player).AddComponent<Collider2D>();
		GameObject arm = Make("LowerArm", player, 0.5f, 0.5f, Constants.Layers.Player);
		arm.AddComponent<Rigidbody2D>();
		GameObject hand = Make("Hand", arm, 0, -0.5f, Constants.Layers.Hand);
		hand.AddComponent<Collider2D>();
		Player script = player.AddComponent<Player>();
		HealthBar health = player.AddComponent<HealthBar>();
		player.AddComponent<CharacterSound>().HurtSounds = new[] { "Player Ouch" };
		hand.AddComponent<HandCollision>().player = script;

		GameObject cam = Make("Main Camera", null, 0, 0, 0);
		// A 2D scene's camera stands back from the sprites, at z -10.
		cam.transform.position = new Vector3(0, 0, -10);
		// Camera.main, which Status reads, finds the camera by this tag.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CameraScript follow = cam.AddComponent<CameraScript>();
		follow.player = body.transform;
		// The camera stops at these bounds: a body at x 500 leaves it at x 50.
		follow.minXAndY = new Vector2(-50, -10);
		follow.maxXAndY = new Vector2(50, 10);
		PlayerDeathWatcher watcher = cam.AddComponent<PlayerDeathWatcher>();
		watcher.healthbar = health;
		watcher.player = script;

		GameObject ground = Make("Ground", null, 0, -1.6f, Constants.Layers.Platform);
		ground.tag = "Collidable";
		ground.transform.localScale = new Vector3(100, 1, 1);
		ground.AddComponent<Collider2D>();
		ground.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[4] };
		ground.AddComponent<RemoveCollidableMesh>();

		Bottle bottle = AddWeapon<Bottle>("Bottle", 2, "Glass");
		bottle.gameObject.AddComponent<SpriteRenderer>();
		// The pieces stay inactive; the bottle's break leaves them unparented.
		Make("bottleTop", bottle.gameObject, 0, 0.2f, Constants.Layers.Weapon).SetActive(false);
		Make("bottleBottom", bottle.gameObject, 0, -0.2f, Constants.Layers.Weapon).SetActive(false);
		AddWeapon<Plate>("Plate", 3, "Ceramic").gameObject.AddComponent<SpriteRenderer>();
		HandGun gun = AddWeapon<HandGun>("HandGun", 4, null);
		gun.SwitchDirections = true;
		Make("BulletSpawn", gun.gameObject, 0.5f, 0, Constants.Layers.Weapon);
		// As the boss's throw leaves it.
		Weapon rock = AddWeapon<Weapon>("Rock", 6, "Wood");
		// Its _life counts from the throw: the rock is still there 240 steps after, gone by 260.
		rock._thrownByBoss = true;
		rock.gameObject.AddComponent<Projectile>()._life = 5;

		GameObject boss = Make("Boss", null, 10, 0, Constants.Layers.Enemy);
		boss.AddComponent<BossHealth>();
		Make("BossBody", boss, 0, 0, Constants.Layers.Enemy).AddComponent<Collider2D>();
		GameObject spikes = Make("Spikes", null, -5, -1, Constants.Layers.Enemy);
		spikes.AddComponent<Collider2D>();
		spikes.AddComponent<PlayerCollision>();

		foreach (string name in new[] { "PlayButton", "CreditsButton", "BackButton", "UncleButton", "BroSisButton", "ToSelect" })
		{
			Make(name, null, 0, 0, 0).AddComponent<MenuClick>();
		}
		Make("QuitButton", null, 0, 0, 0).AddComponent<QuitScript>();

		// A template kept in Resources as "Bullet"; the gun's shots appear as "Bullet(Clone)"
		// while this one stays at the origin.
		GameObject bullet = Make("Bullet", null, 0, 0, Constants.Layers.Weapon);
		bullet.AddComponent<Rigidbody2D>();
		bullet.AddComponent<Projectile>()._life = 3;
		Resources.Add("Bullet", bullet);
		Engine.Step();
	}

	static GameObject Make(string name, GameObject parent, float x, float y, int layer)
	{
		GameObject g = new GameObject(name) { layer = layer };
		g.transform.parent = parent?.transform;
		// Set after parenting, so x and y are offsets from the parent.
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static T AddWeapon<T>(string name, float x, string material) where T : Weapon, new()
	{
		GameObject g = Make(name, null, x, 0, Constants.Layers.Weapon);
		g.AddComponent<Rigidbody2D>();
		g.AddComponent<Collider2D>();
		T weapon = g.AddComponent<T>();
		// A null material, as on the HandGun, plays thud-generic.
		weapon.SoundMaterial = material;
		return weapon;
	}
}

// A test for each job of src/ and the rules it rests on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;
using static Scene;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty Host through the constructor's Clear, but PlayerPrefs is not
/// cleared, so each test that reads a key sets it first; the assembly attribute keeps tests from
/// running at once on this shared static state.
/// </summary>
public class Jobs {
	public Jobs() { Host.Clear(); }

	// An enemy at the origin, its detector looking along -z, and the player at (x, z).
	static Enemy Enemy(float x, float z, params Transform[] walkPoints) => Scene.Enemy(0, 0, Player(x, z), walkPoints);

	/// <summary>
	/// Reads the Animator's current state, which is the bool last set true.
	/// </summary>
	static bool Is(Enemy e, string state) => e.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

	[Fact]
	public void MissionTextIsTypedThenHides() {
		PlayerPrefs.SetInt("level_num", 1);
		var text = Make("Text", 0, 0).AddComponent<AnimatedText>();
		text.TextArea = text.gameObject.AddComponent<UnityEngine.UI.Text>();
		text.MissionStateMent = new[] { "ABCDEFGHIJ" };
		// 0.33 s is 33 steps and shows nine of the ten letters; the 34th step adds the tenth, and
		// the object is still shown at 4.34 s but hidden by 6.34 s.
		Host.Run(0.33f);
		Assert.Equal("ABCDEFGHI", text.TextArea.text);
		Host.Run(0.01f);
		Assert.Equal("ABCDEFGHIJ", text.TextArea.text);
		Host.Run(4);
		Assert.True(text.gameObject.activeSelf);
		Host.Run(2);
		Assert.False(text.gameObject.activeSelf);
	}

	[Fact]
	public void DetectorAlertsOnceOnThePlayerOnly() {
		// The player at (0, -10) stands in the detector's line of sight, with a solid crate at (0,
		// -5) between them.
		var enemy = Enemy(0, -10, WalkPoint(0, 50));
		var detector = enemy.gameObject.GetComponentInChildren<DetectAndAlert>().gameObject;
		var crate = Box(Make("Crate", 0, -5), 1, false).gameObject;
		Host.Run(1);
		// An Object converts to false once destroyed, so this checks that the detector still
		// exists.
		Assert.True(detector);
		Assert.False(Is(enemy, "Fire"));
		// An inactive crate drops out of Host.Colliders, so the ray can no longer stop on it.
		crate.SetActive(false);
		Host.Run(0.02f);
		Assert.False(detector);
		Assert.True(Is(enemy, "Fire"));
	}

	/// <summary>
	/// The zone's 4-wide trigger touches the player's 1-wide box when their centres are under 2.5
	/// apart, so (0, 10) is outside and the origin is inside; the crate at the origin, also inside
	/// the zone, checks that a box other than the player's shows nothing.
	/// </summary>
	static void ShownWhilePlayerInside(GameObject zone, GameObject shown) {
		Box(zone, 4, true);
		Box(Make("Crate", 0, 0), 1, false);
		var player = Player(0, 10).transform;
		Host.Step(0.01f);
		Assert.False(shown.activeSelf);
		player.position = new Vector3(0, 0, 0);
		Host.Step(0.01f);
		Assert.True(shown.activeSelf);
		player.position = new Vector3(0, 0, 10);
		Host.Step(0.01f);
		Assert.False(shown.activeSelf);
	}

	[Fact]
	public void CharactersShowWhilePlayerInside() {
		var zone = Make("Zone", 0, 0);
		zone.AddComponent<Enable_characters>();
		var characters = Make("characters", 0, 0, zone.transform);
		characters.SetActive(false);
		ShownWhilePlayerInside(zone, characters);
	}

	[Fact]
	public void MessageShowsWhilePlayerInside() {
		var zone = Make("Zone", 0, 0);
		ShownWhilePlayerInside(zone, zone.AddComponent<display_text>().msg = Make("Message", 0, 0));
	}

	[Fact]
	public void PatrolPausesAtEachPointThenGoesOnAndBackToTheFirst() {
		Transform a = WalkPoint(5, 0), b = WalkPoint(-5, 0);
		var enemy = Enemy(0, -30, a, b);
		var agent = enemy.GetComponent<NavMeshAgent>();
		// Checks fall at 1.5 s (pausing, agent off), 4.5 s (agent on, heading for the second
		// point) and 10 s (heading back to the first).
		Host.Run(1.5f);
		Assert.True(Is(enemy, "Idle") && !agent.enabled);
		Host.Run(3);
		Assert.True(agent.enabled && !Is(enemy, "Idle"));
		Assert.Equal(b.position, agent.destination);
		Host.Run(5.5f);
		Assert.Equal(a.position, agent.destination);
	}

	[Fact]
	public void AlertedEnemyFiresWithinTwentyAndChasesAtFourBeyond() {
		var enemy = Enemy(30, 0, WalkPoint(0.5f, 0));
		var agent = enemy.GetComponent<NavMeshAgent>();
		Host.Step(0.01f);
		enemy.AlertEnemy();
		Host.Run(4);
		Assert.True(Is(enemy, "Fire") && agent.speed == 0);
		// Moving the player 40 away is expected to switch the enemy to Run at speed 4 on the next
		// step; at 4 a second, six seconds cover 24 units, enough to bring 40 under 20 so that it
		// fires again.
		enemy.chr.transform.position = new Vector3(40, 0, 0);
		Host.Step(0.01f);
		Assert.True(Is(enemy, "Run") && agent.speed == 4);
		Host.Run(6);
		Assert.True(Is(enemy, "Fire") && agent.speed == 0);
	}

	[Fact]
	public void ShotsAimAtHitOrOffItAndThePlusOneAimWounds() {
		var enemy = Enemy(10, -10, WalkPoint(0, 50));
		Host.Step(0.01f);
		var hit = GameObject.FindGameObjectWithTag("Hit").transform.position;
		// The aims are the Hit object itself, a point offset by (1, 0, 1) and a point offset by
		// (-2, 0, -2); only the middle aim is expected to wound, by 10 health a shot.
		var aims = new[] { hit, hit + new Vector3(1, 0, 1), hit - new Vector3(2, 0, 2) };
		var seen = new int[3];
		// Seeding makes the random choices of the 20 shots repeatable, so the check that each aim
		// is seen at least once gives the same result on every run.
		UnityEngine.Random.InitState(1);
		for (int i = 0; i < 20; i++) {
			var from = enemy.OwnFirePoint.position;
			enemy.FireBullet();
			// The template Bullet sits under an inactive holder, so the tag search finds only the
			// fired copy, and destroying that copy each round keeps the search pointed at the
			// newest one.
			var bullet = GameObject.FindGameObjectWithTag("Bullet").transform;
			// Extends the fire point along the bullet's forward by the distance to each aim, and
			// takes the aim that this lands within 0.01 of.
			int aim = Array.FindIndex(aims, a => Vector3.Distance(from + bullet.TransformDirection(Vector3.forward) * Vector3.Distance(from, a), a) < 0.01f);
			seen[aim]++;
			Assert.Equal(100 - 10 * seen[1], enemy.chr.health);
			Assert.Equal(aim == 1, enemy.blood.enabled);
			Host.Run(3);
			Assert.False(enemy.blood.enabled || bullet.gameObject);
		}
		Assert.DoesNotContain(0, seen);
		// Every shot plays Shoot at volume 0.5, and no other clip is played.
		Assert.Equal(Enumerable.Repeat(("Shoot", 0.5f), 20), enemy.GetComponent<AudioSource>().played.Select(p => (p.clip.name, p.volume)));
	}

	[Fact]
	public void EnemyHitStopsPauseAndChaseAndPlaysDeath() {
		var enemy = Enemy(30, 0, WalkPoint(0.5f, 0));
		var agent = enemy.GetComponent<NavMeshAgent>();
		Host.Step(0.01f);
		enemy.AlertEnemy();
		enemy.FireBullet();
		enemy.EnemyHit();
		Host.Run(4);
		// The destination's x stays at the walk point's 0.5, so the hit kept the alert from
		// sending the agent toward the player at x 30.
		Assert.Equal(0.5f, agent.destination.x);
		Assert.False(agent.enabled || enemy.GetComponent<Animator>().enabled || enemy.gameObject.GetComponentInChildren<SpriteRenderer>().enabled);
		var last = enemy.GetComponent<AudioSource>().played.Last();
		Assert.Equal(("EnemyDie", 1f), (last.clip.name, last.volume));
	}

	[Fact]
	public void PlayerDiedIdlesAFiringEnemyAndLeavesAPausingOne() {
		var log = new StringWriter();
		// Console output is captured so that the text the scripts print can be checked.
		Console.SetOut(log);
		var enemy = Enemy(10, 0, WalkPoint(0.5f, 0));
		Host.Step(0.01f);
		// Called while the enemy pauses on patrol, it must print nothing; called after the alert,
		// it prints the dying line, and the enemy then idles even with the player 40 away.
		enemy.PlayerDied();
		Assert.DoesNotContain("Player is dying", log.ToString());
		enemy.AlertEnemy();
		Host.Step(0.01f);
		enemy.PlayerDied();
		Assert.Contains("Player is dying", log.ToString());
		enemy.chr.transform.position = new Vector3(40, 0, 0);
		Host.Run(1);
		Assert.True(Is(enemy, "Idle"));
	}

	[Fact]
	public void BulletFliesTurnsItsColliderOffInTriggerAndGoes() {
		var bullet = Make("Bullet", 0, 0);
		var box = Box(bullet, 0.2f, true);
		bullet.AddComponent<MoveBullet>();
		Box(Make("Wall", 0, 5), 1, true);
		Box(Make("Trigger", 0, 10), 1, true);
		// At 0.15 s the bullet has reached the wall at z 5 but its box is still on; by 1 s the box
		// is off and the bullet is near z 50; it is still there at 2.45 s and destroyed by 2.55 s.
		Host.Run(0.15f);
		Assert.True(box.enabled);
		Host.Run(0.85f);
		Assert.False(box.enabled);
		Assert.InRange(bullet.transform.position.z, 49.9f, 50.1f);
		Host.Run(1.45f);
		Assert.True(bullet);
		Host.Run(0.1f);
		Assert.False(bullet);
	}

	[Fact]
	public void CloseHidesMissionPanel() {
		var pause = Make("Pause", 0, 0).AddComponent<Pause_menu>();
		pause.mission_panel = Make("Panel", 0, 0);
		Host.Step(0.01f);
		pause.close();
		Assert.False(pause.mission_panel.activeSelf);
	}

	[Theory]
	[InlineData(15, true)]
	[InlineData(10, false)]
	public void CarFasterThanTenKnocksPedestrianDown(float speed, bool accident) {
		// Both boxes are 2 wide, so they overlap when their centres are under 2 apart on each
		// axis; each 0.125 s step moves the car speed × 0.125 along z, which CarController reads
		// back as speed from the second step on, and at either speed the car passes through z 0.
		var car = Box(Make("Car", 0, -10, null, "accident"), 2, false).gameObject;
		var pedestrian = Box(Make("Pedestrian", 0, 0), 2, true).gameObject;
		pedestrian.transform.eulerAngles = new Vector3(0, 30, 0);
		var script = pedestrian.AddComponent<car_human_accident>();
		script.car = car.AddComponent<CarController>();
		var ragdoll = script.Ragdoll = Make("Ragdoll", 5, 5);
		for (int i = 0; i < 12; i++) {
			Host.Step(0.125f);
			car.transform.position += new Vector3(0, 0, speed * 0.125f);
		}
		// With an accident the pedestrian hides, the Ragdoll shows, a second object named Ragdoll
		// exists, and the Ragdoll sits at the pedestrian's x 0 with its yaw 30; without one it
		// stays at (5, 5) with yaw 0.
		Assert.Equal((!accident, accident, accident ? 2 : 1), (pedestrian.activeSelf, ragdoll.activeSelf, Host.objects.Count(g => g.name == "Ragdoll")));
		Assert.Equal(accident ? (0, 30) : (5, 0), (ragdoll.transform.position.x, ragdoll.transform.eulerAngles.y));
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(2, false)]
	public void CarShowsWhileLevelCompleteIsAtMostOne(int levelComplete, bool shown) {
		PlayerPrefs.SetInt("level_complete", levelComplete);
		var car = Make("Car", 0, 0);
		// The car starts in the opposite state, so the assertion sees the script change it.
		car.SetActive(!shown);
		Make("Settings", 0, 0).AddComponent<lambo_camera_settings>().car = car;
		Host.Step(0.01f);
		Assert.Equal(shown, car.activeSelf);
	}

	[Fact]
	public void MinimapCameraTakesSelectedCarsPlaceAndYaw() {
		// Selection 1 picks the second target, Car1 at (5, 7) with yaw 30; the camera is expected
		// to keep its height 40 and pitch 90.
		PlayerPrefs.SetInt("car_selection", 1);
		var car = Make("Car1", 5, 7).transform;
		car.eulerAngles = new Vector3(0, 30, 0);
		var camera = Make("Camera", 0, 0).transform;
		camera.position = new Vector3(0, 40, 0);
		camera.eulerAngles = new Vector3(90, 0, 0);
		camera.gameObject.AddComponent<miniCameraScript>().MiniMapTarget = new[] { Make("Car0", 1, 1).transform, car };
		Host.Step(0.01f);
		Assert.Equal((new Vector3(5, 40, 7), new Vector3(90, 30, 0)), (camera.position, camera.eulerAngles));
	}
}

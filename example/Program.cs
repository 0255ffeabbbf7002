// The start: plays the host's part for one level built in code, printing what the scripts log and a line of state.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using static Scene;

/// <summary>
/// Main builds the level with Scene's helpers, then drives it with Host.Run and Walk, printing
/// state after each move; each Walk lasts its distance over its speed in seconds, run as steps of
/// 0.01 s.
/// </summary>
static class Program {
	static void Main() {
		// Set by the game's other scenes.
		PlayerPrefs.SetInt("level_num", 1);
		PlayerPrefs.SetInt("level_complete", 1);
		PlayerPrefs.SetInt("car_selection", 0);

		// The player starts at (-30, 0), outside both zones: a zone's 4-wide box and the player's
		// 1-wide box overlap only when their centres are under 2.5 apart on each axis.
		var chr = Player(-30, 0);
		var player = chr.transform;
		var mission = Make("MissionText", 0, 0).AddComponent<AnimatedText>();
		mission.TextArea = mission.gameObject.AddComponent<Text>();
		mission.MissionStateMent = new[] { "Stop the patrol, then reach the car." };
		var pause = Make("PauseMenu", 0, 0).AddComponent<Pause_menu>();
		pause.mission_panel = Make("MissionPanel", 0, 0);
		var msg = Make("ZoneMessage", 0, 0);
		Box(Make("MessageZone", -20, 0), 4, true).gameObject.AddComponent<display_text>().msg = msg;
		var group = Box(Make("CharacterZone", -10, 0), 4, true).gameObject;
		group.AddComponent<Enable_characters>();
		var characters = Make("characters", -10, 0, group.transform);
		// Held inactive under the character zone, so that entering the zone can be seen switching
		// it on.
		characters.SetActive(false);
		// The enemy's detector looks along -z from (0, 30), across the player's later walk to (9,
		// 15).
		var enemy = Enemy(0, 30, chr, WalkPoint(10, 30), WalkPoint(-10, 30));
		var anim = enemy.GetComponent<Animator>();
		var agent = enemy.GetComponent<NavMeshAgent>();
		var played = enemy.GetComponent<AudioSource>().played;
		var car = Box(Make("Car", 20, -20, null, "accident"), 2, false).gameObject;
		var pedestrian = Box(Make("Pedestrian", 50, 10), 1, true).gameObject;
		var accident = pedestrian.AddComponent<car_human_accident>();
		accident.car = car.AddComponent<CarController>();
		var ragdoll = accident.Ragdoll = Make("Ragdoll", 0, 0);
		Make("CarSettings", 0, 0).AddComponent<lambo_camera_settings>().car = car;
		var minimap = Make("MiniMap", 0, 0).transform;
		minimap.position = new Vector3(0, 40, 0);
		minimap.eulerAngles = new Vector3(90, 0, 0);
		minimap.gameObject.AddComponent<miniCameraScript>().MiniMapTarget = new[] { car.transform };

		// 1.5 s is 150 steps of 0.01 s.
		Host.Run(1.5f);
		Say($"text \"{mission.TextArea.text}\", car {car.activeSelf}");
		// From (-30, 0) to (-20, 0) at 5 units a second is 10 / 5 = 2 s, or 200 steps.
		Walk(player, -20, 0, 5);
		Say($"in message zone: {msg.activeSelf}");
		Walk(player, -10, 0, 5);
		Say($"in character zone: message {msg.activeSelf}, characters {characters.activeSelf}");
		Walk(player, 0, 0, 5);
		Say($"out: characters {characters.activeSelf}, text {mission.gameObject.activeSelf}; {EnemyState()}");
		Walk(player, 9, 15, 5);
		Host.Run(9);
		Say($"player at {player.position}; {EnemyState()}");
		// The Fire animation's event, each half second until a shot wounds.
		do {
			enemy.FireBullet();
			Say($"health {chr.health}, blood {enemy.blood.enabled}");
			Host.Run(0.5f);
		} while (chr.health == 100);
		Say($"blood {enemy.blood.enabled}, {played.Count} x {played[0].clip.name} at {played[0].volume}");
		Walk(player, 9, -20, 5);
		Say($"ran; {EnemyState()}");
		Host.Run(3);
		Say(EnemyState());
		enemy.PlayerDied();
		Say($"died; {EnemyState()}");
		enemy.EnemyHit();
		Host.Run(1);
		Say($"enemy hit: animator {anim.enabled}, agent {agent.enabled}, sprite {enemy.gameObject.GetComponentInChildren<SpriteRenderer>().enabled}, {played[^1].clip.name} at {played[^1].volume}");
		pause.close();
		Say($"closed: panel {pause.mission_panel.activeSelf}");
		// From (20, -20) to (80, 40) is about 84.9 units, about 5.7 s at 15, and the line passes
		// the pedestrian at (50, 10); each step moves the car 0.15, which CarController reads as
		// 0.15 / 0.01 = 15.
		Walk(car.transform, 80, 40, 15);
		Say($"car by at 15: pedestrian {pedestrian.activeSelf}, ragdoll {ragdoll.activeSelf} at {ragdoll.transform.position}");
		// Walk's last move comes after its last step, so one more step lets the scripts see where
		// the car stopped.
		Host.Step(0.01f);
		Say($"car at {car.transform.position} {car.transform.eulerAngles}, minimap at {minimap.position} {minimap.eulerAngles}");

		// Gives the first of Idle, Run and Fire that the Animator reports as current, or nothing
		// when none is set.
		string EnemyState() => $"enemy at {enemy.transform.position}, speed {agent.speed}, {new[] { "Idle", "Run", "Fire" }.FirstOrDefault(s => anim.GetCurrentAnimatorStateInfo(0).IsName(s))}";
	}

	static void Say(string state) { Console.WriteLine("-- " + state); }
}

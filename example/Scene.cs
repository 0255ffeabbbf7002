// Builds the pieces of a level in code, as the editor lays them out; the example and the tests share it.
using UnityEngine;
using UnityEngine.UI;
using Invector.CharacterController;

public static class Scene {
	public static GameObject Make(string name, float x, float z, Transform parent = null, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, 0, z);
		g.transform.parent = parent;
		return g;
	}

	public static BoxCollider Box(GameObject g, float size, bool trigger) {
		var b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(size, size, size);
		b.isTrigger = trigger;
		return b;
	}

	// With 100 health and the Hit-tagged object that enemies aim at.
	public static vCharacter Player(float x, float z) {
		var player = Make("Player", x, z, null, "Player");
		Box(player, 1, false);
		Make("Hit", x, z, player.transform, "Hit");
		var chr = player.AddComponent<vCharacter>();
		chr.health = 100;
		return chr;
	}

	public static Transform WalkPoint(float x, float z) {
		var w = Make("WalkPoint", x, z, null, "WalkPoint");
		Box(w, 1, true);
		return w.transform;
	}

	// An enemy with its parts, Bullet template (held inactive), detector looking along -z and hidden blood.
	public static Enemy Enemy(float x, float z, vCharacter chr, params Transform[] walkPoints) {
		var holder = Make("Prefabs", x, z);
		holder.SetActive(false);
		var bullet = Make("Bullet", x, z, holder.transform, "Bullet");
		Box(bullet, 0.2f, true);
		bullet.AddComponent<MoveBullet>();

		var g = Make("Enemy", x, z);
		Box(g, 1, false);
		g.AddComponent<Animator>();
		g.AddComponent<NavMeshAgent>();
		g.AddComponent<AudioSource>();
		Make("Sprite", x, z, g.transform).AddComponent<SpriteRenderer>();
		var detector = Make("Detector", x, z, g.transform);
		detector.transform.eulerAngles = new Vector3(0, 180, 0);
		detector.AddComponent<DetectAndAlert>();
		var enemy = g.AddComponent<Enemy>();
		enemy.OwnFirePoint = Make("FirePoint", x, z - 1, g.transform).transform;
		enemy.Bullet = bullet;
		enemy.WalkingPoint = walkPoints;
		enemy.chr = chr;
		enemy.blood = Make("Blood", x, z).AddComponent<Image>();
		enemy.blood.enabled = false;
		enemy.Shoot = new AudioClip { name = "Shoot" };
		enemy.EnemyDie = new AudioClip { name = "EnemyDie" };
		return enemy;
	}

	// Turns t toward (x, z) and moves it forward there at speed units a second, as a player would.
	public static void Walk(Transform t, float x, float z, float speed) {
		var to = new Vector3(x, t.position.y, z);
		t.LookAt(to);
		Host.Run(Vector3.Distance(t.position, to) / speed, () => t.Translate(Vector3.forward * (speed * Time.deltaTime)));
	}
}

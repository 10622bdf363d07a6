// The town scene as the engine's loader would give it: the objects the scripts look up, with the names
// and tags the code uses and their serialized fields set by name. Clips, materials and skyboxes are
// blank placeholders. The player is dropped in from 12 units up.
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Town {
	/// <summary>
	/// Instance fields of any access, so Add can fill private serialized fields and Show can list
	/// them.
	/// </summary>
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// Clears the engine first, so each call builds the town from an empty scene, with time at zero
	/// and nothing held; the tests call it once per test.
	/// </summary>
	public static void Load() {
		Engine.Clear();
		// Templates stay out of the scene, so no messages reach them and no search finds them;
		// scripts clone them with Instantiate, and this tile pair goes to MAPManager below.
		var tiles = new[] { Engine.Template("tileA"), Engine.Template("tileB") };
		var bullet = Engine.Template("bullet");
		Add<Bullet>(bullet, "speed", 50);
		bullet.AddComponent<Rigidbody>();
		// A trigger of radius 0.1: the engine reports contacts only where at least one of the two
		// colliders is a trigger, so this lets the bullet touch solid hitboxes.
		Collide(bullet, 0.1f, true);
		var projectile = Engine.Template("projectile");
		projectile.AddComponent<Projectile>();
		Collide(projectile, 0.3f, true);
		var candy = Engine.Template("candy");
		Add<Candy>(candy, "sound", Clip("candy"));
		Collide(candy, 0.5f, true);
		var popup = Engine.Template("scorePopup");
		popup.AddComponent<Text>();
		var oneShot = Engine.Template("Oneshotaudio");
		oneShot.AddComponent<AudioSource>();
		// Registered under this key so that Resources.Load("Oneshotaudio") returns the template.
		Engine.resources["Oneshotaudio"] = oneShot;

		var hud = Make("HUD", 0, 0, 0);
		var crosshair = Label("crosshair", "+", hud);
		var scoreLabel = Label("scoreLabel", "", hud);
		scoreLabel.gameObject.AddComponent<Animator>();
		var multiplierLabel = Label("multiplierLabel", "", hud);
		multiplierLabel.gameObject.AddComponent<Animator>();
		var transLabel = Label("transLabel", "", hud);
		Label("pauseLabel", "PAUSE", hud);
		var popupPoint = Make("scorePopupPoint", 0, 0, 0, hud);

		// Starts 12 up; the character controller, of height 2, stops its centre at y 1, so the
		// first landing is a drop of 11 units.
		var player = Make("Player", 0, 12, 0, null, "Player");
		player.AddComponent<CharacterController>();
		player.AddComponent<AudioSource>();
		// Keys are stored as KeyCode values, and Input matches their names against the typed
		// words, so a line holding Mouse0 fires.
		Add<playerInputs>(player, "fire", KeyCode.Mouse0, "aiming", KeyCode.Mouse1, "moveForward", KeyCode.W, "moveBack", KeyCode.S, "sprint", KeyCode.LeftShift);
		var cam = Make("Main Camera", 0, 0.8f, 0, player);
		Add<playerMovements>(player, "cameraObject", cam, "jumpClip", Clips("jump", 1));
		var candySpawn = Make("candySpawn", 0, 1, 3);
		// Eleven combo clips, named combo0 to combo10.
		Add<Player>(player, "spawnScore", popupPoint.transform, "addScorePrefab", popup, "comboClip", Clips("combo", 11),
			"scoreClip", Clips("score", 1), "endComboClip", Clips("endCombo", 1), "endTransClip", Clip("endTrans"),
			"candySpawn", candySpawn.transform, "candyprefabs", candy);
		cam.AddComponent<Camera>();
		cam.AddComponent<Animator>();
		cam.AddComponent<SmoothMouseLook>();
		cam.AddComponent<CameraShake>();
		var gun = Make("Gun", 0, 0, 0);
		Add<Gun>(gun, "spawn", Make("gunSpawn", 0, 0, 1, gun).transform, "bullet", bullet, "cameraObject", cam,
			"holdHeight", -0.3f, "holdSide", 0.3f, "shotClip", Clips("shot", 2));
		gun.AddComponent<Animator>();
		gun.AddComponent<AudioSource>();

		var manager = Make("Manager", 0, 0, 0);
		Add<TRANSManager>(manager, "transSkybox", new Material("frenzySky"), "normalSkybox", new Material("normalSky"));
		Add<SOUNDManager>(manager, "normalMusic", Clip("normalMusic"), "transMusic", Clip("frenzyMusic"));
		Add<PAUSEManager>(manager, "pause", Clip("pause"), "back", Clip("back"));
		manager.AddComponent<AudioSource>();
		// Needs the Player component added above; that reference goes in as p.
		Add<HUDManager>(hud, "scoreLabel", scoreLabel, "multiplierLabel", multiplierLabel, "transLabel", transLabel, "p", player.GetComponent<Player>());
		Add<MAPManager>(Make("Map", 0, 0, 0), "Prefabs", tiles);

		((GameObject)Object.Instantiate(candy, candySpawn.transform.position, candySpawn.transform.rotation)).name = "candy";
		Scored("target", "Scoring", 0, 1.5f, 15, 1, false);
		Scored("trafficLight", "Feurouge", 15, 1.5f, 2, 1, false);
		Add<Bin>(Scored("bin", "Untagged", 0, 1, -5, 0.5f, true), "points", 50, "impactSound", Clips("binImpact", 2)).gameObject.AddComponent<AudioSource>();
		Add<Crosswalk>(Scored("crosswalk", "Untagged", -5, 0, 0, 2.2f, true), "gainScore", 20);
		// A trigger of radius 2 with the bells clip on its own speaker; the four door animators
		// are its children Porte1 to Porte4, given to Church as an1 to an4.
		var church = Make("ChurchTrigger", -12, 1, 2);
		Collide(church, 2, true);
		church.AddComponent<AudioSource>().clip = Clip("churchBells");
		var doors = Enumerable.Range(1, 4).Select(i => Make("Porte" + i, 0, 0, 0, church).AddComponent<Animator>()).ToArray();
		Add<Church>(church, "an1", doors[0], "an2", doors[1], "an3", doors[2], "an4", doors[3]);
		// Tagged church with a solid collider of radius 2, so a bullet, being a trigger, touches
		// it.
		var front = Make("churchFront", -20, 1.5f, 2, null, "church");
		Collide(front, 2, false);
		Look(front);
		Make("frenzyBanner", 0, 6, 20, null, "transGO");
		var bird = Make("bird", 6, 4, 2);
		Add<Bird>(bird, "projectilePrefab", projectile, "spawn", Make("birdSpawn", 0, -3, 0, bird), "deathClip", Clip("birdDeath"));
		// The car starts on its first stop, (30, 0, -30), at 5 units a second; the pedestrian
		// follows the same pattern.
		Add<Car>(Walker("car", 30, -30, 5), "targets", Stops("car", 30, -30, 50, -30));
		Add<Pedestrian>(Walker("pedestrian", -30, -30, 1.5f), "targets", Stops("pedestrian", -30, -30, -30, -40));
		Walker("cops", 0, -40, 3).AddComponent<Cops>();
	}

	// "N [held ...]" runs N frames with those keys, buttons and axes held, then prints the HUD;
	// "show NAME" prints that object's components and fields.
	public static void Play(string line) {
		var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		if (words.Length > 1 && words[0] == "show") {
			// Everything after "show " is the name, so a name with a space, such as Main Camera,
			// works.
			Show(line.Substring(5).Trim());
			return;
		}
		if (words.Length == 0 || !int.TryParse(words[0], out int frames)) {
			System.Console.WriteLine("type: N [Key | Button | Axis_Name=value ...], or show NAME");
			return;
		}
		// Input lasts for this line only; the previous line's held words and axes are dropped.
		Engine.held.Clear();
		Engine.axes.Clear();
		foreach (var word in words.Skip(1)) {
			var pair = word.Split('=');
			// A word with one '=' is an axis, with underscores standing for spaces, so Mouse_X=2
			// sets "Mouse X" to 2 in the invariant culture. A value that is not a number throws
			// FormatException. Any other word, such as Jump or Mouse0, is held.
			if (pair.Length == 2) Engine.axes[pair[0].Replace('_', ' ')] = float.Parse(pair[1], CultureInfo.InvariantCulture);
			else Engine.held.Add(word);
		}
		// A count of zero or less runs no frames but still prints the state.
		for (; frames > 0; frames--) Engine.Frame();
		var hud = Engine.Live().SelectMany(g => g.components.OfType<Text>()).Where(t => t.enabled).Select(t => t.text);
		System.Console.WriteLine(Time.time.ToString("F2", CultureInfo.InvariantCulture) + "s player " + GameObject.Find("Player").transform.position + " | " + string.Join(" | ", hud));
	}

	static void Show(string name) {
		// Searches the whole scene, inactive objects included, unlike GameObject.Find; templates
		// are not in it.
		var g = Engine.scene.FirstOrDefault(o => o.name == name);
		if (g == null) {
			System.Console.WriteLine("no object " + name);
			return;
		}
		System.Console.WriteLine(g.name + " " + g.transform.position + (g.activeSelf ? " active" : " inactive"));
		foreach (var c in g.components) {
			System.Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", c.GetType().GetFields(Fields).Select(f => f.Name + "=" + Shown(f.GetValue(c)))));
		}
	}

	/// <summary>
	/// Any collection but a string prints as [a b c], and null prints as an empty string.
	/// </summary>
	static string Shown(object value) => value is System.Collections.IEnumerable list && !(value is string)
		? "[" + string.Join(" ", list.Cast<object>()) + "]" : value + "";

	/// <summary>
	/// An unknown field name gives null from GetField and so throws; an odd count of arguments runs
	/// past the end; SetValue refuses a value of the wrong type.
	/// </summary>
	static T Add<T>(GameObject g, params object[] fields) where T : Component, new() {
		var c = g.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2) typeof(T).GetField((string)fields[i], Fields).SetValue(c, fields[i + 1]);
		return c;
	}

	/// <summary>
	/// localPosition is set after the parent because setting parent keeps the world position; set
	/// last, x, y and z are relative to the parent.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, GameObject parent = null, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static Collider Collide(GameObject g, float radius, bool trigger) {
		var c = g.AddComponent<Collider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	static Text Label(string name, string text, GameObject hud) {
		var t = Make(name, 0, 0, 0, hud).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static void Look(GameObject g) {
		g.AddComponent<MeshRenderer>().material = new Material(g.name);
		Add<State>(g, "transMaterial", new[] { new Material("frenzyRed"), new Material("frenzyBlue") });
	}

	// A target: its look, a hitbox (its own collider, or a child where the object is a trigger) and particles.
	static GameObject Scored(string name, string tag, float x, float y, float z, float radius, bool trigger) {
		var g = Make(name, x, y, z, null, tag);
		var own = Collide(g, radius, trigger);
		Look(g);
		// For a trigger object, the hitbox is a separate solid child of radius 0.5; otherwise it
		// is the object's own collider. A timer of 3 is three seconds, 150 frames.
		Add<Scoring>(g, "renderers", new[] { g.GetComponent<MeshRenderer>() }, "hitbox", trigger ? Collide(Make("hitbox", 0, 0, 0, g), 0.5f, false) : own,
			"particles", Make("particles", 0, 0, 0, g), "timer", 3f);
		return g;
	}

	static GameObject Walker(string name, float x, float z, float speed) {
		var g = Make(name, x, 0, z);
		g.AddComponent<NavMeshAgent>().speed = speed;
		return g;
	}

	static Transform[] Stops(string name, float x1, float z1, float x2, float z2) =>
		new[] { Make(name + "Stop1", x1, 0, z1).transform, Make(name + "Stop2", x2, 0, z2).transform };

	static AudioClip Clip(string name) => new AudioClip { name = name, length = 1 };

	/// <summary>
	/// Names get an index only when count is above 1: Clips("shot", 2) gives shot0 and shot1, and a
	/// count of 0 gives an empty array.
	/// </summary>
	static AudioClip[] Clips(string name, int count) => Enumerable.Range(0, count).Select(i => Clip(count > 1 ? name + i : name)).ToArray();
}

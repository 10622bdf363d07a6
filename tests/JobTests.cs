// One short test a job of shared/JOBS.md, in the town that example/ loads, played as a player does
// through the stand-in's frame loop; each followed by the rules that job rests on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
	/// <summary>
	/// Collects every Console line of the test, engine sounds and logs included. Tests run one at a
	/// time because Console and the engine are static.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	// A fresh town each test; the player has landed.
	public JobTests() {
		// Output is captured before Load, so what the start and the first 60 frames print counts
		// too.
		Console.SetOut(log);
		Town.Load();
		// 60 frames, 1.2 s, let the player fall from y 12 onto the floor.
		Play("60");
	}

	string Heard => log.ToString();
	int Count(string text) => Heard.Split(text).Length - 1;
	static void Play(string line) => Town.Play(line);
	/// <summary>
	/// Searches the whole scene, inactive objects included, unlike GameObject.Find, and throws if
	/// the name is absent.
	/// </summary>
	static GameObject Find(string name) => Engine.scene.First(g => g.name == name);
	static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
	static Vector3 At(string name) => Find(name).transform.position;
	static Player player => Get<Player>("Player");
	static bool Frenzy => Get<TRANSManager>("Manager").globalTrans;
	static string[] Doors => Enumerable.Range(1, 4).Select(i => Get<Animator>("Porte" + i).state).ToArray();

	// Walks into the candy a step at a time and stops there; the shown gun takes its place next frame.
	static void StartFrenzy() {
		// At most 100 frames, 2 s, of walking forward.
		for (int i = 0; i < 100 && !Frenzy; i++) Play("1 Vertical=1");
		Play("1");
	}

	// Mouse X turns 10 degrees a frame at 2; then the look settles.
	static void Turn(int degrees) {
		// Whole tens only: Turn(90) is 9 frames at Mouse X = 2, Turn(-180) is 18 frames at -2, and
		// a remainder below 10 is dropped.
		Play(Math.Abs(degrees / 10) + " Mouse_X=" + Math.Sign(degrees) * 2);
		Play("20");
	}

	static void RaiseMultiplier() {
		// Up to 100 calls of 10 points each, stopping at the first call that lifts the multiplier
		// off 1.
		for (int i = 0; i < 100 && player.scoreMultiplier == 1; i++) player.AddScore(10);
	}

	[Fact]
	public void Start_LaysTilesAndHidesTheFrenzy() {
		var tiles = Engine.scene.Where(g => g.name.StartsWith("tile")).Select(g => g.transform.position.ToString()).OrderBy(p => p, StringComparer.Ordinal);
		// Tile positions are compared as strings sorted ordinally, so the order of creation does
		// not matter.
		Assert.Equal(new[] { "(0.00, 0.00, 0.00)", "(0.00, 0.00, 100.00)", "(100.00, 0.00, 0.00)", "(100.00, 0.00, 100.00)" }, tiles);
		Assert.False(Find("Gun").activeSelf);
		Assert.All(new[] { "crosshair", "scoreLabel", "pauseLabel" }, n => Assert.False(Get<Text>(n).enabled));
		Assert.False(Cursor.visible);
		Assert.Equal(6, Get<playerMovements>("Player").walkSpeed);
		Assert.Equal(65, Get<Camera>("Main Camera").fieldOfView);
	}

	[Fact]
	public void Look_TurnsCameraBodyAndGun() {
		StartFrenzy();
		Turn(90);
		Assert.Equal(90, Get<SmoothMouseLook>("Main Camera").yRotation);
		Assert.Equal(0, Find("Player").transform.forward.z, 2);
		Assert.Equal(0, Find("Gun").transform.forward.z, 2);
		Assert.Equal(At("Main Camera").z - 0.3f, At("Gun").z, 3);
	}

	[Fact]
	public void Look_HoldsPitchWithin90() {
		Play("30 Mouse_Y=5");
		Assert.Equal(-90, Get<SmoothMouseLook>("Main Camera").xRotation);
		Play("60 Mouse_Y=-5");
		Assert.Equal(90, Get<SmoothMouseLook>("Main Camera").xRotation);
	}

	[Fact]
	public void Move_WalksRunsJumpsAndFalls() {
		Play("50 Horizontal=1");
		// 50 frames are 1 s, so 6 units at walk speed 6; sprinting then adds 11 more, 17 in all.
		Assert.Equal(6, At("Player").x, 1);
		Play("50 Horizontal=1 LeftShift");
		Assert.Equal(17, At("Player").x, 1);
		Play("5 Jump");
		Assert.True(At("Player").y > 1.3f);
		Play("60");
		// Back at the controller's centre height of 1; the one matching message fits the 11-unit
		// drop from 12 to 1.
		Assert.Equal(1, At("Player").y, 3);
		Assert.Equal(1, Count("Ouch! Fell 11 units!"));
		Assert.DoesNotContain("sound: jump", Heard);
		Get<playerMovements>("Player").toggleRun = true;
		// With toggleRun set, one press of Run latches running: the next 50 frames cover 11 units
		// (28 - 17) with no key held.
		Play("1 Run");
		Play("50 Horizontal=1");
		Assert.Equal(28, At("Player").x, 1);
	}

	[Fact]
	public void Move_JumpSoundsInTheFrenzy() {
		StartFrenzy();
		Play("1 Jump");
		Assert.Contains("sound: jump", Heard);
	}

	[Fact]
	public void Candy_StartsTheFrenzy() {
		StartFrenzy();
		Assert.Contains("sound: candy", Heard);
		Play("1");
		Assert.DoesNotContain(Engine.scene, g => g.name == "candy");
		Assert.True(Find("Gun").activeSelf && Find("frenzyBanner").activeSelf);
		Assert.All(new[] { "crosshair", "scoreLabel", "transLabel" }, n => Assert.True(Get<Text>(n).enabled));
		Assert.Equal("frenzySky", RenderSettings.skybox.name);
		Assert.Equal("camTrans", Get<Animator>("Main Camera").state);
		Assert.Equal(8, Get<playerMovements>("Player").walkSpeed);
	}

	[Fact]
	public void Shoot_FiresAlongTheAimOnlyInTheFrenzy() {
		Play("1 Mouse0");
		Assert.DoesNotContain(Engine.scene, g => g.name == "bullet(Clone)");
		StartFrenzy();
		// The idle frames release Mouse0, since GetButtonDown needs a frame without the button
		// before the press.
		Play("10");
		Play("1 Mouse0");
		Assert.Equal(At("gunSpawn").ToString(), At("bullet(Clone)").ToString());
		Assert.Contains("sound: shot", Heard);
		Assert.Equal("gunShoot", Get<Animator>("Gun").state);
		Play("3");
		// Speed 50 at 0.02 s a frame is 1 unit a frame, so 3 frames move the bullet 3 units along
		// z.
		Assert.Equal(At("gunSpawn").z + 3, At("bullet(Clone)").z, 1);
	}

	[Fact]
	public void Shoot_WaitsFourTenthsOfASecond() {
		StartFrenzy();
		Play("1 Mouse0");
		Play("5");
		// This press comes 0.12 s after the first shot and is refused; the next one comes 0.44 s
		// after it, past the 0.4 s wait.
		Play("1 Mouse0");
		Assert.Equal(1, Engine.scene.Count(g => g.name == "bullet(Clone)"));
		Play("15");
		Play("1 Mouse0");
		Assert.Equal(2, Engine.scene.Count(g => g.name == "bullet(Clone)"));
	}

	[Fact]
	public void Bullet_ScoresTargetAndLightAndOpensTheChurch() {
		StartFrenzy();
		Play("1 Mouse0");
		Play("20");
		// The target sits 15 ahead on z; a hit hides it, scores 100 times the multiplier and
		// removes the bullet's collider.
		Assert.False(Find("target").activeSelf);
		Assert.Equal(100 * player.scoreMultiplier, player.currentScore);
		Assert.Null(Find("bullet(Clone)").GetComponent<Collider>());
		// Now facing +x toward the traffic light at x 15, which scores 75; Turn(-180) then faces
		// -x toward churchFront at x -20.
		Turn(90);
		int before = player.currentScore;
		Play("1 Mouse0");
		Play("20");
		Assert.Equal(before + 75 * player.scoreMultiplier, player.currentScore);
		Assert.True(Get<Scoring>("trafficLight").hitted);
		Turn(-180);
		Play("1 Mouse0");
		Play("25");
		Assert.Equal("Porte1_open", Doors[0]);
	}

	[Fact]
	public void Bullet_HitsTheLightAgainOnlyAfterItsTimer() {
		StartFrenzy();
		Turn(90);
		Play("1 Mouse0");
		Play("25");
		int once = player.currentScore;
		Play("1 Mouse0");
		Play("25");
		Assert.Equal(once, player.currentScore);
		// The light's timer is 3 s, 150 frames, and more than that have passed since the hit, so
		// it can be scored again.
		Play("120");
		Assert.False(Get<Scoring>("trafficLight").hitted);
		Play("1 Mouse0");
		Play("25");
		Assert.True(player.currentScore > once);
	}

	[Fact]
	public void AddScore_PopsUpAndFillsTheMeter() {
		StartFrenzy();
		Play("1 Mouse0");
		Play("20");
		var popup = Find("scorePopup(Clone)");
		Assert.Equal("+" + player.currentScore, popup.GetComponent<Text>().text);
		Assert.Same(Find("scorePopupPoint").transform, popup.transform.parent);
		Play("100");
		float meter = player.transCounter;
		player.AddScore(10);
		// The second call shows the meter stopping at 100.
		Assert.Equal(meter + 45, player.transCounter);
		player.AddScore(10);
		Assert.Equal(100, player.transCounter);
	}

	[Fact]
	public void AddScore_ComboPastX10PlaysItsClipAndKeepsScoring() {
		for (int i = 0; i < 500 && player.scoreMultiplier < 12; i++) {
			int before = player.currentScore, multiplier = player.scoreMultiplier;
			log.GetStringBuilder().Clear();
			player.AddScore(10);
			Assert.Equal(before + 10 * player.scoreMultiplier, player.currentScore);
			if (player.scoreMultiplier > multiplier) {
				// The clips run from combo0 to combo10, so the rises to x11 and x12 both play
				// combo10.
				Assert.Contains("sound: combo" + Math.Min(player.scoreMultiplier - 1, 10) + Environment.NewLine, Heard);
			}
		}
		Assert.Equal(12, player.scoreMultiplier);
	}

	[Fact]
	public void Meter_RunsDownAndEndsTheFrenzy() {
		StartFrenzy();
		Play("10 Vertical=-1");
		Play("1 Mouse0");
		Play("20");
		float meter = player.transCounter;
		Play("10");
		// The meter drains 5 in 10 frames, 25 a second.
		Assert.Equal(meter - 5, player.transCounter);
		Play("300");
		Assert.Contains("sound: endTrans", Heard);
		Assert.False(Frenzy || Find("Gun").activeSelf);
		Assert.Equal(0, player.currentScore);
		Assert.Equal(100, player.transCounter);
		Assert.Equal(At("candySpawn").ToString(), At("candy(Clone)").ToString());
	}

	[Fact]
	public void Meter_MultiplierBackTo1After200FramesWithoutScore() {
		RaiseMultiplier();
		Play("200");
		// 200 frames, 4 s, without a score leave the multiplier raised; the next frame resets it.
		Assert.NotEqual(1, player.scoreMultiplier);
		Play("1");
		Assert.Equal(1, player.scoreMultiplier);
	}

	[Fact]
	public void Bin_ScoresAndIsHitUntilItsTimer() {
		// 40 frames at 6 take the player 4.8 back, into the bin's trigger of radius 1 at z -5,
		// outside the frenzy.
		Play("40 Vertical=-1");
		Assert.Equal(50 * player.scoreMultiplier, player.currentScore);
		Assert.Contains("sound: binImpact", Heard);
		Assert.True(Get<Scoring>("bin").hitted);
		// By the end of these frames, the bin's 3 s timer, 150 frames, has run out.
		Play("150");
		Assert.False(Get<Scoring>("bin").hitted);
	}

	[Fact]
	public void Crosswalk_ScoresOnceAndOnlyInTheFrenzy() {
		// 4.2 units left put the player inside the crosswalk's trigger of radius 2.2 at x -5, but
		// outside the frenzy it scores nothing.
		Play("35 Horizontal=-1");
		Assert.Equal(0, player.currentScore);
		Play("35 Horizontal=1");
		StartFrenzy();
		Play("30 Horizontal=-1");
		int scored = player.currentScore;
		Assert.Equal(20 * player.scoreMultiplier, scored);
		Assert.True(Get<Scoring>("crosswalk").hitted);
		Play("30 Horizontal=1");
		Play("30 Horizontal=-1");
		Assert.Equal(scored, player.currentScore);
	}

	[Fact]
	public void Church_OpensOnceAndClosesAfter350Frames() {
		StartFrenzy();
		// Facing -x, so the shot flies at churchFront, which opens the church.
		Turn(-90);
		Play("1 Mouse0");
		Play("25");
		Assert.Equal(new[] { "Porte1_open", "Porte2_open", "Porte3_open", "Porte4_open" }, Doors);
		Assert.Equal(150 * player.scoreMultiplier, player.currentScore);
		Assert.Contains("sound: churchBells", Heard);
		Assert.NotEqual(new Vector3(0, 0.8f, 0), Find("Main Camera").transform.localPosition);
		Play("1 Mouse0");
		Play("25");
		Assert.Equal(150 * player.scoreMultiplier, player.currentScore);
		Play("300");
		Assert.Equal("Porte1_open", Doors[0]);
		// The doors opened only when the bullet reached the front, some frames after the shot, so
		// they still show open after these 351 frames and close within 20 more.
		Play("20");
		Assert.Equal(new[] { "Porte1_close", "Porte2_close", "Porte3_close", "Porte4_close" }, Doors);
		int before = player.currentScore;
		Get<Church>("ChurchTrigger").OpenDoors();
		Assert.True(player.currentScore > before);
	}

	[Fact]
	public void Church_StaysOpenWhileThePlayerIsInside() {
		StartFrenzy();
		Turn(-90);
		Play("1 Mouse0");
		Play("25");
		// 70 frames at 8 carry the player 11.2 toward -x, inside the trigger of radius 2 at x -12,
		// where they stay for the next 400 frames.
		Play("70 Vertical=1");
		Play("400");
		Assert.Equal("Porte1_open", Doors[0]);
	}

	[Fact]
	public void Targets_ShowTheFrenzyLookUntilHit() {
		var light = Get<Scoring>("trafficLight");
		var particles = (GameObject)typeof(Scoring).GetField("particles", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(light);
		var front = Get<MeshRenderer>("churchFront");
		Assert.False(particles.activeSelf);
		StartFrenzy();
		Play("3 Vertical=-1");
		Assert.StartsWith("frenzy", Get<MeshRenderer>("trafficLight").material.name);
		Assert.True(Get<Collider>("trafficLight").enabled && particles.activeSelf);
		var pick = front.material;
		Play("30");
		Assert.Same(pick, front.material);
		Assert.StartsWith("frenzy", pick.name);
		Turn(90);
		Play("1 Mouse0");
		Play("25");
		Assert.Equal("trafficLight", Get<MeshRenderer>("trafficLight").material.name);
		Assert.False(Get<Collider>("trafficLight").enabled || particles.activeSelf);
		Play("300");
		Assert.False(Frenzy);
		Assert.Equal("churchFront", front.material.name);
	}

	[Fact]
	public void Traffic_WalksWaypointsFasterInTheFrenzyAndCopsChase() {
		var car = Get<NavMeshAgent>("car");
		// The car starts at carStop1 and heads for carStop2 first; at 5 a second it covers the 20
		// units between them within these frames and turns back.
		Assert.Equal(At("carStop2"), car.destination);
		Play("200");
		Assert.Equal(At("carStop1"), car.destination);
		float gap = Vector3.Distance(At("cops"), At("Player"));
		Play("50");
		// The cops close 3 units in 50 frames: their speed of 3 for 1 s.
		Assert.Equal(gap - 3, Vector3.Distance(At("cops"), At("Player")), 1);
		StartFrenzy();
		Play("1");
		Assert.Equal(9, car.speed);
		Assert.Equal(3.5f, Get<NavMeshAgent>("pedestrian").speed);
	}

	[Fact]
	public void Bird_ProjectileHitsOnlyInTheFrenzy() {
		Assert.DoesNotContain(Engine.scene, g => g.name == "projectile(Clone)");
		StartFrenzy();
		// 38 frames at 8 put the player 6.08 right, under the bird at x 6.
		Play("38 Horizontal=1");
		Play("200");
		Assert.Equal(1, Count("hit" + Environment.NewLine));
		Assert.DoesNotContain(Engine.scene, g => g.name == "projectile(Clone)");
	}

	[Fact]
	public void Hud_ShowsScoreMultiplierAndMeter() {
		StartFrenzy();
		Play("1");
		Assert.Equal("SCORE: 0", Get<Text>("scoreLabel").text);
		Assert.False(Get<Text>("multiplierLabel").enabled);
		// The label is parsed in the current culture and read against the meter with one point of
		// slack.
		Assert.InRange(float.Parse(Get<Text>("transLabel").text), player.transCounter, player.transCounter + 1);
		RaiseMultiplier();
		Play("1");
		Assert.Equal("SCORE: " + player.currentScore, Get<Text>("scoreLabel").text);
		Assert.True(Get<Text>("multiplierLabel").enabled);
		Assert.Equal("x" + player.scoreMultiplier, Get<Text>("multiplierLabel").text);
	}

	[Fact]
	public void Hud_HidesMeterAndMultiplierOutsideTheFrenzy() {
		RaiseMultiplier();
		Play("1");
		Assert.False(Get<Text>("multiplierLabel").enabled || Get<Text>("transLabel").enabled);
	}

	[Fact]
	public void Pause_StopsTheGameAndResumes() {
		Play("1 Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Get<Text>("pauseLabel").enabled);
		Assert.False(Get<SmoothMouseLook>("Main Camera").enabled || player.enabled);
		Assert.Contains("sound: pause", Heard);
		var at = At("Player");
		// At timeScale 0 the engine skips FixedUpdate and physics, so these 20 frames change
		// neither the position nor the disabled look.
		Play("20 Vertical=1 Mouse_X=2");
		Assert.Equal(at, At("Player"));
		Assert.Equal(0, Get<SmoothMouseLook>("Main Camera").yRotation);
		Play("1 Escape");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Get<SmoothMouseLook>("Main Camera").enabled && player.enabled);
		Assert.Contains("sound: back", Heard);
	}

	[Fact]
	public void Music_NormalTrackThenTheFrenzyTrackOnce() {
		var music = Get<AudioSource>("Manager");
		Assert.Equal("normalMusic", music.clip.name);
		Assert.Equal(0.1f, music.volume);
		StartFrenzy();
		Play("20");
		Assert.Equal("frenzyMusic", music.clip.name);
		Assert.Equal(0.8f, music.volume);
		// Over those 20 frames the frenzy track is heard once, not once a frame.
		Assert.Equal(1, Count("sound: frenzyMusic"));
	}

	[Fact]
	public void CameraShake_JittersThenRestsExactly() {
		var cam = Find("Main Camera").transform;
		var rest = cam.localPosition;
		StartFrenzy();
		Play("5");
		Assert.NotEqual(rest, cam.localPosition);
		Play("10");
		// The shake ends within 10 frames and puts the camera back on its exact rest position.
		Assert.Equal(rest, cam.localPosition);
	}
}

/*
 * Plays Level 1, and once Level 4 UP, as built by Levels.Level. It checks jumps and landings, the
 * kinds of bongo, the HUD, camera, stars and portal, both level end screens, lives, foes, rising
 * water, pausing, a falling platform and the achievements sent. The helpers share state through
 * static fields: Play reloads the level and fetches hero and bongo again, so each test calls
 * Levels.Reset and then Play before using them. Statics across tests work only because Levels.cs
 * turns off xunit's parallel runs for the assembly. Collisions and trigger contacts are injected
 * through Host rather than simulated.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Replaced on every Play; a reference kept from before a reload points at a destroyed object,
	/// which some tests use to prove that a reload happened.
	/// </summary>
	static Hero hero;
	static GameObject bongo;

	/// <summary>
	/// Looked up on each use because every load builds a new hero with a new Body.
	/// </summary>
	static Collider Body { get { return GameObject.Find("Body").collider; } }

	static void Play(string level = "Level 1")
	{
		Host.Load(level);
		hero = Levels.Get<Hero>("Hero");
		bongo = GameObject.Find("Bongo");
		Host.Run(2);
	}

	// the hero resting on a bongo, as the physics engine reports it
	static void Land(GameObject on)
	{
		// Enter, then one frame, so the hero has reacted to the contact before the caller goes on.
		Host.Collide(Body, on.collider, "Enter");
		Host.Frame();
	}

	// a contact with a trigger, and the hero's change of vertical speed
	static float Hit(string name)
	{
		// The speed is read just around the trigger call and before the frame, so only the
		// trigger's own push is measured, without gravity or the frame's physics.
		var vy = hero.rigidbody.velocity.y;
		Host.Trigger(GameObject.Find(name).collider, Body);
		vy = hero.rigidbody.velocity.y - vy;
		Host.Frame();
		return vy;
	}

	/// <summary>
	/// Only Star1 and Star2 are the portal's stars, so the portal opens with two of the three
	/// collected; ten frames let the ending run.
	/// </summary>
	static void Finish()
	{
		Hit("Star1");
		Hit("Star2");
		Hit("Portal");
		Host.Run(10);
	}

	static Transform[] Items(string display)
	{
		// A leading slash makes Find look for a root named __LEVEL_SETUP; the children returned
		// are the items that DisplayCount put under that display object.
		return GameObject.Find("/__LEVEL_SETUP/InGameDisplay/" + display).transform.Cast<Transform>().ToArray();
	}

	static int Lit(string display)
	{
		// A display shows its count by enabling renderers, so the number of lit items is the
		// number shown.
		return Items(display).Count(t => t.renderer.enabled);
	}

	static GameObject Add(string name, float x, float y, System.Type script)
	{
		var go = Levels.Obj(name, null, script, typeof(Renderer), typeof(Collider)).At(x, y);
		// Pickups and foes act on contact, so each added object is a trigger.
		go.collider.isTrigger = true;
		return go;
	}

	[Fact]
	public void JumpBlastsTheHeroOffAlongBongoToHero()
	{
		Levels.Reset();
		Play();
		Land(bongo);
		// Direction from bongo to hero, taken while resting, before the jump.
		var away = (hero.transform.position - bongo.transform.position).normalized;
		Levels.Touch(iPhoneTouchPhase.Began);
		Host.Frame();
		Host.Collide(Body, bongo.collider, "Exit");
		Host.Frame();
		var v = hero.rigidbody.velocity;
		// The velocity must point within about 18 degrees of that direction (cos 18° ≈ 0.95) and
		// must not exceed maxVelocity beyond float error; the bongo must recoil the other way.
		Assert.True(Vector3.Dot(v.normalized, away) > 0.95f, "velocity " + v);
		Assert.True(v.magnitude <= hero.maxVelocity + 1e-4f, "speed " + v.magnitude);
		Assert.True(Vector3.Dot(bongo.rigidbody.velocity, away) < 0, "bongo " + bongo.rigidbody.velocity);
	}

	// a jump off the bongo, the physics engine reporting the hero gone from it
	static void Jump()
	{
		Levels.Touch(iPhoneTouchPhase.Began);
		Host.Frame();
		Host.Collide(Body, bongo.collider, "Exit");
	}

	static void Hold(bool finger)
	{
		// Unlike Levels.Touch, the touch stays until Hold changes it; the Stationary phase is a
		// resting finger rather than a new press.
		iPhoneInput.touches = finger ? new[] { new iPhoneTouch { phase = iPhoneTouchPhase.Stationary } } : new iPhoneTouch[0];
	}

	[Fact]
	public void FaceLooksAtTheNearestBongoAndTiltShiftsTheHeroInTheAir()
	{
		Levels.Reset();
		Play();
		// The face hangs under the nearest bongo, which is the only one in this level.
		Assert.Same(bongo.transform, GameObject.Find("Head").transform.parent);
		Assert.Equal(new Vector3(0, 0.02f, 0), GameObject.Find("Eyes").transform.localPosition);
		Land(bongo);
		Jump();
		Hold(true);
		iPhoneInput.acceleration = new Vector3(0.1f, 0, 0);
		Host.RunSeconds(1.5f);
		// With a finger held in the air, a tilt of 0.1 gives half of maxVelocity sideways and -0.1
		// gives the mirror.
		Assert.Equal(hero.maxVelocity * 0.5f, hero.rigidbody.velocity.x, 3);
		iPhoneInput.acceleration = new Vector3(-0.1f, 0, 0);
		Host.RunSeconds(0.5f);
		Assert.Equal(-hero.maxVelocity * 0.5f, hero.rigidbody.velocity.x, 3);
	}

	[Fact]
	public void LandingWithAFingerDownReboundsWithoutOneTheHeroIsPulledIn()
	{
		Levels.Reset();
		Play();
		Land(bongo);
		Jump();
		Hold(true);
		Host.RunSeconds(0.5f);
		var away = (hero.transform.position - bongo.transform.position).normalized;
		var v = Vector3.Dot(hero.rigidbody.velocity, away);
		Land(bongo);
		// A finger down at landing adds more than 1.5 units of speed away from the bongo.
		Assert.True(Vector3.Dot(hero.rigidbody.velocity, away) > v + 1.5f, "rebound " + hero.rigidbody.velocity);
		Host.Collide(Body, bongo.collider, "Exit");
		Hold(false);
		Host.RunSeconds(0.5f);
		v = Vector3.Dot(hero.rigidbody.velocity, away);
		Land(bongo);
		// Without a finger, the gain away from the bongo stays under 0.5, because the hero is held
		// in instead.
		Assert.True(Vector3.Dot(hero.rigidbody.velocity, away) < v + 0.5f, "pulled " + hero.rigidbody.velocity);
	}

	[Fact]
	public void BumpyBongoBouncesToughOneBlastsHarderAndStaysWhereItWent()
	{
		Levels.Reset(() => GameObject.Find("Bongo").GetComponent<Bongo>().bumpy = true);
		Play();
		Land(bongo);
		// A bumpy bongo throws the hero up on landing alone.
		Assert.True(hero.rigidbody.velocity.y > 1, "bounce " + hero.rigidbody.velocity);
		Levels.Reset(() => GameObject.Find("Bongo").GetComponent<Bongo>().tough = true);
		Play();
		Land(bongo);
		Jump();
		// A tough bongo takes a downward speed of exactly 10 from the jump and stays where it is
		// pushed; each further jump sinks it lower.
		Assert.Equal(-10, bongo.rigidbody.velocity.y, 3);
		Host.Run(10);
		var moved = bongo.transform.position;
		Assert.True(moved.y < -1);
		Land(bongo);
		Jump();
		Assert.True(bongo.transform.position.y < moved.y);
	}

	[Fact]
	public void StickyBongoCarriesTheHero()
	{
		Levels.Reset(() => {
			GameObject.Find("Bongo").GetComponent<Bongo>().sticky = true;
			GameObject.Find("Bongo").AddComponent<Wave>();
			// Kinematic, the hero moves only as the sticky bongo carries it, so its x equals the
			// bongo's travel from the hero's start at 0.
			GameObject.Find("Hero").rigidbody.isKinematic = true;
		});
		Play();
		Land(bongo);
		var x = bongo.transform.position.x;
		Host.RunSeconds(1);
		Assert.True(bongo.transform.position.x > x + 0.5f);
		Assert.Equal(bongo.transform.position.x - x, hero.transform.position.x, 3);
	}

	[Fact]
	public void HudShowsLivesStarsAndHeightAndTheCameraFollowsTheHero()
	{
		Levels.Reset(() => GameObject.Find("Hero").At(1, 49));
		Play();
		// With no saved lives, one life shows; all three star slots exist but none is lit.
		Assert.Equal(1, Lit("DisplayLives"));
		Assert.Equal(new[] { 0, 3 }, new[] { Lit("DisplayStars"), Items("DisplayStars").Length });
		// The two digits show the height of a hero placed at 49 through their texture offsets.
		Assert.Equal(new Vector2(0, 1 - 2 * 0.22222222f), GameObject.Find("Digit0").renderer.sharedMaterial.mainTextureOffset);
		Assert.Equal(new Vector2(2 * 0.22222222f, 1 - 0.22222222f), GameObject.Find("Digit1").renderer.sharedMaterial.mainTextureOffset);
		var cam = GameObject.Find("/__LEVEL_SETUP/Main Camera");
		Host.Run(20);
		// After twenty frames the camera sits exactly on the hero.
		Assert.Equal(hero.transform.position.y, cam.transform.position.y);
		Assert.Equal(hero.transform.position.x, cam.transform.position.x);
		var guide = GameObject.Find("/__LEVEL_SETUP/Guide").renderer.sharedMaterial;
		// The guide shows the star texture while stars are missing and the home texture once both
		// portal stars are collected.
		Assert.Same(cam.GetComponent<CameraFollow>().guideStarTexture, guide.mainTexture);
		Hit("Star1");
		Hit("Star2");
		Assert.Equal(2, Lit("DisplayStars"));
		Assert.Same(cam.GetComponent<CameraFollow>().guideHomeTexture, guide.mainTexture);
	}

	[Fact]
	public void CameraThatGoesOnlyUpStaysAsTheHeroFalls()
	{
		Levels.Reset(() => GameObject.Find("/__LEVEL_SETUP/Main Camera").GetComponent<CameraFollow>().alwaysUp = true);
		Play();
		var cam = GameObject.Find("/__LEVEL_SETUP/Main Camera").transform;
		var top = cam.position.y;
		Host.Run(50);
		// The hero falls more than a unit below the camera's top height, which an alwaysUp camera
		// keeps.
		Assert.True(hero.transform.position.y < top - 1);
		Assert.Equal(top, cam.position.y);
	}

	[Fact]
	public void PortalOpensWithTheLastStarAndEnteringItEndsTheLevel()
	{
		Levels.Reset();
		Play();
		var portal = GameObject.FindWithTag("Finish");
		Hit("Star1");
		// After only one of its two stars, the portal is solid and shows its closed colour.
		Assert.False(portal.collider.isTrigger);
		Assert.Equal(portal.GetComponent<Home>().closedBaseColor, portal.renderer.sharedMaterial.color);
		Hit("Star2");
		Assert.True(portal.collider.isTrigger);
		Assert.Equal(portal.GetComponent<Home>().openBaseColor, portal.renderer.sharedMaterial.color);
		Hit("Portal");
		Host.Run(10);
		Assert.False(hero.renderer.enabled);
		Assert.Equal(Vector3.zero, GameObject.Find("Ring").transform.localScale - new Vector3(0, 0, 1));
		// GetInt falls back to -1, so each value proves its key was written: two stars for level
		// 1, two of three in total, Replay 1 and Next 2. Next 2 is "Level 4 UP"'s place in the
		// order Levels.Reset adds levels.
		Assert.Equal(new[] { 2, 2, 3, 1, 2 }, new[] { "level_1_stars_collected", "StarsCollected", "StarsTotal", "Replay", "Next" }.Select(k => PlayerPrefs.GetInt(k, -1)));
		Assert.True(PlayerPrefs.GetFloat("TimeSpent") > 0);
		// The ending silences the hero, stops time and has the level end's idle animation playing.
		Assert.False(hero.audio.isPlaying);
		Assert.Equal(0, Time.timeScale);
		Assert.True(GameObject.Find("superb-4").animation.IsPlaying("idle"));
		// stars left empty in the inspector: the portal waits for every star of the level
		Levels.Reset(() => GameObject.Find("Portal").GetComponent<Home>().starsToCollect = new GameObject[0]);
		Play();
		Hit("Star1");
		Hit("Star2");
		Assert.False(GameObject.FindWithTag("Finish").collider.isTrigger);
		Hit("Star3");
		Assert.True(GameObject.FindWithTag("Finish").collider.isTrigger);
	}

	[Fact]
	public void LevelEndLightsCollectedStarsAndATapLoadsNextOrReplay()
	{
		Levels.Reset();
		Play();
		Finish();
		var alpha = new[] { "star03", "star04", "star05" }.Select(s => GameObject.Find(s).renderer.sharedMaterial.color.a);
		// With two of three stars, star03 and star05 are at full alpha, star04 is faded to 0.25
		// and blik04 is removed; star01 is not in the layout.
		Assert.Equal(new[] { 1, 0.25f, 1 }, alpha);
		Assert.Equal(new[] { true, false, true }, new[] { "blik03", "blik04", "blik05" }.Select(s => GameObject.Find(s) != null));
		Assert.Null(GameObject.Find("star01"));
		// A tap at the top left after five frames does nothing; after a hundred more frames it
		// replays Level 1 with a new hero and time running again.
		Levels.Tap(10, 470);
		Host.Run(5);
		Assert.Same(hero, Levels.Get<Hero>("Hero"));
		Host.Run(100);
		Levels.Tap(10, 470);
		Host.Run(2);
		Assert.NotSame(hero, Levels.Get<Hero>("Hero"));
		Assert.Equal("Level 1", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Finish();
		Host.Run(110);
		// The centre tap goes on to Next, build index 2, "Level 4 UP".
		Levels.Tap(160, 240);
		Host.Run(2);
		Assert.Equal("Level 4 UP", Application.loadedLevelName);
	}

	[Fact]
	public void OlderLevelEndShowsSavedStarsAndTimeAndZooms()
	{
		Levels.Reset();
		// Values as an ending would have saved them: 2 of 3 stars, 75 s, next level index 2.
		PlayerPrefs.SetInt("StarsCollected", 2);
		PlayerPrefs.SetInt("StarsTotal", 3);
		PlayerPrefs.SetFloat("TimeSpent", 75);
		PlayerPrefs.SetInt("Next", 2);
		Host.Load("Score");
		var cam = GameObject.Find("/Score/Camera").camera;
		Host.Frame();
		// The camera opens at size 7 and zooms to 5 within 1.5 s.
		Assert.Equal(7, cam.orthographicSize, 1);
		var stars = GameObject.Find("Stars").transform.Cast<Transform>();
		Assert.Equal(new[] { true, true, false }, stars.Select(t => t.renderer.enabled));
		// 75 s is 1:15, so Min shows 1 and Sec0, the last digit, shows 5.
		Assert.Equal(DisplayTime.SymbolUvOffset(1), GameObject.Find("Min").renderer.sharedMaterial.mainTextureOffset);
		Assert.Equal(DisplayTime.SymbolUvOffset(5), GameObject.Find("Sec0").renderer.sharedMaterial.mainTextureOffset);
		Host.RunSeconds(1.5f);
		Assert.Equal(5, cam.orthographicSize, 3);
		Levels.Tap(160, 240);
		Assert.Equal("Level 4 UP", Application.loadedLevelName);
	}

	[Fact]
	public void LifeAddsOneAndNeverShowsAgain()
	{
		Levels.Reset(() => Add("Life", 3, 3, typeof(Life)));
		// Bitfield 4 has one bit set and two lives show. Collecting this Life adds one, and on the
		// next Play the Life is removed while three lives show.
		PlayerPrefs.SetInt("LivesCollectedBitfield", 4);
		Play();
		Assert.Equal(2, Lit("DisplayLives"));
		Hit("Life");
		Assert.Equal(3, Lit("DisplayLives"));
		Assert.Null(GameObject.Find("Life"));
		Play();
		Assert.Null(GameObject.Find("Life"));
		Assert.Equal(3, Lit("DisplayLives"));
	}

	[Fact]
	public void FoeCostsItsDamageAndPushesSpikesOnlyPush()
	{
		Levels.Reset(() => { Add("Foe", 3, 3, typeof(Foe)); Add("Spike", 3, 0, typeof(Spike)); });
		PlayerPrefs.SetInt("LivesCollectedBitfield", 3);
		Play();
		// A foe that pushes down changes vertical speed by more than -5 and costs a life.
		Assert.True(Hit("Foe") < -5);
		Assert.Equal(2, Lit("DisplayLives"));
		// An immediate second hit costs nothing. 0.4 s later a spike pushes just as hard without
		// cost, and the next foe hit takes another life.
		Hit("Foe");
		Assert.Equal(2, Lit("DisplayLives"));
		Host.RunSeconds(0.4f);
		Assert.True(Hit("Spike") < -5);
		Assert.Equal(2, Lit("DisplayLives"));
		Hit("Foe");
		Assert.Equal(1, Lit("DisplayLives"));
		// a foe that doesn't push down knocks the hero away from it
		Levels.Reset(() => Add("Foe", 3, 1, typeof(Foe)).GetComponent<Foe>().pushDown = false);
		Play();
		Hit("Foe");
		Assert.True(hero.rigidbody.velocity.x < -1, "pushed " + hero.rigidbody.velocity);
	}

	[Fact]
	public void LastLifeLostFadesInTheDarkWallAndReloadsTheLevel()
	{
		Levels.Reset(() => Add("Foe", 3, 3, typeof(Foe)));
		Play();
		// With default lives, one foe hit ends the last life.
		Hit("Foe");
		Host.Run(10);
		var wall = GameObject.Find("/__LEVEL_SETUP/Wall/Fadeout").renderer;
		Assert.True(wall.enabled);
		Assert.True(wall.sharedMaterial.color.a > 0.1f);
		// The height reached, the hero's start at 1, is stored as MaxHeroY.
		Assert.Equal(1, PlayerPrefs.GetFloat("MaxHeroY"));
		// The hero is the same while the wall fades in; one second later the level has reloaded.
		Assert.Same(hero, Levels.Get<Hero>("Hero"));
		Host.RunSeconds(1);
		Assert.NotSame(hero, Levels.Get<Hero>("Hero"));
		Assert.Equal("Level 1", Application.loadedLevelName);
	}

	[Fact]
	public void RisingWaterWarnsWhenCloseAndKillsAtOnce()
	{
		Levels.Reset(() => {
			// Water one unit under the hero's start.
			var water = Levels.Obj("Water", null, typeof(Renderer), typeof(WaterFoe)).At(0, -1);
			water.GetComponent<WaterFoe>().hurryUpMessageObject = Levels.Obj("HurryUp", null, typeof(Renderer));
		});
		PlayerPrefs.SetInt("LivesCollectedBitfield", 3);
		Play();
		// This close, the warning shows at once, and within a second the fade begins even with
		// three lives.
		Assert.True(GameObject.Find("HurryUp").renderer.enabled);
		Host.RunSeconds(1);
		Assert.True(GameObject.Find("/__LEVEL_SETUP/Wall/Fadeout").renderer.enabled);
		Host.RunSeconds(1);
		Assert.NotSame(hero, Levels.Get<Hero>("Hero"));
	}

	[Fact]
	public void EscapePausesAndResumes()
	{
		Levels.Reset();
		Play();
		var pause = GameObject.Find("/__LEVEL_SETUP/Wall/Pause").renderer;
		// Pressed for one frame and then released, so the second press is seen as new.
		Input.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Input.SetKey(KeyCode.Escape, false);
		var y = hero.transform.position.y;
		Host.Run(5);
		Assert.Equal(0, Time.timeScale);
		Assert.True(pause.enabled);
		// With time stopped, the hero does not move over five frames.
		Assert.Equal(y, hero.transform.position.y);
		Input.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.False(pause.enabled);
	}

	[Fact]
	public void CornerTapPausesAndACentreTapResumesOrGoesToTheMenu()
	{
		Levels.Reset();
		Play();
		// A tap in the top right corner pauses; a tap just above the centre resumes, and one just
		// below goes to Main Menu with time restored.
		Levels.Tap(315, 475);
		Assert.Equal(0, Time.timeScale);
		Levels.Tap(160, 270);
		Assert.Equal(1, Time.timeScale);
		Levels.Tap(315, 475);
		Levels.Tap(160, 210);
		Host.Frame();
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EscapeOnAFinishedLevelLoadsTheMenu()
	{
		Levels.Reset();
		Play();
		Finish();
		// After the level ends, Escape goes to Main Menu rather than pausing.
		Input.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Assert.Equal("Main Menu", Application.loadedLevelName);
	}

	[Fact]
	public void FallingPlatformDropsTheHeroAndComesBack()
	{
		Levels.Reset(() => {
			var platform = Levels.Obj("Platform", null, typeof(Rigidbody), typeof(Fall));
			// Kinematic parent; the bongo child falls and fades with it.
			platform.rigidbody.isKinematic = true;
			var b = Levels.Obj("FallBongo", platform, typeof(Bongo), typeof(Rigidbody), typeof(Renderer), typeof(Collider));
			b.tag = "Bongo";
			b.rigidbody.useGravity = false;
			platform.At(4, 0);
		});
		Play();
		var fall = GameObject.Find("FallBongo");
		Land(fall);
		Host.RunSeconds(1);
		// Within a second of landing, the bongo sinks and fades while the hero still touches it.
		Assert.True(fall.transform.position.y < -0.1f);
		Assert.True(fall.renderer.sharedMaterial.color.a < 0.8f);
		Assert.True(hero.IsTouched());
		Host.RunSeconds(2.1f);
		// About three seconds in, the bongo is deactivated and the hero no longer touches it;
		// about three seconds later it is back at full alpha, with the platform at its start.
		Assert.False(fall.active);
		Assert.False(hero.IsTouched());
		Host.RunSeconds(3.1f);
		Assert.True(fall.active);
		Assert.Equal(new Vector3(4, 0, 0), GameObject.Find("Platform").transform.position);
		Assert.Equal(1, fall.renderer.sharedMaterial.color.a);
	}

	[Fact]
	public void AchievementsForStarsOverallAndFinishingLevel4Up()
	{
		Levels.Reset();
		// Eight stars are saved for level 1; finishing Level 4 UP with two more sends these two
		// achievements, in this order.
		PlayerPrefs.SetInt("level_1_stars_collected", 8);
		Play("Level 4 UP");
		Finish();
		Assert.Equal(new[] { 671832, 671912 }, OpenFeint.achievements);
	}
}

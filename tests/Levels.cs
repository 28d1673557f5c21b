// The levels the tests load, built in code as the scripts look their objects up (../shared/JOBS.md).
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builders registered with Host by level name, the hook that lets a test change a level as it is
/// built, and input helpers that set iPhoneInput or Input and step frames.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Components are added in the order given. The parent check uses UnityEngine's implicit bool,
	/// so a null parent leaves the object at the root.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent)
			go.transform.parent = parent.transform;
		foreach (var t in components)
			go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Extension method: z is always set to 0, and the same object is returned so calls can be
	/// chained.
	/// </summary>
	public static GameObject At(this GameObject go, float x, float y)
	{
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	// a fresh engine with the game's levels in build order, the given one loaded
	public static void Start(string level, Action extra = null)
	{
		Reset(extra);
		Host.Load(level);
	}

	// a fresh engine with the game's levels in build order
	public static void Reset(Action extra = null)
	{
		// The builders read this each time they run, so the hook applies again on every reload,
		// including the one after a lost life or a replay.
		Levels.extra = extra;
		Host.Reset();
		// The OpenFeint lists are static and outlive Host.Reset, so they are cleared here to keep
		// one test's submissions out of the next.
		OpenFeint.achievements.Clear();
		OpenFeint.scores.Clear();
		OpenFeint.dashboardOpened = false;
		// This order gives build indices 0 to 6, so the PlayerPrefs value "Next" 2 names "Level 4
		// UP". Both playable levels share one builder.
		Host.AddLevel("Main Menu", MainMenuLevel.Build);
		Host.AddLevel("Level 1", Level);
		Host.AddLevel("Level 4 UP", Level);
		Host.AddLevel("Level End", LevelEnd);
		Host.AddLevel("Score", Score);
		Host.AddLevel("Menu", Menu);
		Host.AddLevel("Challenge", Challenge);
	}

	static Action extra;

	public static void Level()
	{
		// The hook runs after the standard objects exist, so it can find and change them by name.
		LevelObjects();
		if (extra != null)
			extra();
	}

	static void LevelObjects()
	{
		// The hero starts at (0, 1), tagged Player, with its audio started so tests can see the
		// ending stop it.
		var hero = Obj("Hero", null, typeof(Rigidbody), typeof(AudioSource), typeof(Renderer), typeof(TrailRenderer)).At(0, 1);
		hero.tag = "Player";
		var h = hero.AddComponent<Hero>();
		h.loadingTex = new Texture2D();
		h.audioHurt = h.audioJump = new[] { new AudioClip() };
		hero.audio.Play();
		// The hero's collider is on this child; tests report collisions against it.
		Obj("Body", hero, typeof(Collider));
		var bongo = Obj("Bongo", null, typeof(Bongo), typeof(Rigidbody), typeof(Renderer), typeof(Collider));
		bongo.tag = "Bongo";
		// The start bongo does not fall under gravity.
		bongo.rigidbody.useGravity = false;
		var stars = new[] { Obj("Star1", null, typeof(Star), typeof(Collider)).At(0, 3), Obj("Star2", null, typeof(Star), typeof(Collider)).At(2, 5), Obj("Star3", null, typeof(Star), typeof(Collider)).At(-2, 6) };
		foreach (var s in stars)
		{
			s.tag = "Star";
			s.collider.isTrigger = true;
		}
		var portal = Obj("Portal", null, typeof(Renderer), typeof(Collider)).At(0, 8);
		portal.tag = "Finish";
		Obj("Ring", portal, typeof(Renderer));
		var home = portal.AddComponent<Home>();
		// Only the first two stars open the portal; Star3 is left for the test of an empty list,
		// where every star counts.
		home.starsToCollect = new[] { stars[0], stars[1] };
		home.activateOnOpen = new GameObject[0];
		home.loadingTex = new Texture2D();
		// Root for the face, guide, HUD, wall and camera; tests reach these by absolute path.
		var setup = Obj("__LEVEL_SETUP", null);
		var head = Obj("Head", setup, typeof(Renderer));
		Obj("Eyes", Obj("Face", head, typeof(Renderer)), typeof(Renderer));
		Obj("Brows", head, typeof(Renderer));
		Obj("Compass", setup, typeof(Renderer));
		Obj("Aura", setup, typeof(Renderer));
		Obj("Guide", setup, typeof(Renderer));
		var display = Obj("InGameDisplay", setup);
		foreach (var name in new[] { "DisplayLives", "DisplayStars" })
			Obj(name, display, typeof(DisplayCount)).GetComponent<DisplayCount>().item = Obj(name + "Item", display, typeof(Renderer));
		var height = Obj("DisplayHeight", display).AddComponent<DisplayTime>();
		height.symbols = new Material();
		height.showAsNumber = true;
		height.minPlaceholders = height.secPlaceholders = new GameObject[0];
		// Two digit places and no minute or second places, because the height shows as a number.
		height.numPlaceholders = new[] { Obj("Digit0", display, typeof(Renderer)), Obj("Digit1", display, typeof(Renderer)) };
		var wall = Obj("Wall", setup);
		Obj("Pause", wall, typeof(Renderer));
		Obj("Fadeout", wall, typeof(Renderer));
		var cam = Obj("Main Camera", setup, typeof(Camera), typeof(AudioListener), typeof(CameraFollow));
		cam.tag = "MainCamera";
		// The camera sits ten units in front of the scene.
		cam.transform.position = new Vector3(0, 0, -10);
		var follow = cam.GetComponent<CameraFollow>();
		follow.guideStarTexture = new Texture();
		follow.guideHomeTexture = new Texture();
	}

	public static void LevelEnd()
	{
		var end = Obj("superb-4", null, typeof(Animation), typeof(AudioSource));
		// The idle clip is the one the portal test expects to see playing.
		end.animation.clip = new AnimationClip { name = "idle", length = 2 };
		var anim = end.AddComponent<AnimSuperb>();
		anim.bgLayer = anim.midLayer = anim.fgLayer = new GameObject[0];
		anim.loopAnimationClip = new AnimationClip { name = "loop", length = 1 };
		anim.cam = Obj("Camera", end, typeof(Camera), typeof(AudioListener)).GetComponent<Camera>();
		anim.rotatingStuff = Obj("Rotating", end);
		var stars = new GameObject[14];
		// Indices 0 to 6 give star01 to star07, and 7 to 13 give blik01 to blik07; for i = 9, i %
		// 7 + 1 = 3 and the name is blik03.
		for (int i = 0; i < 14; i++)
			stars[i] = Obj((i < 7 ? "star0" : "blik0") + (i % 7 + 1), end, typeof(Renderer));
		anim.star01 = stars[0]; anim.star02 = stars[1]; anim.star03 = stars[2]; anim.star04 = stars[3];
		anim.star05 = stars[4]; anim.star06 = stars[5]; anim.star07 = stars[6];
		anim.blik01 = stars[7]; anim.blik02 = stars[8]; anim.blik03 = stars[9]; anim.blik04 = stars[10];
		anim.blik05 = stars[11]; anim.blik06 = stars[12]; anim.blik07 = stars[13];
		anim.eyesOpen1 = Obj("EyesOpen1", end, typeof(Renderer));
		anim.eyesOpen2 = Obj("EyesOpen2", end, typeof(Renderer));
		anim.eyesClosed1 = Obj("EyesClosed1", end, typeof(Renderer));
		anim.eyesClosed2 = Obj("EyesClosed2", end, typeof(Renderer));
	}

	// the older level end: stars and time saved by the last level
	public static void Score()
	{
		// The older level end reads stars, time and next level from PlayerPrefs.
		var score = Obj("Score", null, typeof(AudioSource), typeof(LevelEnd), typeof(LevelEndAnim));
		var end = score.GetComponent<LevelEnd>();
		end.displayStars = Obj("Stars", score, typeof(DisplayCount)).GetComponent<DisplayCount>();
		end.displayStars.item = Obj("StarsItem", score, typeof(Renderer));
		end.displayTime = Obj("Time", score).AddComponent<DisplayTime>();
		end.displayTime.symbols = new Material();
		end.displayTime.numPlaceholders = new GameObject[0];
		end.displayTime.separator = Obj("Separator", score, typeof(Renderer));
		end.displayTime.minPlaceholders = new[] { Obj("Min", score, typeof(Renderer)) };
		end.displayTime.secPlaceholders = new[] { Obj("Sec0", score, typeof(Renderer)), Obj("Sec1", score, typeof(Renderer)) };
		// LevelEndAnim changes this camera's size.
		score.GetComponent<LevelEndAnim>().cam = Obj("Camera", score, typeof(Camera)).GetComponent<Camera>();
	}

	// the main menu behind the licence check: the example's menu and what its scripts tap and show
	public static void Menu()
	{
		// BuildMenu without the CheckLicense that Build adds, so this level stays open where "Main
		// Menu" quits.
		var menu = MainMenuLevel.BuildMenu();
		menu.textureSoundOn = new Texture();
		menu.textureSoundOff = new Texture();
		menu.soundButton.At(-2, -4);
		// The camera's targets for the two submenus, at x 20 and -20. A second "Levels" at the
		// root is the tappable button, which tests reach as "/Levels".
		Obj("Levels", GameObject.Find("_SubMenu")).transform.position = new Vector3(20, 0, -10);
		Obj("SubMain", GameObject.Find("_SubMenu")).transform.position = new Vector3(-20, 0, -10);
		Obj("Levels", null, typeof(Collider)).At(0, 3);
		// Tags tell the menu's buttons apart.
		Obj("OpenFeint", null, typeof(Collider)).At(2, -4).tag = "OpenFeintButton";
		Obj("Challenge", null, typeof(Collider)).At(2, 0).tag = "Cloud";
		var howTo = Obj("HowToPlay", null, typeof(Collider), typeof(Renderer), typeof(HowToPlay)).At(0, -2);
		howTo.tag = "SmartObject";
		howTo.GetComponent<HowToPlay>().pages = new[] { new Material(), new Material(), new Material() };
		for (int i = 0; i < 2; i++)
		{
			// Level bongos at x 19 and 21 carry levelID 1 and 2, each with a Disabled child.
			var bongo = Obj(i == 0 ? "Level 1" : "Level 2", null, typeof(Collider), typeof(SelectLevelBongo)).At(19 + 2 * i, 2);
			bongo.tag = "Bongo";
			bongo.GetComponent<SelectLevelBongo>().levelID = i + 1;
			Obj("Disabled", bongo, typeof(Renderer));
		}
		// Star templates are kept far below the view.
		var offscreen = Obj("_Offscreen", null).At(0, -100);
		Obj("StarOn", offscreen, typeof(Renderer));
		Obj("StarOff", offscreen, typeof(Renderer));
		// Registered as a prefab first, and its Spots child is added to the same object
		// afterwards.
		var cow = Host.Prefab(Obj("Cow", null, typeof(Cow)));
		Obj("Spots", cow, typeof(Renderer));
		Obj("Cows", null, typeof(CowGenerator)).GetComponent<CowGenerator>().cowPrefab = cow;
		Obj("Credits", null, typeof(Credits));
		Obj("Title", null, typeof(CompensataAspectRatio));
		// Champion shows a number and has no placeholders at all.
		var champion = Obj("Champion", null, typeof(DisplayTime), typeof(DisplayChallengeChampion)).GetComponent<DisplayTime>();
		champion.symbols = new Material();
		champion.minPlaceholders = champion.secPlaceholders = champion.numPlaceholders = new GameObject[0];
		champion.showAsNumber = true;
	}

	// the challenge: a level of generated bongos, best heights marked, rising water
	public static void Challenge()
	{
		// The challenge starts from the regular level's objects; the hook waits until the end so
		// it sees the generator, water and markers too.
		LevelObjects();
		var jump = Obj("Generator", null, typeof(RandomJump)).GetComponent<RandomJump>();
		jump.startBongo = GameObject.Find("Bongo");
		jump.bongos = new GameObject[4];
		// Prefab order matters: the generated bongos keep these names.
		var names = new[] { "Regular", "Follower", "Enemy", "Bonus" };
		for (int i = 0; i < 4; i++)
		{
			jump.bongos[i] = Host.Prefab(Obj(names[i], null, typeof(Bongo), typeof(Rigidbody), typeof(Renderer), typeof(Collider)));
			jump.bongos[i].tag = "Bongo";
			jump.bongos[i].rigidbody.useGravity = false;
		}
		jump.fallFoe = Host.Prefab(Obj("FallFoe", null, typeof(Foe), typeof(Collider)));
		jump.markers = new GameObject[3];
		for (int i = 0; i < 3; i++)
			jump.markers[i] = Obj("Marker" + i, null, typeof(HeightMarkers)).At(5, 0);
		var water = Obj("Water", null, typeof(Renderer), typeof(WaterFoe)).At(0, -9);
		Obj("Rising", null, typeof(WaterIsRising)).GetComponent<WaterIsRising>().water = water;
		if (extra != null)
			extra();
	}

	public static T Get<T>(string path) where T : Component
	{
		// Find takes a name or a path. A missing object throws NullReferenceException on
		// GetComponent, while a missing component returns null.
		return (T)GameObject.Find(path).GetComponent(typeof(T));
	}

	// a finger on the screen for one frame
	public static void Touch(iPhoneTouchPhase phase)
	{
		// The touch lasts only the frame run here; the touch list is empty afterwards.
		iPhoneInput.touches = new[] { new iPhoneTouch { phase = phase } };
		Host.Frame();
		iPhoneInput.touches = new iPhoneTouch[0];
	}

	// a mouse button pressed for one frame and released in the next, at a screen point
	public static void Tap(float x, float y)
	{
		// Press in one frame and release in the next, at the same pixel, so each tap costs two
		// frames.
		Input.mousePosition = new Vector3(x, y, 0);
		Input.SetMouseButton(0, true);
		Host.Frame();
		Input.SetMouseButton(0, false);
		Host.Frame();
	}
}

/*
 * Checks the Main Menu level with its licence check and the Menu level without it. It covers taps
 * on buttons placed at world points, the level bongos and their stars, the sound switch, the
 * OpenFeint dashboard, the challenge cloud, Android Escape, help pages, and the cows, credits and
 * title animations. Most tests open Menu, run two frames and tap through TapAt, which turns world
 * points into the pixels Levels.Tap presses.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void ExpiredLicenceQuitsTheGame()
	{
		// Main Menu is the only level built with CheckLicense; it quits within 50 frames and logs
		// exactly these two lines.
		Levels.Start("Main Menu");
		Host.Run(50);
		Assert.True(Host.quit);
		Assert.Equal(Host.step, Time.realtimeSinceStartup);
		Assert.Equal(new[] { "Checking license", "Error: License has expired - you need to update the game" }, Host.log);
	}
}

public class MenuJobTests
{
	/// <summary>
	/// This property hides UnityEngine.Camera inside the class, so the type is named in full below.
	/// </summary>
	static Vector3 Camera { get { return UnityEngine.Camera.main.transform.position; } }

	static void Open()
	{
		Levels.Reset();
		Host.Load("Menu");
		Host.Run(2);
	}

	// a tap on what stands at a world point, through the camera
	static void TapAt(float x, float y)
	{
		// Pixels per world unit for an orthographic camera, since the screen height spans twice
		// the size. With s = 48 and the camera at the origin, world (0, 3) lands 144 pixels above
		// the centre, the point the held-selector test presses directly.
		var s = Screen.height / (2 * UnityEngine.Camera.main.orthographicSize);
		Levels.Tap((x - Camera.x) * s + Screen.width / 2f, (y - Camera.y) * s + Screen.height / 2f);
	}

	[Fact]
	public void SubmenuButtonMovesTheCameraAndAnUnlockedLevelLoads()
	{
		Open();
		TapAt(0, 3);
		Host.Run(30);
		// The camera travels to the Levels anchor at x 20 within 30 frames.
		Assert.Equal(20, Camera.x, 1);
		// Level 2's bongo is locked and loads nothing; Level 1's bongo loads within the tap.
		TapAt(21, 2);
		Host.Run(2);
		Assert.Equal("Menu", Application.loadedLevelName);
		TapAt(19, 2);
		Assert.Equal("Level 1", Application.loadedLevelName);
	}

	[Fact]
	public void SoundDashboardAndCloudButtons()
	{
		Open();
		var sound = GameObject.FindWithTag("SoundButton").renderer.sharedMaterial;
		var menu = Levels.Get<MainMenu>("Main Camera");
		Assert.Same(menu.textureSoundOn, sound.mainTexture);
		TapAt(-2, -4);
		// Each sound tap flips the listener volume between 0 and 1 and swaps the button's texture.
		Assert.Equal(0, AudioListener.volume);
		Assert.Same(menu.textureSoundOff, sound.mainTexture);
		TapAt(-2, -4);
		Assert.Equal(1, AudioListener.volume);
		Assert.Same(menu.textureSoundOn, sound.mainTexture);
		TapAt(2, -4);
		Assert.True(OpenFeint.dashboardOpened);
		TapAt(2, 0);
		Assert.Equal("Challenge", Application.loadedLevelName);
	}

	[Fact]
	public void HeldSelectorGrowsAndShrinksBack()
	{
		Open();
		var button = GameObject.Find("/Levels").transform;
		// The mouse is held over the Levels button rather than tapped.
		Input.mousePosition = new Vector3(160, 240 + 3 * 48, 0);
		Input.SetMouseButton(0, true);
		Host.Run(3);
		// Three frames held grow the button to 1.25; moving off shrinks it to 1 in one frame.
		Assert.Equal(1.25f, button.localScale.x);
		Input.mousePosition = new Vector3(0, 0, 0);
		Host.Frame();
		Assert.Equal(1, button.localScale.x);
	}

	[Fact]
	public void AndroidEscapeGoesToSubMainThenQuits()
	{
		Open();
		// Escape acts this way only once the platform reads as Android.
		Application.platform = RuntimePlatform.Android;
		Input.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Input.SetKey(KeyCode.Escape, false);
		Host.Run(30);
		// The first Escape goes to the SubMain anchor at x -20; the second one quits.
		Assert.Equal(-20, Camera.x, 1);
		Assert.False(Host.quit);
		Input.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Assert.True(Host.quit);
	}

	[Fact]
	public void UnlockedLevelBongoShowsBestStarsAndHidesDisabled()
	{
		Levels.Reset();
		PlayerPrefs.SetInt("level_1_stars_collected", 2);
		Host.Load("Menu");
		Host.Frame();
		var level1 = GameObject.Find("Level 1").transform.Cast<Transform>().Select(t => t.name + (t.renderer.enabled ? "" : " hidden"));
		// With two saved stars for level 1, its bongo has Disabled hidden, two StarOn and one
		// StarOff; Level 2 keeps only Disabled, shown.
		Assert.Equal(new[] { "Disabled hidden", "StarOn", "StarOn", "StarOff" }, level1);
		var level2 = GameObject.Find("Level 2").transform.Cast<Transform>().Select(t => t.name + (t.renderer.enabled ? "" : " hidden"));
		Assert.Equal(new[] { "Disabled" }, level2);
	}

	[Fact]
	public void HowToPlayTapShowsTheNextPageAndWraps()
	{
		Open();
		var howTo = GameObject.Find("HowToPlay");
		var pages = howTo.GetComponent<HowToPlay>().pages;
		Assert.Same(pages[0], howTo.renderer.sharedMaterial);
		TapAt(0, -2);
		Assert.Same(pages[1], howTo.renderer.sharedMaterial);
		TapAt(0, -2);
		TapAt(0, -2);
		// There are three pages, so the third tap wraps to the first.
		Assert.Same(pages[0], howTo.renderer.sharedMaterial);
	}

	[Fact]
	public void CowsComeEveryThreeSecondsAndFadeAwayCreditsBobTitleScales()
	{
		Open();
		var cows = GameObject.Find("Cows").transform;
		// The first cow comes at about 3 s as a child of Cows, fades below 0.6 alpha by about 13.6
		// s and is destroyed by 14.2 s.
		Host.RunSeconds(2.9f);
		Assert.Equal(0, cows.childCount);
		Host.RunSeconds(0.2f);
		Assert.Equal(1, cows.childCount);
		var first = cows.Cast<Transform>().First().GetComponentInChildren(typeof(Renderer)) as Renderer;
		Host.RunSeconds(10.5f);
		Assert.True(first && first.sharedMaterial.color.a < 0.6f);
		Host.RunSeconds(0.6f);
		Assert.False(first);
		// Credits bob by 0.2 times sin(2t) around a fixed height; the title's x scale is 0.66
		// divided by the 320 / 480 aspect.
		Assert.Equal(1.414359f + Mathf.Sin(Time.time * 2) * 0.2f, GameObject.Find("Credits").transform.position.y, 4);
		Assert.Equal(0.66f / (320f / 480f), GameObject.Find("Title").transform.localScale.x, 5);
	}

	[Fact]
	public void OldDevicesGetACowEveryTenSeconds()
	{
		Levels.Reset();
		// On an iPhone 3G, the first cow takes about ten seconds instead of three.
		iPhoneSettings.generation = iPhoneGeneration.iPhone3G;
		Host.Load("Menu");
		Host.RunSeconds(9.9f);
		Assert.Equal(0, GameObject.Find("Cows").transform.childCount);
		Host.RunSeconds(0.2f);
		Assert.Equal(1, GameObject.Find("Cows").transform.childCount);
	}
}

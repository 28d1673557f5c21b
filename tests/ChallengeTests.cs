/*
 * Drives the challenge level, the Menu level's champion display, the tutorial cow and two moving
 * decorations through the Host loop. It checks what they leave in the scene, in PlayerPrefs and in
 * the OpenFeint lists. Each test calls Levels.Reset first, sets any saved values, loads a level
 * and then steps frames or seconds. A hook passed to Reset runs inside the level builder after the
 * standard objects exist, so it can find them by name and move or change them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChallengeTests
{
	/// <summary>
	/// The start bongo built by Levels keeps the name "Bongo", so leaving it out leaves only the
	/// bongos the generator made, which carry their prefab names such as "Regular".
	/// </summary>
	static GameObject[] Generated()
	{
		return GameObject.FindGameObjectsWithTag("Bongo").Where(o => o.name != "Bongo").ToArray();
	}

	[Fact]
	public void ChallengeGeneratesBongosUpwardAndKeepsTheBestThree()
	{
		Levels.Reset();
		// Saved bests of 30 and 20 plus a last run of 25: the test expects the run slotted between
		// them, giving 30, 25, 20, and MaxHeroY set back to -1 so the same run is not counted
		// again on a later load.
		PlayerPrefs.SetFloat("Challenge_Best0", 30);
		PlayerPrefs.SetFloat("Challenge_Best1", 20);
		PlayerPrefs.SetFloat("MaxHeroY", 25);
		Host.Load("Challenge");
		Host.Frame();
		var bongos = Generated();
		// 256 steps, and beside the path some regular bongos more
		Assert.True(bongos.Length > 256);
		Assert.All(bongos, b => Assert.True(b.transform.position.y > 0.5f));
		Assert.True(bongos.Max(b => b.transform.position.y) > 20);
		Assert.Equal(new[] { "Regular", "Regular", "Regular", "Follower", "Regular", "Enemy", "Regular" }, bongos.Take(7).Select(b => b.name));
		Assert.Equal(new[] { 30f, 25f, 20f }, new[] { 0, 1, 2 }.Select(i => PlayerPrefs.GetFloat("Challenge_Best" + i)));
		Assert.Equal(-1, PlayerPrefs.GetFloat("MaxHeroY"));
		// Half of 25 is 12.5 and 12 is submitted; the first-run test below gives 4 for a height of
		// 8, the same halving.
		Assert.Equal(new[] { 12 }, OpenFeint.scores);
		// One marker per best slot, each placed at its slot's height.
		Assert.Equal(new[] { 30f, 25f, 20f }, new[] { 0, 1, 2 }.Select(i => GameObject.Find("Marker" + i).transform.position.y));
	}

	[Fact]
	public void FirstRunMarksOnlyItsHeight()
	{
		Levels.Reset();
		PlayerPrefs.SetFloat("MaxHeroY", 8);
		Host.Load("Challenge");
		Host.Frame();
		// Unused slots hold -1 while their markers go to y -10.
		Assert.Equal(new[] { 8f, -1, -1 }, new[] { 0, 1, 2 }.Select(i => PlayerPrefs.GetFloat("Challenge_Best" + i)));
		Assert.Equal(new[] { 8f, -10, -10 }, new[] { 0, 1, 2 }.Select(i => GameObject.Find("Marker" + i).transform.position.y));
		Assert.Equal(new[] { 4 }, OpenFeint.scores);
	}

	[Fact]
	public void CameraZoomsOutWithHeightAndFoesFallAboveTheHero()
	{
		// a hero that stays up, out of the water's reach
		Levels.Reset(() => {
			GameObject.Find("Hero").At(3, 41).rigidbody.isKinematic = true;
			GameObject.Find("Water").At(0, -100);
		});
		Host.Load("Challenge");
		Host.Run(2);
		var cam = Camera.main;
		// For a camera at y 41: 41 * 0.5 = 20.5, InverseLerp(10, 30, 20.5) = 0.525, and the size
		// is 5 + 0.525 * 3 ≈ 6.58. The > 6 check makes sure the camera really rose before the size
		// is compared.
		var expected = 5 + Mathf.InverseLerp(10, 30, cam.transform.position.y * 0.5f) * 3;
		Assert.True(expected > 6);
		Assert.Equal(expected, cam.orthographicSize, 1);
		// Nothing falls before 30 s. The foe then appears more than 7 units above the camera and
		// is gone between 4.9 s and 5.1 s later, which the implicit bool of a destroyed object
		// shows.
		Host.RunSeconds(29.9f);
		Assert.Null(GameObject.Find("FallFoe"));
		Host.RunSeconds(0.1f);
		var foe = GameObject.Find("FallFoe");
		Assert.True(foe.transform.position.y > cam.transform.position.y + 7);
		Host.RunSeconds(4.9f);
		Assert.True(foe);
		Host.RunSeconds(0.2f);
		Assert.False(foe);
	}

	[Fact]
	public void WaterRisesAfterTheHeroAndMarkersFollowIt()
	{
		Levels.Reset(() => GameObject.Find("Hero").At(3, 1));
		Host.Load("Challenge");
		Host.Frame();
		var water = GameObject.Find("Water").transform;
		var y = water.position.y;
		Host.RunSeconds(1);
		Assert.True(water.position.y > y + 0.5f);
		// Marker0 stays two units to the right of the hero.
		Assert.Equal(GameObject.Find("Hero").transform.position.x + 2, GameObject.Find("Marker0").transform.position.x, 4);
		// high up, the water far below rises slower than at full speed
		Levels.Start("Challenge", () => GameObject.Find("Hero").At(3, 41).rigidbody.isKinematic = true);
		Host.Frame();
		water = GameObject.Find("Water").transform;
		y = water.position.y;
		Host.RunSeconds(1);
		// Within one decimal, 1.6 units in one second with the hero held at 41.
		Assert.Equal(1.6f, water.position.y - y, 1);
	}

	[Fact]
	public void MenuShowsHalfTheBestHeight()
	{
		Levels.Reset();
		PlayerPrefs.SetFloat("Challenge_Best0", 30);
		Host.Load("Menu");
		Host.Frame();
		// A best height of 30 shows as 15 on the champion display.
		Assert.Equal(15, Levels.Get<DisplayTime>("Champion").time);
	}
}

public class TutorialAndMovingTests
{
	/// <summary>
	/// Set by the Reset hook while Host.Load builds the level, because the cow exists only from
	/// then on.
	/// </summary>
	static Help_level2 cow;

	static void Body(string phase)
	{
		// Reports contact between the hero's Body collider and the start bongo, in the given
		// phase, as the physics engine would.
		Host.Collide(GameObject.Find("Body").collider, GameObject.Find("Bongo").collider, phase);
	}

	[Fact]
	public void TutorialCowShowsTipOneThenTipTwoAfterADetachAndLandingThenLeaves()
	{
		Levels.Reset(() => {
			var go = Levels.Obj("HelpCow", null, typeof(Animation), typeof(Renderer), typeof(Help_level2));
			go.animation.AddClip(new AnimationClip { name = "getOut" }, "getOut");
			go.animation.AddClip(new AnimationClip { name = "getIn" }, "getIn");
			cow = go.GetComponent<Help_level2>();
			cow.heroObject = GameObject.Find("Hero");
			cow.helpBalloonMaterial = new Material();
			cow.firstTutorialTexture = new Texture2D();
			cow.secondTutorialTexture = new Texture2D();
		});
		Host.Load("Level 1");
		// The cow stays hidden for about three seconds of resting on the bongo, then shows with
		// getOut and the first tip.
		Body("Enter");
		Host.RunSeconds(2.9f);
		Assert.False(cow.renderer.enabled);
		Host.RunSeconds(0.2f);
		Assert.True(cow.renderer.enabled);
		Assert.True(cow.animation.IsPlaying("getOut"));
		Assert.Same(cow.firstTutorialTexture, cow.helpBalloonMaterial.mainTexture);
		// Leaving the bongo, spending 1.2 s in the air and landing again brings the second tip;
		// about 7 s later getIn plays, and one second on the cow is hidden.
		Body("Exit");
		Host.RunSeconds(1.2f);
		Body("Enter");
		Host.RunSeconds(2);
		Assert.Same(cow.secondTutorialTexture, cow.helpBalloonMaterial.mainTexture);
		Assert.True(cow.renderer.enabled);
		Host.RunSeconds(5.2f);
		Assert.True(cow.animation.IsPlaying("getIn"));
		Host.RunSeconds(1);
		Assert.False(cow.renderer.enabled);
	}

	[Fact]
	public void WavePingPongsAndBobsSpinTurnsOnlyWhileVisible()
	{
		Levels.Reset(() => {
			Levels.Obj("Wave", null, typeof(Wave)).At(2, 3);
			Levels.Obj("Spin", null, typeof(Renderer), typeof(Spin));
		});
		Host.Load("Level 1");
		Host.RunSeconds(9);
		var wave = GameObject.Find("Wave").transform.position;
		// After 9 s the Wave is 5 units right of its start, and its height follows 0.75 times the
		// cosine of the elapsed time.
		Assert.Equal(2 + 5f, wave.x, 3);
		Assert.Equal(3 + Mathf.Cos(9) * 0.75f, wave.y, 3);
		var spin = GameObject.Find("Spin");
		var z = spin.transform.eulerAngles.z;
		Assert.InRange(z, 260, 275);
		// With its renderer off, ten frames leave the angle unchanged.
		spin.renderer.enabled = false;
		Host.Run(10);
		Assert.Equal(z, spin.transform.eulerAngles.z);
		// out of the camera's view it stays still too
		spin.renderer.enabled = true;
		// Forty units to the side of the camera puts the object out of view while its renderer
		// stays on.
		spin.transform.position = Camera.main.transform.position + new Vector3(40, 0, 10);
		Host.Run(10);
		Assert.Equal(z, spin.transform.eulerAngles.z);
	}
}

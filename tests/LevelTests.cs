using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	static Hero hero;
	static GameObject bongo;

	static void Play()
	{
		Levels.Start("Level 1");
		hero = Levels.Get<Hero>("Hero");
		bongo = GameObject.Find("Bongo");
		Host.Run(2);
	}

	// the hero resting on the bongo, as the physics engine reports it
	static void Land()
	{
		Host.Collide(GameObject.Find("Body").collider, bongo.collider, "Enter");
		Host.Frame();
	}

	[Fact]
	public void JumpBlastsTheHeroOffAlongBongoToHero()
	{
		Play();
		Land();
		var away = (hero.transform.position - bongo.transform.position).normalized;
		Levels.Touch(iPhoneTouchPhase.Began);
		Host.Frame();
		Host.Collide(GameObject.Find("Body").collider, bongo.collider, "Exit");
		Host.Frame();
		var v = hero.rigidbody.velocity;
		Assert.True(Vector3.Dot(v.normalized, away) > 0.95f, "velocity " + v);
		Assert.True(v.magnitude <= hero.maxVelocity + 1e-4f, "speed " + v.magnitude);
		Assert.True(Vector3.Dot(bongo.rigidbody.velocity, away) < 0, "bongo " + bongo.rigidbody.velocity);
	}
}

using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void ExpiredLicenceQuitsTheGame()
	{
		Levels.Start("Main Menu");
		Host.Run(50);
		Assert.True(Host.quit);
		Assert.Equal(Host.step, Time.realtimeSinceStartup);
		Assert.Equal(new[] { "Checking license", "Error: License has expired - you need to update the game" }, Host.log);
	}
}

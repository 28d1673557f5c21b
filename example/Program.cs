// The start: does the engine's part and no more. It registers level 0, "Main Menu", built in code
// as its scripts look it up, loads it and runs frames until the game quits.
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Host.Reset();
		Host.AddLevel("Main Menu", MainMenuLevel.Build);
		Host.Load("Main Menu");
		while (!Host.quit)
			Host.Frame();
	}
}

public static class MainMenuLevel
{
	// the menu as the game ships it: the licence check on its camera
	public static void Build()
	{
		BuildMenu().gameObject.AddComponent<CheckLicense>();
	}

	// the menu's objects behind the licence check
	public static MainMenu BuildMenu()
	{
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		cam.AddComponent<AudioListener>();
		var menu = cam.AddComponent<MainMenu>();
		var subMenus = new GameObject("_SubMenu");
		var main = new GameObject("Main");
		main.transform.position = cam.transform.position;
		main.transform.parent = subMenus.transform;
		menu.soundButton = new GameObject("Sound") { tag = "SoundButton" };
		menu.soundButton.AddComponent<Renderer>();
		menu.soundButton.AddComponent<Collider>();
		return menu;
	}
}

/*
 * Runs one level's exit portal. It counts the stars the hero collects and opens the portal once
 * the required number is reached. When the hero enters the open portal, it shrinks the portal,
 * saves the results to PlayerPrefs and starts the level-end animation. Control moves from Start
 * (setup, closed look) to StarCollected and UpdateLockedStatus (opening), then OnTriggerEnter sets
 * levelFinished. After that, Update runs the shrink, calls LevelFinished once, and waits for a
 * click to pick the next or replay index. The actual scene load waits until OnGUI has drawn the
 * loading texture. The shared levelEnd object is looked up by name and cleared whenever a scene
 * loads.
 */
using System;
using System.Linq;
using UnityEngine;


[System.Serializable]
public class Home : MonoBehaviour
{
	public GameObject[] starsToCollect;

	/// <summary>
	/// Stars picked up during this run of the level; it is not reset in Start.
	/// </summary>
	private int starsCollected = 0;
	/// <summary>
	/// Sum of the saved best counts of every other build level, filled in Start.
	/// </summary>
	private int starsCollectedInAllLevelsExceptCurrent = 0;

	/// <summary>
	/// Overwritten in Start with the length of starsToCollect. The portal opens when this reaches
	/// zero or below.
	/// </summary>
	public int starsLeftToCollect = 1;

	public GameObject[] activateOnOpen;

	private int starsTotal;
	private float startTime;
	private DisplayCount displayStars;

	GameObject levelEnd;
	bool levelFinished;
	bool levelFinishedCalled;
	bool nextLevelLoadingRequired;
	int nextLevelIndex;
	bool nextLevelLoadingScreenRendered;

	public Color closedBaseColor = new Color(1, 1, 1, 1);
	public Color openBaseColor = new Color(1, 1, 1, 0.4f);

	public Texture2D loadingTex;

	/// <summary>
	/// Name used with GameObject.Find to locate the object carrying AnimSuperb in the additively
	/// loaded scene.
	/// </summary>
	private string levelEndObjectName = "superb-4";

	/// <summary>
	/// Countdown in seconds for the shrink phase in Update.
	/// </summary>
	public float portalOpeningTime = 0.15f;
	/// <summary>
	/// Scale units removed per second. Over the default 0.15 s, the x and y scales fall by about 8
	/// × 0.15 = 1.2, clamped at 0.
	/// </summary>
	private float portalOpeningSpeed = 8;

	public Home() { }

	/// <summary>
	/// Together these form per-level keys, e.g. level 3 gives "level_3_stars_collected".
	/// </summary>
	static string STARS_COLLECTED_PREFIX = "level_";
	static string STARS_COLLECTED_POSTFIX = "_stars_collected";

	public virtual int GetStarsCollected() { return this.starsCollected; }
	public virtual int GetStarsCollectedInAllLevels() { return this.starsCollected + this.starsCollectedInAllLevelsExceptCurrent; }
	public virtual bool IsLevelFinished() { return this.levelFinished; }
	public virtual bool IsLevelFinishedCalled() { return this.levelFinishedCalled; }
	/// <summary>
	/// Adds the "Level End" scene on top of every loaded level. Clearing levelEnd makes OnGUI show
	/// the loading texture and look the object up again.
	/// </summary>
	public virtual void OnLevelWasLoaded(int level)
	{
		Application.LoadLevelAdditive("Level End");
		this.levelEnd = null;
	}

	public virtual void Awake()
	{
		if (Application.isEditor) this.OnLevelWasLoaded(0); // fix it to run in editor as well (as a standalone)
	}

	public virtual void Start()
	{
		// A closed portal is a solid collider, so OnTriggerEnter cannot fire until
		// UpdateLockedStatus turns it into a trigger.
		this.collider.isTrigger = false;
		// starsTotal below always counts every "Star"-tagged object, so the required count can be
		// smaller than the total shown.
		if (this.starsToCollect == null || this.starsToCollect.Length == 0) this.starsToCollect = GameObject.FindGameObjectsWithTag("Star");
		this.starsLeftToCollect = starsToCollect.Length;
		this.starsTotal = GameObject.FindGameObjectsWithTag("Star").Length;
		this.startTime = Time.time;

		// The display object must exist at this exact path. count shows stars collected, maxCount
		// shows the total, and specialCount shows the number required.
		this.displayStars = GameObject.Find("/__LEVEL_SETUP/InGameDisplay/DisplayStars").GetComponent(typeof(DisplayCount)) as DisplayCount;
		this.displayStars.count = this.starsCollected;
		this.displayStars.maxCount = this.starsTotal;
		this.displayStars.specialCount = this.starsLeftToCollect;

		foreach (GameObject go in this.activateOnOpen) go.SetActiveRecursively(false);

		foreach (Transform tr in this.transform) tr.renderer.enabled = false;
		this.renderer.sharedMaterial.color = this.closedBaseColor;
		// Keyed by scene name; 5 stars stores 6.
		PlayerPrefs.SetInt(Application.loadedLevelName, this.starsTotal + 1);

		this.levelFinishedCalled = this.levelFinished = false;
		this.nextLevelLoadingRequired = false;
		this.nextLevelLoadingScreenRendered = false;
		// With no required stars (starsLeftToCollect 0), this opens the portal straight away.
		this.UpdateLockedStatus();

		this.starsCollectedInAllLevelsExceptCurrent = 0;
		// Loops over every build index except the current one.
		for (int level = 0; level < Application.levelCount; level++) if (level != Application.loadedLevel) this.starsCollectedInAllLevelsExceptCurrent += PlayerPrefs.GetInt(STARS_COLLECTED_PREFIX + level + STARS_COLLECTED_POSTFIX, 0);

		// LevelFinished sets timeScale to 0 and that value outlasts the scene load, so it is
		// restored here.
		Time.timeScale = 1;
	}

	public virtual void Update()
	{
		if (!this.levelFinished) return;

		// Shrink phase: hides the base renderer and scales every child down.
		if (this.portalOpeningTime > 0)
		{
			this.renderer.enabled = false;
			foreach (Transform tr in this.transform)
			{
				if (tr.renderer)
				{
					// Queue 3002 draws the children after objects in lower transparent queues,
					// such as the 3001 used by WaterFoe.
					tr.renderer.material.renderQueue = 3002;
				}

				Vector3 scale = tr.transform.localScale;
				scale -= new Vector3(1, 1, 0) * this.portalOpeningSpeed * Time.deltaTime;
				// Clamping keeps the scale from going negative, which would mirror the mesh.
				scale.x = Mathf.Max(scale.x, 0);
				scale.y = Mathf.Max(scale.y, 0);
				tr.transform.localScale = scale;
			}

			this.portalOpeningTime -= Time.deltaTime;
			// Runs on the single frame the countdown crosses zero; later frames skip the block, so
			// LevelFinished is called once. That same frame continues into the level-end handling.
			if (!(this.portalOpeningTime > 0)) this.LevelFinished();
			else return;
		}

		AnimSuperb levelEndAnim = this.levelEnd.GetComponent(typeof(AnimSuperb)) as AnimSuperb;
		if (levelEndAnim.isAnimationPlayed() && Input.GetMouseButtonUp(0))
		{
			this.nextLevelIndex = PlayerPrefs.GetInt("Next", 0);
			this.nextLevelLoadingRequired = true;

			Vector3 mp = Input.mousePosition;
			// Mouse coordinates start bottom-left, so the rect covers the leftmost 20% of the
			// width from 75% of the height upward. On a 1000×800 screen, releasing at (100, 700)
			// replays the level.
			if (new Rect(0, Screen.height * 0.75f, Screen.width * 0.2f, Screen.height).Contains(new Vector2(mp.x, mp.y)))
			{
				this.nextLevelIndex = PlayerPrefs.GetInt("Replay", 0);
			}
		}

		// Loading waits until OnGUI has drawn the loading texture, so that texture is on screen
		// while the level loads.
		if (this.nextLevelLoadingScreenRendered) levelEndAnim.loadLevel(this.nextLevelIndex);
	}

	public virtual void OnTriggerEnter(Collider c)
	{
		// Only a non-trigger collider whose parent is tagged Player counts. Because that collider
		// is solid, the event needs this portal to be open (a trigger).
		if (c.gameObject.transform.parent && c.gameObject.transform.parent.tag == "Player" && !c.isTrigger)
		{
			this.levelFinished = true;

			// hide hero
			GameObject heroGO = c.transform.parent.gameObject;
			Hero hr = heroGO.GetComponent(typeof(Hero)) as Hero;
			hr.HideHero();
		}
	}

	public static int GetStarsCollectedFromPlayerPrefs()
	{
		string key = STARS_COLLECTED_PREFIX + Application.loadedLevel + STARS_COLLECTED_POSTFIX;
		return PlayerPrefs.GetInt(key, 0);
	}

	public static int GetStarsCollectedFromPlayerPrefsForLevel(int l)
	{
		string key = STARS_COLLECTED_PREFIX + l + STARS_COLLECTED_POSTFIX;
		return PlayerPrefs.GetInt(key, 0);
	}

	void SetStarsCollectedToPlayerPrefs(int i)
	{
		string key = STARS_COLLECTED_PREFIX + Application.loadedLevel + STARS_COLLECTED_POSTFIX;
		PlayerPrefs.SetInt(key, i);
	}

	/// <summary>
	/// Keeps the best star count per level, and writes this run's figures under fixed keys for the
	/// level-end screen. "Next" wraps around: with 5 levels, index 4 leads to 0.
	/// </summary>
	public virtual void LevelFinished()
	{
		levelFinishedCalled = true;

		int currentBestStarsCollected = GetStarsCollectedFromPlayerPrefs();
		this.SetStarsCollectedToPlayerPrefs(Mathf.Max(this.starsCollected, currentBestStarsCollected));

		// save PlayerPrefs for level end
		PlayerPrefs.SetInt("StarsCollected", this.starsCollected);
		PlayerPrefs.SetInt("StarsTotal", this.starsTotal);
		PlayerPrefs.SetFloat("TimeSpent", Time.time - this.startTime);
		PlayerPrefs.SetInt("Replay", Application.loadedLevel);
		PlayerPrefs.SetInt("Next", (Application.loadedLevel + 1) % Application.levelCount);

		// facilitating OpenFeint achievements:
		// Gold star for all challenges completed.
		// These will be triggered when users reach 4, 7, 10, 12, and 15 challenges completed.
		if (Application.loadedLevelName == "Level 4 UP") OpenFeintFacade.OpenFeintSubmitAchievement(671912);
		else if (Application.loadedLevelName == "Level 7 UP") OpenFeintFacade.OpenFeintSubmitAchievement(671922);
		else if (Application.loadedLevelName == "Level 10 UP") OpenFeintFacade.OpenFeintSubmitAchievement(671932);
		else if (Application.loadedLevelName == "Level 12 UP") OpenFeintFacade.OpenFeintSubmitAchievement(671942);
		else if (Application.loadedLevelName == "Level 15 UP") OpenFeintFacade.OpenFeintSubmitAchievement(671952);

		// Expects a scene object named "Hero" with an AudioSource.
		GameObject hr = GameObject.Find("Hero");
		hr.audio.Stop();

		this.levelEnd = GameObject.Find(this.levelEndObjectName);
		AnimSuperb levelEndAnim = this.levelEnd.GetComponent(typeof(AnimSuperb)) as AnimSuperb;
		levelEndAnim.PlayLevelEnd(this.starsCollected, this.starsTotal);

		// turn off time
		Time.timeScale = 0;
	}

	public virtual void UpdateLockedStatus()
	{
		// Only ever opens. Each call made while at zero or below re-applies the open state.
		if (this.starsLeftToCollect <= 0)
		{
			foreach (Transform tr in this.transform) tr.renderer.enabled = true;
			this.collider.isTrigger = true;
			this.renderer.sharedMaterial.color = this.openBaseColor;

			foreach (GameObject go in this.activateOnOpen) go.SetActiveRecursively(true);
		}
	}

	public virtual void StarCollected()
	{
		// Can go below zero if more stars are picked up than required; UpdateLockedStatus checks ≤
		// 0.
		this.starsLeftToCollect--;
		this.starsCollected++;

		this.displayStars.count = this.starsCollected;

		this.UpdateLockedStatus();
	}

	public virtual GameObject GetGuideTarget()
	{
		if (this.starsLeftToCollect > 0 && starsToCollect.Length > 0)
		{
			// Indexes by the collected count, so it assumes stars are collected in array order.
			// Destroyed entries test false, which falls through to the first remaining star, and
			// then to the portal itself.
			GameObject go = this.starsToCollect[this.starsCollected];
			if (go) return this.starsToCollect[this.starsCollected].gameObject;

			foreach (GameObject gameObject in this.starsToCollect)
			{
				if (gameObject) return gameObject.gameObject;
			}
		}

		return this.gameObject;
	}

	public virtual void OnGUI()
	{
		// Until the additive scene exists, the loading texture covers the screen and the lookup is
		// retried on each GUI call.
		if (this.levelEnd == null)
		{
			this.levelEnd = GameObject.Find(levelEndObjectName);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.loadingTex);
		}
		else
		{
			AnimSuperb levelEndAnim = this.levelEnd.GetComponent(typeof(AnimSuperb)) as AnimSuperb;
			if (!levelEndAnim.isInitialAnimationPlaybackFinished()) GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.loadingTex);
			if (this.levelFinished && this.nextLevelLoadingRequired)
			{
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.loadingTex);
				// Signals Update that the loading screen has been drawn and loading can start.
				this.nextLevelLoadingScreenRendered = true;
			}
		}
	}
}

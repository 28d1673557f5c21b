/*
 * Runs a timed two-step help sequence as a phase machine. Start hides every child renderer and
 * schedules the first phase three seconds later. Each frame, Update acts on currentTutorialLevel
 * and calls EnterPhase, which stores the new phase and its start time for the timed transitions.
 * PlayTutorial shows the cow, picks the balloon texture and plays "getOut", while EndTutorial
 * plays "getIn". During the first tutorial, the hero's IsTouched results are timed through
 * deatachmentStartTime to mark that step as achieved.
 */
using System;
using UnityEngine;

[Serializable]
public class Help_level2 : MonoBehaviour
{
	public GameObject heroObject;
	public GameObject portalObject;
	public Texture2D pressHereTexture;
	public Material helpBalloonMaterial;
	public Texture2D firstTutorialTexture;
	public Texture2D secondTutorialTexture;

	public Help_level2 ()
	{
	}

	// tutorial phases
	public static int tFirstTutorialInitPhase = 1;
	public static int tFirstTutorialIdlePhase = 2;
	public static int tFirstTutorialCheckPhase = 3;
	public static int tFirstTutorialEndPhase = 4;
	public static int tSecondTutorialInitPhase = 5;
	public static int tSecondTutorialIdlePhase = 6;
	public static int tSecondTutorialCheckPhase = 7;
	public static int tSecondTutorialEndPhase = 8;
	public static int tTutorialEnd = 9;

	/// <summary>
	/// Holds one of the phase constants, or -1 before the first phase has been entered.
	/// </summary>
	private int currentTutorialLevel;
	private float tutorialPhaseStartTime;

	// helper variables
	private Vector3 initialHeroPosition;
	private int initialStarsCollected;
	/// <summary>
	/// A value of 0 means no untouched moment is being timed; otherwise it is the Time.time when
	/// IsTouched was first seen false.
	/// </summary>
	private float deatachmentStartTime;

	private bool firstTutorialAchieved;
	private float firstTutorialAchievingTime;
	private bool secondTutorialAchieved;
	private float secondTutorialAchievingTime;

	/// Start each tutorial level
	public virtual void Start ()
	{
		var renderers = this.gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer renderer in renderers)
		    renderer.enabled = false;

		// With -1, Update only keeps the cow hidden until the Invoke below fires.
		this.currentTutorialLevel = -1;
		this.deatachmentStartTime = 0;
		// Called by method name: after 3 seconds PlayInitialTutorial enters phase 1.
		this.Invoke ("PlayInitialTutorial", 3);
		this.firstTutorialAchieved = false;
		this.secondTutorialAchieved = false;
	}

	/// Plays the intro animation of the first tutorial level.
	public virtual void PlayInitialTutorial ()
	{
		EnterPhase (tFirstTutorialInitPhase);
	}

	/// Plays a given tutorial level.
	/// <param name="iNumber">Animation number of the animation to play.</param>
	public virtual void PlayTutorial (int iNumber)
	{
		var renderers = this.gameObject.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer renderer in renderers)
			renderer.enabled = true;

		// Any number other than 1 or 2 leaves the material's current texture in place.
		switch (iNumber) {
		case 1:
			this.helpBalloonMaterial.mainTexture = firstTutorialTexture;
			break;
		case 2:
			this.helpBalloonMaterial.mainTexture = secondTutorialTexture;
			break;
		}

		this.gameObject.animation.Play ("getOut");
	}
	
	/// Plays an animation that gets the cow out of view.
	public virtual void EndTutorial ()
	{
		this.animation.Play ("getIn");
	}

	/// Invisible renderig the cow and all its child renderers.
	public virtual void DisableCowRendering ()
	{
		// Hiding waits until no clip is playing, so the cow stays visible while "getIn" moves it
		// out of view.
		if (!this.gameObject.animation.isPlaying) {
			var renderers = this.gameObject.GetComponentsInChildren(typeof(Renderer));
			foreach (Renderer renderer in renderers)
			    renderer.enabled = false;
		}
	}

	/// Update this tutorial step. Plays the animaiton accoding to the current tutorial state and detects the players action that make tutorial phases change.
	public virtual void Update ()
	{
		Hero hero = null;
		var currentTime = Time.time;
		// Seconds spent in the current phase; a phase entered at 10.0 and checked at 13.5 gives
		// 3.5, which passes the 3-second check below.
		var currentTimeDiff = currentTime - this.tutorialPhaseStartTime;

		if (this.currentTutorialLevel == -1) {
			this.DisableCowRendering ();
			return;
		}
		else if (this.currentTutorialLevel == Help_level2.tFirstTutorialInitPhase) {
			this.DisableCowRendering ();
			this.EnterPhase (Help_level2.tFirstTutorialIdlePhase);
			return;
		}
		else if (this.currentTutorialLevel == Help_level2.tFirstTutorialIdlePhase) {
			// The idle phase lasts one frame, so PlayTutorial runs once for each entry into it.
			this.PlayTutorial (1);
			this.EnterPhase (Help_level2.tFirstTutorialCheckPhase);
			return;
		}
		else if (this.currentTutorialLevel == Help_level2.tFirstTutorialCheckPhase) {
			// After 3 seconds the balloon leaves whatever the hero does.
			if(currentTimeDiff > 3)
	        {
				this.EndTutorial ();
				this.EnterPhase (Help_level2.tFirstTutorialEndPhase);
				return;
			}

			// A release followed by a touch counts when the gap exceeds one second. If the hero is
			// first seen untouched at 20.0 and touched again at 21.4, the gap of 1.4 marks the
			// step achieved. A touch at 20.5 resets the timer to 0.
			if (deatachmentStartTime == 0) {
				hero = this.heroObject.GetComponent (typeof(Hero)) as Hero;
				if (!hero.IsTouched ()) {
					deatachmentStartTime = Time.time;
				}
				else {
					deatachmentStartTime = 0;
				}
			}
			else {
				hero = this.heroObject.GetComponent (typeof(Hero)) as Hero;
				if (hero.IsTouched ()) {
					if(Time.time - deatachmentStartTime > 1) {
					    if (!firstTutorialAchieved) {
						    firstTutorialAchievingTime = Time.time;
						    firstTutorialAchieved = true;
					    }
					}
				    else {
					    deatachmentStartTime = 0;
				    }
				}
			}
			return;
		}
		else if (this.currentTutorialLevel == Help_level2.tFirstTutorialEndPhase) {
			this.DisableCowRendering ();

			if (deatachmentStartTime == 0) {
				hero = this.heroObject.GetComponent (typeof(Hero)) as Hero;
				if (!hero.IsTouched ()) {
					deatachmentStartTime = Time.time;
				}
				else {
					deatachmentStartTime = 0;
				}
			}
			else {
				hero = this.heroObject.GetComponent (typeof(Hero)) as Hero;
				if (hero.IsTouched ()) {
					if (Time.time - deatachmentStartTime > 1) {
						if (!firstTutorialAchieved) {
							firstTutorialAchievingTime = Time.time;
							firstTutorialAchieved = true;
						}

						this.EnterPhase (Help_level2.tSecondTutorialInitPhase);
						return;
					}
					else {
						deatachmentStartTime = 0;
					}
				}
			}
			
			// An achievement made during the check phase carries over, so the second tutorial
			// starts without a new release.
			if (firstTutorialAchieved) {
				this.EnterPhase(Help_level2.tSecondTutorialInitPhase);
			}

			// Without success, the first tutorial replays from its idle phase after 5 seconds.
			if (currentTimeDiff > 5) {
				this.EnterPhase(Help_level2.tFirstTutorialIdlePhase);
			    return;
	        }
			return;
		}
		else if (this.currentTutorialLevel == Help_level2.tSecondTutorialInitPhase) {
		    this.PlayTutorial (2);
		    this.EnterPhase (Help_level2.tSecondTutorialIdlePhase);
		    return;
		}
		else if (this.currentTutorialLevel == Help_level2.tSecondTutorialIdlePhase) {
		    // The second tutorial waits for no player action and ends after 5 seconds.
		    if(currentTimeDiff > 5)
	         {
				this.EnterPhase(Help_level2.tSecondTutorialEndPhase);
				this.EndTutorial ();
			    return;
			 }
		    return;
		}
		else if (this.currentTutorialLevel == Help_level2.tSecondTutorialEndPhase) {
		    this.DisableCowRendering ();
		    // Two more seconds allow "getIn" to finish before the final phase.
		    if(currentTimeDiff > 2) {
				this.EnterPhase(Help_level2.tTutorialEnd);
				return;
			}
		    return;
		}
		else if (this.currentTutorialLevel == Help_level2.tTutorialEnd) {
		    // The last phase only keeps the cow hidden.
		    this.DisableCowRendering ();
		    return;
		}
	}

	/// Enters the tutorial phase.
	/// <param name="tPhase">The new tutorial phase.</param>
	public virtual void EnterPhase (int tPhase)
	{
		// Restarts the timer that currentTimeDiff in Update measures from.
		this.currentTutorialLevel = tPhase;
		this.tutorialPhaseStartTime = Time.time;
	}
}

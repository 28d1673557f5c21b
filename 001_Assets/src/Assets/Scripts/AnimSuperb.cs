/*
 * Plays a level-end screen with its own camera while game time is frozen. PlayLevelEnd swaps
 * cameras and listeners through MakeVisible, sets Time.timeScale to 0, and lays out and lights the
 * star slots. Update then drives the animation from real time, blinks the eyes during the intro
 * state and swaps in the looping clip when that state ends. LateUpdate spins rotatingStuff from
 * real time too. Callers poll isInitialAnimationPlaybackFinished and isAnimationPlayed, and
 * loadLevel restores the time scale before changing scene.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimSuperb : MonoBehaviour
{
	/// <summary>
	/// Render order groups: SetupLayers gives renderers in bgLayer, midLayer and fgLayer queues
	/// 3001, 3002 and 3003, so back draws before middle before front.
	/// </summary>
	public GameObject[] bgLayer;
	public GameObject[] midLayer;
	public GameObject[] fgLayer;

	/// <summary>
	/// Camera for this screen; MakeVisible swaps it with the main camera and reads an AudioListener
	/// from it, so it must carry one.
	/// </summary>
	public Camera cam;

    /// <summary>
    /// Seven numbered star slots; every layout PlayLevelEnd picks is symmetric around star04, shown
    /// slots are dimmed to alpha 0.25 and earned ones raised to 1.
    /// </summary>
    public GameObject star01;
    public GameObject star02;
    public GameObject star03;
    public GameObject star04;
    public GameObject star05;
    public GameObject star06;
    public GameObject star07;
	
    /// <summary>
    /// Glint objects paired by number with the stars; one is switched on for each earned slot.
    /// </summary>
    public GameObject blik01;
    public GameObject blik02;
    public GameObject blik03;
    public GameObject blik04;
    public GameObject blik05;
    public GameObject blik06;
    public GameObject blik07;
	
	/// <summary>
	/// Clip swapped in once the intro state finishes, then played with WrapMode.Loop.
	/// </summary>
	public AnimationClip loopAnimationClip;
	
	/// <summary>
	/// Both eye pairs are toggled together: the open pair is visible by default, and the closed
	/// pair is shown on blink frames.
	/// </summary>
	public GameObject eyesOpen1;
	public GameObject eyesOpen2;
	public GameObject eyesClosed1;
	public GameObject eyesClosed2;
	
	public GameObject rotatingStuff;
	
	/// <summary>
	/// Set once Update finds the Animation component stopped before any level end; returned by
	/// isInitialAnimationPlaybackFinished.
	/// </summary>
	private bool initialAnimationPlayback;
	/// <summary>
	/// Set by PlayLevelEnd; turns on the blink and clip-switch branch in Update.
	/// </summary>
	private bool animationPlaying;
	/// <summary>
	/// Set when the loop clip takes over; from then on Update only samples the animation.
	/// </summary>
	private bool animationPlayed;
	
	private float lastRotatingStuffZRotation;
	
	private Vector3 initialPos;
	/// <summary>
	/// Real-time origin for the animation clock, reset on each loop wrap and on the clip switch.
	/// </summary>
	private float animStartTime;
	/// <summary>
	/// timeScale saved before PlayLevelEnd freezes the game.
	/// </summary>
	private float lastTimeScale = 1.0f;
	
	void Start ()
	{
        Debug.Log("START");

		initialAnimationPlayback = false;
		animationPlaying = false;
		animationPlayed = false;
			
		SetupLayers();

        eyesOpen1.renderer.enabled = true;
        eyesOpen2.renderer.enabled = true;
        eyesClosed1.renderer.enabled = false;
        eyesClosed2.renderer.enabled = false;

        // Captured before MakeVisible(false) moves the object to y = -1000, because
        // MakeVisible(true) puts it back here.
        initialPos = transform.position;
		MakeVisible(false);
	}
	
	/// <summary>
	/// Entries without a renderer are skipped. bg and mid write through material, which gives each
	/// renderer its own instance, while fg writes sharedMaterial, so its queue change reaches every
	/// renderer using that material asset.
	/// </summary>
	public virtual void SetupLayers()
	{
		for (int i = 0; i < bgLayer.Length; i++)
		{
            if(bgLayer[i].renderer)
				bgLayer[i].renderer.material.renderQueue = 3001;
		}
		for (int j = 0; j < midLayer.Length; j++)
		{
			if (midLayer[j].renderer)
				midLayer[j].renderer.material.renderQueue = 3002;
		}
		for (int k = 0; k < fgLayer.Length; k++)
		{
			if (fgLayer[k].renderer)
				fgLayer[k].renderer.sharedMaterial.renderQueue = 3003;
		}
	}
	
	/// <summary>
	/// true turns the main camera and its listener off before enabling this camera and listener and
	/// restores the position; false does the reverse and parks the object at y = -1000. Turning one
	/// listener off before the other goes on keeps only one active.
	/// </summary>
	public virtual void MakeVisible(bool flag)
	{
        AudioListener audioListener = (AudioListener)cam.GetComponent(typeof(AudioListener));
		AudioListener mainAudioListener = (AudioListener)Camera.main.GetComponent(typeof(AudioListener));
		if (flag)
		{
			Camera.main.enabled = false;
			mainAudioListener.enabled = false;
			cam.enabled = true;
			audioListener.enabled = true;
			transform.position = initialPos;
		}
		else
		{
			cam.enabled = false;
			audioListener.enabled = false;
			Vector3 position = transform.position;
			position.y = -1000;
			transform.position = position;
			mainAudioListener.enabled = true;
			Camera.main.enabled = true;
		}
	}

	public virtual void PlayLevelEnd(int stars, int totalStars)
	{
		MakeVisible(true);

		// With timeScale 0 the clip does not advance on its own; Update sets its time from real
		// time every frame.
		animation.Play();
		audio.Play();
		
		animationPlaying = true;
		
		SetupLayers();

		// Time.time stops once timeScale is 0, but realtimeSinceStartup keeps counting, so the
		// clock origin is taken from it.
		animStartTime = Time.realtimeSinceStartup;

		lastTimeScale = Time.timeScale;
		// Freezes gameplay behind the screen; loadLevel sets the scale back to 1.
		Time.timeScale = 0;

		// Each assignment yields false, which is then given to the glint too; everything is hidden
		// first so nothing from an earlier call stays lit.
		blik01.active = (star01.active = false);
		blik02.active = (star02.active = false);
		blik03.active = (star03.active = false);
		blik04.active = (star04.active = false);
		blik05.active = (star05.active = false);
		blik06.active = (star06.active = false);
        blik07.active = (star07.active = false);

		// Layout by total: 3 uses slots 3-5, 4 uses 2, 3, 5, 6, 5 uses 2-6, 6 uses all but 4, 7
		// uses all. Any other total leaves every star hidden.
		if(totalStars == 3)
		{
			star03.active = true;
			star04.active = true;
			star05.active = true;

			float alpha = 0.25f;
			// Color is a struct, so the copy is edited and assigned back for the alpha to apply.
			Color matColor = star03.renderer.material.color;
			matColor.a = alpha;
			star03.renderer.material.color = matColor;
			float alpha2 = 0.25f;
			Color matColor2 = star04.renderer.material.color;
			matColor2.a = alpha2;
			star04.renderer.material.color = matColor2;
			float alpha4 = 0.25f;
			Color matColor3 = star05.renderer.material.color;
			matColor3.a = alpha4;
			star05.renderer.material.color = matColor3;
		}
		else if(totalStars == 4)
		{
			star02.active = true;
			star03.active = true;
			star05.active = true;
			star06.active = true;

			float alpha6 = 0.25f;
			Color matColor4 = star02.renderer.material.color;
			matColor4.a = alpha6;
			star02.renderer.material.color = matColor4;
			float alpha8 = 0.25f;
			Color matColor5 = star03.renderer.material.color;
			matColor5.a = alpha8;
			star03.renderer.material.color = matColor5;
			float alpha10 = 0.25f;
			Color matColor6 = star05.renderer.material.color;
			matColor6.a = alpha10;
			star05.renderer.material.color = matColor6;
			float alpha12 = 0.25f;
			Color matColor7 = star06.renderer.material.color;
			matColor7.a = alpha12;
			star06.renderer.material.color = matColor7;
		}
		else if(totalStars == 5)
		{
			star02.active = true;
			star03.active = true;
			star04.active = true;
			star05.active = true;
			star06.active = true;

			float alpha14 = 0.25f;
			Color matColor8 = star02.renderer.material.color;
			matColor8.a = alpha14;
			star02.renderer.material.color = matColor8;
			float alpha16 = 0.25f;
			Color matColor9 = star03.renderer.material.color;
			matColor9.a = alpha16;
			star03.renderer.material.color = matColor9;
			float alpha18 = 0.25f;
			Color matColor10 = star04.renderer.material.color;
			matColor10.a = alpha18;
			star04.renderer.material.color = matColor10;
			float alpha20 = 0.25f;
			Color matColor11 = star05.renderer.material.color;
			matColor11.a = alpha20;
			star05.renderer.material.color = matColor11;
			float alpha22 = 0.25f;
			Color matColor12 = star06.renderer.material.color;
			matColor12.a = alpha22;
			star06.renderer.material.color = matColor12;
		}
		else if(totalStars == 6)
		{
			star01.active = true;
			star02.active = true;
			star03.active = true;
			star05.active = true;
			star06.active = true;
			star07.active = true;

			float alpha24 = 0.25f;
			Color matColor13 = star01.renderer.material.color;
			matColor13.a = alpha24;
			star01.renderer.material.color = matColor13;
			float alpha26 = 0.25f;
			Color matColor14 = star02.renderer.material.color;
			matColor14.a = alpha26;
			star02.renderer.material.color = matColor14;
			float alpha28 = 0.25f;
			Color matColor15 = star03.renderer.material.color;
			matColor15.a = alpha28;
			star03.renderer.material.color = matColor15;
			float alpha30 = 0.25f;
			Color matColor16 = star05.renderer.material.color;
			matColor16.a = alpha30;
			star05.renderer.material.color = matColor16;
			float alpha32 = 0.25f;
			Color matColor17 = star06.renderer.material.color;
			matColor17.a = alpha32;
			star06.renderer.material.color = matColor17;
			float alpha34 = 0.25f;
			Color matColor18 = star07.renderer.material.color;
			matColor18.a = alpha34;
			star07.renderer.material.color = matColor18;
		}
		else if(totalStars == 7)
		{
			star01.active = true;
			star02.active = true;
			star03.active = true;
			star04.active = true;
			star05.active = true;
			star06.active = true;
			star07.active = true;

			float alpha36 = 0.25f;
			Color matColor19 = star01.renderer.material.color;
			matColor19.a = alpha36;
			star01.renderer.material.color = matColor19;
			float alpha38 = 0.25f;
			Color matColor20 = star02.renderer.material.color;
			matColor20.a = alpha38;
			star02.renderer.material.color = matColor20;
			float alpha40 = 0.25f;
			Color matColor21 = star03.renderer.material.color;
			matColor21.a = alpha40;
			star03.renderer.material.color = matColor21;
			float alpha42 = 0.25f;
			Color matColor22 = star04.renderer.material.color;
			matColor22.a = alpha42;
			star04.renderer.material.color = matColor22;
			float alpha44 = 0.25f;
			Color matColor23 = star05.renderer.material.color;
			matColor23.a = alpha44;
			star05.renderer.material.color = matColor23;
			float alpha46 = 0.25f;
			Color matColor24 = star06.renderer.material.color;
			matColor24.a = alpha46;
			star06.renderer.material.color = matColor24;
			float alpha48 = 0.25f;
			Color matColor25 = star07.renderer.material.color;
			matColor25.a = alpha48;
			star07.renderer.material.color = matColor25;
		}

		// Earned stars use the same slot pattern as a layout of that count, set to alpha 1 with
		// their glint on. Example: totalStars 4 and stars 2 shows 2, 3, 5, 6 dim, then lights 3
		// and 5 with blik03 and blik05. A stars value of 0 or above 7 lights none.
		if(stars == 1)
		{
			float alpha50 = 1f;
			Color matColor26 = star04.renderer.material.color;
			matColor26.a = alpha50;
			star04.renderer.material.color = matColor26;
			blik04.active = true;
		}
		else if(stars == 2)
		{
			float alpha52 = 1f;
			Color matColor27 = star03.renderer.material.color;
			matColor27.a = alpha52;
			star03.renderer.material.color = matColor27;
			blik03.active = true;

			float alpha54 = 1f;
			Color matColor28 = star05.renderer.material.color;
			matColor28.a = alpha54;
			star05.renderer.material.color = matColor28;
			blik05.active = true;
		}
		else if(stars == 3)
		{
			float alpha56 = 1f;
			Color matColor29 = star03.renderer.material.color;
			matColor29.a = alpha56;
			star03.renderer.material.color = matColor29;
			blik03.active = true;

			float alpha58 = 1f;
			Color matColor30 = star04.renderer.material.color;
			matColor30.a = alpha58;
			star04.renderer.material.color = matColor30;
			blik04.active = true;

			float alpha60 = 1f;
			Color matColor31 = star05.renderer.material.color;
			matColor31.a = alpha60;
			star05.renderer.material.color = matColor31;
			blik05.active = true;
		}
		else if(stars == 4)
		{
			float alpha62 = 1f;
			Color matColor32 = star02.renderer.material.color;
			matColor32.a = alpha62;
			star02.renderer.material.color = matColor32;
			blik02.active = true;

			float alpha64 = 1f;
			Color matColor33 = star03.renderer.material.color;
			matColor33.a = alpha64;
			star03.renderer.material.color = matColor33;
			blik03.active = true;

			float alpha66 = 1f;
			Color matColor34 = star05.renderer.material.color;
			matColor34.a = alpha66;
			star05.renderer.material.color = matColor34;
			blik05.active = true;

			float alpha68 = 1f;
			Color matColor35 = star06.renderer.material.color;
			matColor35.a = alpha68;
			star06.renderer.material.color = matColor35;
			blik06.active = true;
		}
		else if(stars == 5)
		{
			float alpha70 = 1f;
			Color matColor36 = star02.renderer.material.color;
			matColor36.a = alpha70;
			star02.renderer.material.color = matColor36;
			blik02.active = true;

			float alpha72 = 1f;
			Color matColor37 = star03.renderer.material.color;
			matColor37.a = alpha72;
			star03.renderer.material.color = matColor37;
			blik03.active = true;

			float alpha74 = 1f;
			Color matColor38 = star04.renderer.material.color;
			matColor38.a = alpha74;
			star04.renderer.material.color = matColor38;
			blik04.active = true;

			float alpha76 = 1f;
			Color matColor39 = star05.renderer.material.color;
			matColor39.a = alpha76;
			star05.renderer.material.color = matColor39;
			blik05.active = true;

			float alpha78 = 1f;
			Color matColor40 = star06.renderer.material.color;
			matColor40.a = alpha78;
			star06.renderer.material.color = matColor40;
			blik06.active = true;
		}
		else if(stars == 6)
		{
			float alpha80 = 1f;
			Color matColor41 = star01.renderer.material.color;
			matColor41.a = alpha80;
			star01.renderer.material.color = matColor41;
			blik01.active = true;

			float alpha82 = 1f;
			Color matColor42 = star02.renderer.material.color;
			matColor42.a = alpha82;
			star02.renderer.material.color = matColor42;
			blik02.active = true;

			float alpha84 = 1f;
			Color matColor43 = star03.renderer.material.color;
			matColor43.a = alpha84;
			star03.renderer.material.color = matColor43;
			blik03.active = true;

			float alpha86 = 1f;
			Color matColor44 = star05.renderer.material.color;
			matColor44.a = alpha86;
			star05.renderer.material.color = matColor44;
			blik05.active = true;

			float alpha88 = 1f;
			Color matColor45 = star06.renderer.material.color;
			matColor45.a = alpha88;
			star06.renderer.material.color = matColor45;
			blik06.active = true;

			float alpha90 = 1f;
			Color matColor46 = star07.renderer.material.color;
			matColor46.a = alpha90;
			star07.renderer.material.color = matColor46;
			blik07.active = true;
		}
		else if(stars == 7)
		{
			float alpha92 = 1f;
			Color matColor47 = star01.renderer.material.color;
			matColor47.a = alpha92;
			star01.renderer.material.color = matColor47;
			blik01.active = true;

			float alpha94 = 1f;
			Color matColor48 = star02.renderer.material.color;
			matColor48.a = alpha94;
			star02.renderer.material.color = matColor48;
			blik02.active = true;

			float alpha96 = 1f;
			Color matColor49 = star03.renderer.material.color;
			matColor49.a = alpha96;
			star03.renderer.material.color = matColor49;
			blik03.active = true;

			float alpha98 = 1f;
			Color matColor50 = star04.renderer.material.color;
			matColor50.a = alpha98;
			star04.renderer.material.color = matColor50;
			blik04.active = true;

			float alpha100 = 1f;
			Color matColor51 = star05.renderer.material.color;
			matColor51.a = alpha100;
			star05.renderer.material.color = matColor51;
			blik05.active = true;

			float alpha102 = 1f;
			Color matColor52 = star06.renderer.material.color;
			matColor52.a = alpha102;
			star06.renderer.material.color = matColor52;
			blik06.active = true;

			float alpha104 = 1f;
			Color matColor53 = star07.renderer.material.color;
			matColor53.a = alpha104;
			star07.renderer.material.color = matColor53;
			blik07.active = true;
		}
	}

    /// <summary>
    /// The angle comes from absolute real time, not an increment, so rotatingStuff turns at -100
    /// degrees per second whatever the frame rate and keeps turning while timeScale is 0; at 1.8 s
    /// z is -180.
    /// </summary>
    public virtual void LateUpdate()
    {
        float time = Time.realtimeSinceStartup;

        float z = time * -100;
        Vector3 vector = rotatingStuff.transform.eulerAngles;
        vector.z = z;
		rotatingStuff.transform.eulerAngles = vector;
    }
	
	public virtual void Update ()
	{
		int frame = 0;
		// Before PlayLevelEnd, animStartTime is 0, so this is the time since startup.
		float now = Time.realtimeSinceStartup - animStartTime;
		foreach (AnimationState animationState in animation)
		{
			// Each state is placed at the elapsed time by hand, because timeScale 0 stops normal
			// playback.
			animationState.time = now;
			// The end test uses the current default clip's length for every state. In Loop mode
			// the origin resets so the next frame starts from 0; otherwise playback stops, which
			// the IsPlaying checks below then see.
			if (!(animationState.time < animation.clip.length))
			{
				if (animation.wrapMode == WrapMode.Loop)
				{
					animStartTime = Time.realtimeSinceStartup;
					continue;
				}
				animation.Stop();
			}
		}
		// Applies the poses for the times set in this frame.
		animation.Sample();
		if (animationPlayed)
		{
			return;
		}
		if (animationPlaying)
		{
			// Once the state named idle has stopped, the loop clip takes over: eyes reset to open,
			// clip and wrap mode swapped, clock restarted, and animationPlayed set so this runs
			// only once.
			if (!animation.IsPlaying("idle"))
			{
                eyesOpen1.renderer.enabled = true;
                eyesOpen2.renderer.enabled = true;
                eyesClosed1.renderer.enabled = false;
                eyesClosed2.renderer.enabled = false;
				
				animation.clip = loopAnimationClip;
				animation.Play(loopAnimationClip.name);
				animation.wrapMode = WrapMode.Loop;

				animationPlayed = true;

				animStartTime = Time.realtimeSinceStartup;
				
				lastRotatingStuffZRotation = rotatingStuff.transform.eulerAngles.z;
			}
			
			else
			{
				// Frame index from idle's time and the default clip's frame rate; checked throws
				// OverflowException outside int range. At 30 fps, 0.5 s gives frame 15 (closed),
				// 1.2 s gives 36 (open), 2.0 s gives 60 (closed); past 70 the eyes keep their last
				// state.
				frame = checked((int)(animation["idle"].time * animation.clip.frameRate));
				if (frame >= 0 && frame <= 20)
				{
					eyesOpen1.renderer.enabled = false;
        			eyesOpen2.renderer.enabled = false;
	        		eyesClosed1.renderer.enabled = true;
		        	eyesClosed2.renderer.enabled = true;
				}
				else if (frame > 20 && frame <= 50)
				{
					eyesOpen1.renderer.enabled = true;
        			eyesOpen2.renderer.enabled = true;
	        		eyesClosed1.renderer.enabled = false;
		        	eyesClosed2.renderer.enabled = false;				
				}
				else if (frame >= 51 && frame <= 70)
				{
					eyesOpen1.renderer.enabled = false;
        			eyesOpen2.renderer.enabled = false;
	        		eyesClosed1.renderer.enabled = true;
		        	eyesClosed2.renderer.enabled = true;
				}
			}
		}
		else if (!initialAnimationPlayback && !animation.isPlaying)
		{
			// Reached only before any level end: the first frame the Animation component is idle
			// marks initial playback done and hides the screen, and the flag keeps this from
			// running again.
			initialAnimationPlayback = true;
			animationPlayed = false;
			MakeVisible(false);
		}
	}

	public virtual bool isInitialAnimationPlaybackFinished()
	{
		return initialAnimationPlayback;
	}
	
	public virtual bool isAnimationPlayed()
	{
		return animationPlayed;
	}
	
	/// <summary>
	/// PlayLevelEnd left timeScale at 0, and that value carries into the next scene, so it is reset
	/// first.
	/// </summary>
	public virtual void loadLevel(int levelIndex)
	{
		Time.timeScale = 1;
		Application.LoadLevel(levelIndex);
	}
}

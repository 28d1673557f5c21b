using System;
using UnityEngine;

[Serializable]
public class AnimSuperb : MonoBehaviour
{
	public GameObject[] bgLayer;
	public GameObject[] midLayer;
	public GameObject[] fgLayer;

	public Camera cam;

    public GameObject star01;
    public GameObject star02;
    public GameObject star03;
    public GameObject star04;
    public GameObject star05;
    public GameObject star06;
    public GameObject star07;
	
    public GameObject blik01;
    public GameObject blik02;
    public GameObject blik03;
    public GameObject blik04;
    public GameObject blik05;
    public GameObject blik06;
    public GameObject blik07;
	
	public AnimationClip loopAnimationClip;
	
	public GameObject eyesOpen1;
	public GameObject eyesOpen2;
	public GameObject eyesClosed1;
	public GameObject eyesClosed2;
	
	public GameObject rotatingStuff;
	
	private bool initialAnimationPlayback;
	private bool animationPlaying;
	private bool animationPlayed;
	
	private float lastRotatingStuffZRotation;
	
	private Vector3 initialPos;
	private float animStartTime;
	private float lastTimeScale = 1.0f;
	
	void Start ()
	{
        Debug.Log("START");
		
		float time = Time.realtimeSinceStartup;

		initialAnimationPlayback = false;
		animationPlaying = false;
		animationPlayed = false;
			
		SetupLayers();

        eyesOpen1.renderer.enabled = true;
        eyesOpen2.renderer.enabled = true;
        eyesClosed1.renderer.enabled = false;
        eyesClosed2.renderer.enabled = false;

        initialPos = transform.position;
		MakeVisible(false);
	}
	
	public virtual void SetupLayers()
	{
        int i = 0;
		for (int length2 = bgLayer.Length; i < length2; i++)
		{
            if(bgLayer[i].renderer)
				bgLayer[i].renderer.material.renderQueue = 3001;
		}
		int j = 0;
		for (int length3 = midLayer.Length; j < length3; j++)
		{
			if (midLayer[j].renderer)
				midLayer[j].renderer.material.renderQueue = 3002;
		}
        int k = 0;
		for (int length4 = fgLayer.Length; k < length4; k++)
		{
			if ((bool)fgLayer[k].renderer)
				fgLayer[k].renderer.sharedMaterial.renderQueue = 3003;
		}
	}
	
	public virtual void MakeVisible(bool flag)
	{
        AudioListener audioListener = (AudioListener)cam.GetComponent(typeof(AudioListener));
		AudioListener audioListener2 = (AudioListener)Camera.main.GetComponent(typeof(AudioListener));
		if (flag)
		{
			Camera.main.enabled = false;
			audioListener2.enabled = false;
			cam.enabled = true;
			audioListener.enabled = true;
			transform.position = initialPos;
		}
		else
		{
			cam.enabled = false;
			audioListener.enabled = false;
			Vector3 position = transform.position;
			float y;
			position.y = (y = -1000);
			Vector3 vector;
            transform.position = (vector = position);
			audioListener2.enabled = true;
			Camera.main.enabled = true;
		}
	}

	public virtual void PlayLevelEnd(int stars, int totalStars)
	{
		MakeVisible(true);

		animation.Play();
		audio.Play();
		
		animationPlaying = true;
		
		SetupLayers();

		animStartTime = Time.realtimeSinceStartup;

		lastTimeScale = Time.timeScale;
		Time.timeScale = 0;

		blik01.active = (star01.active = false);
		blik02.active = (star02.active = false);
		blik03.active = (star03.active = false);
		blik04.active = (star04.active = false);
		blik05.active = (star05.active = false);
		blik06.active = (star06.active = false);
        blik07.active = (star07.active = false);

		if(totalStars == 3)
		{
			star03.active = true;
			star04.active = true;
			star05.active = true;

			float alpha = 0.25f;
			Color matColor = star03.renderer.material.color;
			float alpha1;
            matColor.a = (alpha1 = alpha);
			Color color;
			star03.renderer.material.color = (color = matColor);
			float alpha2 = 0.25f;
			Color matColor2 = star04.renderer.material.color;
			float alpha3;
			matColor2.a = (alpha3 = alpha2);
			Color color2;
			star04.renderer.material.color = (color2 = matColor2);
			float alpha4 = 0.25f;
			Color matColor3 = star05.renderer.material.color;
			float alpha5;
			matColor3.a = (alpha5 = alpha4);
			Color color3;
			star05.renderer.material.color = (color3 = matColor3);
		}
		else if(totalStars == 4)
		{
			star02.active = true;
			star03.active = true;
			star05.active = true;
			star06.active = true;

			float alpha6 = 0.25f;
			Color matColor4 = star02.renderer.material.color;
			float alpha7;
			matColor4.a = (alpha7 = alpha6);
			Color color4;
			star02.renderer.material.color = (color4 = matColor4);
			float alpha8 = 0.25f;
			Color matColor5 = star03.renderer.material.color;
			float alpha9;
			matColor5.a = (alpha9 = alpha8);
			Color color5;
			star03.renderer.material.color = (color5 = matColor5);
			float alpha10 = 0.25f;
			Color matColor6 = star05.renderer.material.color;
			float alpha11;
			matColor6.a = (alpha11 = alpha10);
			Color color6;
			star05.renderer.material.color = (color6 = matColor6);
			float alpha12 = 0.25f;
			Color matColor7 = star06.renderer.material.color;
			float alpha13;
			matColor7.a = (alpha13 = alpha12);
			Color color7;
			star06.renderer.material.color = (color7 = matColor7);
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
			float alpha15;
			matColor8.a = (alpha15 = alpha14);
			Color color8;
			star02.renderer.material.color = (color8 = matColor8);
			float alpha16 = 0.25f;
			Color matColor9 = star03.renderer.material.color;
			float alpha17;
			matColor9.a = (alpha17 = alpha16);
			Color color9;
			star03.renderer.material.color = (color9 = matColor9);
			float alpha18 = 0.25f;
			Color matColor10 = star04.renderer.material.color;
			float alpha19;
			matColor10.a = (alpha19 = alpha18);
			Color color10;
			star04.renderer.material.color = (color10 = matColor10);
			float alpha20 = 0.25f;
			Color matColor11 = star05.renderer.material.color;
			float alpha21;
			matColor11.a = (alpha21 = alpha20);
			Color color11;
			star05.renderer.material.color = (color11 = matColor11);
			float alpha22 = 0.25f;
			Color matColor12 = star06.renderer.material.color;
			float alpha23;
			matColor12.a = (alpha23 = alpha22);
			Color color12;
			star06.renderer.material.color = (color12 = matColor12);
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
			float alpha25;
			matColor13.a = (alpha25 = alpha24);
			Color color13;
			star01.renderer.material.color = (color13 = matColor13);
			float alpha26 = 0.25f;
			Color matColor14 = star02.renderer.material.color;
			float alpha27;
			matColor14.a = (alpha27 = alpha26);
			Color color14;
			star02.renderer.material.color = (color14 = matColor14);
			float alpha28 = 0.25f;
			Color matColor15 = star03.renderer.material.color;
			float alpha29;
			matColor15.a = (alpha29 = alpha28);
			Color color15;
			star03.renderer.material.color = (color15 = matColor15);
			float alpha30 = 0.25f;
			Color matColor16 = star05.renderer.material.color;
			float alpha31;
			matColor16.a = (alpha31 = alpha30);
			Color color16;
			star05.renderer.material.color = (color16 = matColor16);
			float alpha32 = 0.25f;
			Color matColor17 = star06.renderer.material.color;
			float alpha33;
			matColor17.a = (alpha33 = alpha32);
			Color color17;
			star06.renderer.material.color = (color17 = matColor17);
			float alpha34 = 0.25f;
			Color matColor18 = star07.renderer.material.color;
			float alpha35;
			matColor18.a = (alpha35 = alpha34);
			Color color18;
			star07.renderer.material.color = (color18 = matColor18);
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
			float alpha37;
			matColor19.a = (alpha37 = alpha36);
			Color color19;
			star01.renderer.material.color = (color19 = matColor19);
			float alpha38 = 0.25f;
			Color matColor20 = star02.renderer.material.color;
			float alpha39;
			matColor20.a = (alpha39 = alpha38);
			Color color20;
			star02.renderer.material.color = (color20 = matColor20);
			float alpha40 = 0.25f;
			Color matColor21 = star03.renderer.material.color;
			float alpha41;
			matColor21.a = (alpha41 = alpha40);
			Color color21;
			star03.renderer.material.color = (color21 = matColor21);
			float alpha42 = 0.25f;
			Color matColor22 = star04.renderer.material.color;
			float alpha43;
			matColor22.a = (alpha43 = alpha42);
			Color color22;
			star04.renderer.material.color = (color22 = matColor22);
			float alpha44 = 0.25f;
			Color matColor23 = star05.renderer.material.color;
			float alpha45;
			matColor23.a = (alpha45 = alpha44);
			Color color23;
			star05.renderer.material.color = (color23 = matColor23);
			float alpha46 = 0.25f;
			Color matColor24 = star06.renderer.material.color;
			float alpha47;
			matColor24.a = (alpha47 = alpha46);
			Color color24;
			star06.renderer.material.color = (color24 = matColor24);
			float alpha48 = 0.25f;
			Color matColor25 = star07.renderer.material.color;
			float alpha49;
			matColor25.a = (alpha49 = alpha48);
			Color color25;
			star07.renderer.material.color = (color25 = matColor25);
		}

		if(stars == 1)
		{
			float alpha50 = 1f;
			Color matColor26 = star04.renderer.material.color;
			float alpha51;
			matColor26.a = (alpha51 = alpha50);
			Color color26;
			star04.renderer.material.color = (color26 = matColor26);
			blik04.active = true;
		}
		else if(stars == 2)
		{
			float alpha52 = 1f;
			Color matColor27 = star03.renderer.material.color;
			float alpha53;
			matColor27.a = (alpha53 = alpha52);
			Color color27;
			star03.renderer.material.color = (color27 = matColor27);
			blik03.active = true;

			float alpha54 = 1f;
			Color matColor28 = star05.renderer.material.color;
			float alpha55;
			matColor28.a = (alpha55 = alpha54);
			Color color28;
			star05.renderer.material.color = (color28 = matColor28);
			blik05.active = true;
		}
		else if(stars == 3)
		{
			float alpha56 = 1f;
			Color matColor29 = star03.renderer.material.color;
			float alpha57;
			matColor29.a = (alpha57 = alpha56);
			Color color29;
			star03.renderer.material.color = (color29 = matColor29);
			blik03.active = true;

			float alpha58 = 1f;
			Color matColor30 = star04.renderer.material.color;
			float alpha59;
			matColor30.a = (alpha59 = alpha58);
			Color color30;
			star04.renderer.material.color = (color30 = matColor30);
			blik04.active = true;

			float alpha60 = 1f;
			Color matColor31 = star05.renderer.material.color;
			float alpha61;
			matColor31.a = (alpha61 = alpha60);
			Color color31;
			star05.renderer.material.color = (color31 = matColor31);
			blik05.active = true;
		}
		else if(stars == 4)
		{
			float alpha62 = 1f;
			Color matColor32 = star02.renderer.material.color;
			float alpha63;
			matColor32.a = (alpha63 = alpha62);
			Color color32;
			star02.renderer.material.color = (color32 = matColor32);
			blik02.active = true;

			float alpha64 = 1f;
			Color matColor33 = star03.renderer.material.color;
			float alpha65;
			matColor33.a = (alpha65 = alpha64);
			Color color33;
			star03.renderer.material.color = (color33 = matColor33);
			blik03.active = true;

			float alpha66 = 1f;
			Color matColor34 = star05.renderer.material.color;
			float alpha67;
			matColor34.a = (alpha67 = alpha66);
			Color color34;
			star05.renderer.material.color = (color34 = matColor34);
			blik05.active = true;

			float alpha68 = 1f;
			Color matColor35 = star06.renderer.material.color;
			float alpha69;
			matColor35.a = (alpha69 = alpha68);
			Color color35;
			star06.renderer.material.color = (color35 = matColor35);
			blik06.active = true;
		}
		else if(stars == 5)
		{
			float alpha70 = 1f;
			Color matColor36 = star02.renderer.material.color;
			float alpha71;
			matColor36.a = (alpha71 = alpha70);
			Color color36;
			star02.renderer.material.color = (color36 = matColor36);
			blik02.active = true;

			float alpha72 = 1f;
			Color matColor37 = star03.renderer.material.color;
			float alpha73;
			matColor37.a = (alpha73 = alpha72);
			Color color37;
			star03.renderer.material.color = (color37 = matColor37);
			blik03.active = true;

			float alpha74 = 1f;
			Color matColor38 = star04.renderer.material.color;
			float alpha75;
			matColor38.a = (alpha75 = alpha74);
			Color color38;
			star04.renderer.material.color = (color38 = matColor38);
			blik04.active = true;

			float alpha76 = 1f;
			Color matColor39 = star05.renderer.material.color;
			float alpha77;
			matColor39.a = (alpha77 = alpha76);
			Color color39;
			star05.renderer.material.color = (color39 = matColor39);
			blik05.active = true;

			float alpha78 = 1f;
			Color matColor40 = star06.renderer.material.color;
			float alpha79;
			matColor40.a = (alpha79 = alpha78);
			Color color40;
			star06.renderer.material.color = (color40 = matColor40);
			blik06.active = true;
		}
		else if(stars == 6)
		{
			float alpha80 = 1f;
			Color matColor41 = star01.renderer.material.color;
			float alpha81;
			matColor41.a = (alpha81 = alpha80);
			Color color41;
			star01.renderer.material.color = (color41 = matColor41);
			blik01.active = true;

			float alpha82 = 1f;
			Color matColor42 = star02.renderer.material.color;
			float alpha83;
			matColor42.a = (alpha83 = alpha82);
			Color color42;
			star02.renderer.material.color = (color42 = matColor42);
			blik02.active = true;

			float alpha84 = 1f;
			Color matColor43 = star03.renderer.material.color;
			float alpha85;
			matColor43.a = (alpha85 = alpha84);
			Color color43;
			star03.renderer.material.color = (color43 = matColor43);
			blik03.active = true;

			float alpha86 = 1f;
			Color matColor44 = star05.renderer.material.color;
			float alpha87;
			matColor44.a = (alpha87 = alpha86);
			Color color44;
			star05.renderer.material.color = (color44 = matColor44);
			blik05.active = true;

			float alpha88 = 1f;
			Color matColor45 = star06.renderer.material.color;
			float alpha89;
			matColor45.a = (alpha89 = alpha88);
			Color color45;
			star06.renderer.material.color = (color45 = matColor45);
			blik06.active = true;

			float alpha90 = 1f;
			Color matColor46 = star07.renderer.material.color;
			float alpha91;
			matColor46.a = (alpha91 = alpha90);
			Color color46;
			star07.renderer.material.color = (color46 = matColor46);
			blik07.active = true;
		}
		else if(stars == 7)
		{
			float alpha92 = 1f;
			Color matColor47 = star01.renderer.material.color;
			float alpha93;
			matColor47.a = (alpha93 = alpha92);
			Color color47;
			star01.renderer.material.color = (color47 = matColor47);
			blik01.active = true;

			float alpha94 = 1f;
			Color matColor48 = star02.renderer.material.color;
			float alpha95;
			matColor48.a = (alpha95 = alpha94);
			Color color48;
			star02.renderer.material.color = (color48 = matColor48);
			blik02.active = true;

			float alpha96 = 1f;
			Color matColor49 = star03.renderer.material.color;
			float alpha97;
			matColor49.a = (alpha97 = alpha96);
			Color color49;
			star03.renderer.material.color = (color49 = matColor49);
			blik03.active = true;

			float alpha98 = 1f;
			Color matColor50 = star04.renderer.material.color;
			float alpha99;
			matColor50.a = (alpha99 = alpha98);
			Color color50;
			star04.renderer.material.color = (color50 = matColor50);
			blik04.active = true;

			float alpha100 = 1f;
			Color matColor51 = star05.renderer.material.color;
			float alpha101;
			matColor51.a = (alpha101 = alpha100);
			Color color51;
			star05.renderer.material.color = (color51 = matColor51);
			blik05.active = true;

			float alpha102 = 1f;
			Color matColor52 = star06.renderer.material.color;
			float alpha103;
			matColor52.a = (alpha103 = alpha102);
			Color color52;
			star06.renderer.material.color = (color52 = matColor52);
			blik06.active = true;

			float alpha104 = 1f;
			Color matColor53 = star07.renderer.material.color;
			float alpha105;
			matColor53.a = (alpha105 = alpha104);
			Color color53;
			star07.renderer.material.color = (color53 = matColor53);
			blik07.active = true;
		}
	}

    public virtual void LateUpdate()
    {
        float time = Time.realtimeSinceStartup;

        float z = time * -100;
        Vector3 vector = rotatingStuff.transform.eulerAngles;
        float z2;
        vector.z = (z2 = z);
		Vector3 vector2;
		rotatingStuff.transform.eulerAngles = (vector2 = vector);
    }
	
	public virtual void Update ()
	{
		int num = 0;
		float now = Time.realtimeSinceStartup - animStartTime;
		foreach (AnimationState animationState in animation)
		{
			animationState.time = now;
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
		animation.Sample();
		if (animationPlayed)
		{
			return;
		}
		if (animationPlaying)
		{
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
				num = checked((int)(animation["idle"].time * animation.clip.frameRate));
				if (num >= 0 && num <= 20)
				{
					eyesOpen1.renderer.enabled = false;
        			eyesOpen2.renderer.enabled = false;
	        		eyesClosed1.renderer.enabled = true;
		        	eyesClosed2.renderer.enabled = true;
				}
				else if (num > 20 && num <= 50)
				{
					eyesOpen1.renderer.enabled = true;
        			eyesOpen2.renderer.enabled = true;
	        		eyesClosed1.renderer.enabled = false;
		        	eyesClosed2.renderer.enabled = false;				
				}
				else if (num >= 51 && num <= 70)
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
	
	public virtual void loadLevel(int levelIndex)
	{
		Time.timeScale = 1;
		Application.LoadLevel(levelIndex);
	}
}

/*
 * Drives the player in a Unity scene. Update reads touch or keyboard input into flags, finds the
 * nearest object tagged "Bongo", moves a decorated head onto it, and aims a compass. FixedUpdate
 * uses the same flags and target to pull the rigidbody toward that object, slide it around its
 * surface or steer it in the air, and then clears the one-shot left flag. Collision callbacks
 * track which Bongo is touched and when a landing happens. Poke and LifeCollected change the life
 * counter shown on screen, and a life of zero fades the screen out and reloads the level. Update
 * handles pausing through Time.timeScale, and OnGUI draws a loading texture before the main menu
 * is loaded.
 */
using UnityEngine;
using System;
using System.Collections;
 
// Hero script control the player
[Serializable]
public class Hero : MonoBehaviour {
	/// <summary>
	/// When 0, holding a touch (space in the editor) means "right" and releasing means "left". Any
	/// other value inverts this: right holds while nothing is touched, and left fires when a touch
	/// begins.
	/// </summary>
	public int interfaceType;
	public float maxVelocity;
	public float pullStrength;
	public float liftStrength;
	public float shiftStrength;
	/// <summary>
	/// Set in Start to 1 plus the number of set bits in the saved lives bitfield. For example, a
	/// bitfield of 0b1011 gives 4.
	/// </summary>
	private int life;
	public Transform myTransform;
	public Texture2D loadingTex;
	/// <summary>
	/// The Bongo the hero is pulled toward. While touching is set, Update makes this equal to
	/// touching.
	/// </summary>
	private GameObject closest;
	/// <summary>
	/// The Bongo currently in contact, or null while airborne.
	/// </summary>
	private GameObject touching;
	/// <summary>
	/// True until the first left event. While it is true, _right is forced on and air steering,
	/// landing detection and rebounce are skipped.
	/// </summary>
	private bool firstJump;
	/// <summary>
	/// Both timers count down in FixedUpdate. OffBlast sets them.
	/// </summary>
	private float disablePullForTime;
	private float disableAirShiftForTime;
	private GameObject compass;
	private GameObject aura;
	private Home home;
	private GameObject head;
	private GameObject face;
	private GameObject eyes;
	private GameObject brows;
	private DisplayCount displayLives;
	private DisplayTime displayHeight;
	private GameObject pauseWindow;
	private GameObject darkWall;
	private float pokeCoolDown;
	private float maxHeroY;
	private bool justLanded;
	private bool jumpDisabled;
	private bool requiredLoadingScreenRendering;
	private bool menuLoadingScreenRendered;
	/// <summary>
	/// Set by DisconnectFromFalling so that the next Update returns before the target search.
	/// </summary>
	private bool skipOneUpdate;
	public Vector3 dbgP;
	public AudioClip audioLand;
	public AudioClip[] audioHurt;
	public AudioClip[] audioJump;
	public AudioClip audioCollectStar;
	public AudioClip audioOpenPortal;
	public AudioClip audioEnterPortal;
	private int soundCounter;
	private float audioLandCoolDown;
	private bool afterLand;
	private float audioJumpCoolDown;
	private float oldVelocity;
	private bool paused;
	/// <summary>
	/// _right is recomputed on every Update. _left is OR-accumulated across Updates until
	/// FixedUpdate clears it, so a tap between physics steps is not lost.
	/// </summary>
	private bool _right;
	private bool _left;

	public virtual void EnableJumping(bool enable) {
		jumpDisabled = !enable;
	}
	public virtual bool IsTouched() {
		return touching != null;
	}
	/// <summary>
	/// Each n &amp;= n - 1 clears the lowest set bit, so the loop runs once per set bit. For
	/// example, 6 (110) becomes 4, then 0, giving 2.
	/// </summary>
	public virtual int Bitcount(int n) {
		var c = 0;
		for (; n != 0; n &= n - 1) {
			++c;
		}
		return c;
	}
	/// <summary>
	/// The DisplayLives object, the Head object and the Pause and Fadeout walls must exist, because
	/// they are used later without null checks.
	/// </summary>
	public virtual void Start() {
		myTransform = transform;
		life = 1 + Bitcount(PlayerPrefs.GetInt("LivesCollectedBitfield", 0));
		GameObject obj = null;
		audio.volume = PlayerPrefs.GetFloat("MusicVolume", 0.5F);
		firstJump = true;
		compass = GameObject.Find("/__LEVEL_SETUP/Compass");
		if (compass) {
			compass.renderer.enabled = false;
		}
		aura = GameObject.Find("/__LEVEL_SETUP/Aura");
		if (aura) {
			aura.renderer.enabled = false;
		}
		if (GameObject.FindWithTag("Finish")) {
			home = GameObject.FindWithTag("Finish").GetComponent(typeof(Home)) as Home;
		}
		head = GameObject.Find("/__LEVEL_SETUP/Head");
		face = GameObject.Find("/__LEVEL_SETUP/Head/Face");
		brows = GameObject.Find("/__LEVEL_SETUP/Head/Brows");
		eyes = GameObject.Find("/__LEVEL_SETUP/Head/Face/Eyes");
		obj = GameObject.Find("/__LEVEL_SETUP/InGameDisplay/DisplayLives");
		displayLives = obj.GetComponent(typeof(DisplayCount)) as DisplayCount;
		obj = GameObject.Find("/__LEVEL_SETUP/InGameDisplay/DisplayHeight");
		if (obj) {
			displayHeight = obj.GetComponent(typeof(DisplayTime)) as DisplayTime;
		}
		pauseWindow = GameObject.Find("/__LEVEL_SETUP/Wall/Pause");
		darkWall = GameObject.Find("/__LEVEL_SETUP/Wall/Fadeout");
		if (pauseWindow) {
			// Queue 3003 draws these after Unity's default transparent queue (3000). The trail is
			// set to 2999 below, so it draws before them.
			pauseWindow.renderer.material.renderQueue = 3003;
		}
		if (darkWall) {
			darkWall.renderer.material.renderQueue = 3003;
		}
		displayLives.count = life;
		head.SetActiveRecursively(false);
		ShowPauseWindow(false);
		StartCoroutine_Auto(ShowDarkWall(false));
		var tr = gameObject.GetComponent(typeof(TrailRenderer)) as TrailRenderer;
		if (tr) {
			tr.material.renderQueue = 2999;
		}
		AudioEnterPortal();
		myTransform.localScale = Vector3.one*0.5F;
		requiredLoadingScreenRendering = false;
		menuLoadingScreenRendered = false;
		skipOneUpdate = false;
	}
	/// <summary>
	/// afterLand is set even when the cooldown silences the clip, so the next jump can still play
	/// its sound.
	/// </summary>
	public virtual void AudioLand() {
		afterLand = true;
		if (audioLandCoolDown > 0) {
			return;
		}
		AudioSource.PlayClipAtPoint(audioLand, myTransform.position);
		audioLandCoolDown = 0.75F;
	}
	public virtual void AudioHurt() {
		// soundCounter is shared by every sound method, so the clip chosen here depends on all
		// earlier sounds, not only on earlier hurts.
		AudioSource.PlayClipAtPoint(audioHurt[soundCounter%audioHurt.Length], myTransform.position);
		soundCounter += 1;
	}
	/// <summary>
	/// A jump sound needs an expired jump cooldown and a landing since the last jump. It also sets
	/// the land cooldown to 1 s, so a landing right after a jump stays silent.
	/// </summary>
	public virtual void AudioJump() {
		if (audioJumpCoolDown > 0) {
			return;
		}
		if (!afterLand) {
			return;
		}
		AudioSource.PlayClipAtPoint(audioJump[soundCounter%audioJump.Length], myTransform.position);
		audioJumpCoolDown = 0.35F;
		audioLandCoolDown = 1.0F;
		afterLand = false;
		soundCounter += 1;
	}
	public virtual void AudioCollectStar() {
		AudioSource.PlayClipAtPoint(audioCollectStar, myTransform.position);
		soundCounter += 1;
	}
	public virtual void AudioCollectLife() {
		AudioSource.PlayClipAtPoint(audioCollectStar, myTransform.position);
		soundCounter += 1;
	}
	public virtual void AudioOpenPortal() {
		AudioSource.PlayClipAtPoint(audioOpenPortal, myTransform.position);
		soundCounter += 1;
	}
	public virtual void AudioEnterPortal() {
		AudioSource.PlayClipAtPoint(audioEnterPortal, myTransform.position);
	}
	public virtual void ShowPauseWindow(bool state) {
		var items = pauseWindow.GetComponentsInChildren(typeof(Renderer));
		foreach (Component r in items) {
			((Renderer)r).enabled = state;
		}
	}
	/// <summary>
	/// With state false, this only hides the renderers and ends. With state true, it raises alpha
	/// by deltaTime each frame, so the fade takes about one second. The change goes to
	/// sharedMaterial, so every user of that material fades too.
	/// </summary>
	public virtual IEnumerator ShowDarkWall(bool state) {
		var items = darkWall.GetComponentsInChildren(typeof(Renderer));
		foreach (Component r in items) {
			((Renderer)r).enabled = state;
		}
		if (state) {
			var alpha = 0.0F;
			while (alpha < 1.0F) {
				var newAlpha = Mathf.Clamp01(alpha);
				var oldColor = darkWall.renderer.sharedMaterial.color;
				oldColor.a = newAlpha;
				darkWall.renderer.sharedMaterial.color = oldColor;
				alpha += Time.deltaTime;
				print("w "+alpha);
				yield return null;
			}
		}
	}
	/// <summary>
	/// Damage is ignored while pokeCoolDown is running, but the hurt sound still plays. Negative
	/// damage sets life to 0. For example, life 2 with Poke(1) gives 1, and a second Poke(1) within
	/// 0.33 s leaves it at 1. On death, the coroutine saves maxHeroY, waits one frame, starts the
	/// fade, waits 1 s, and reloads the current level.
	/// </summary>
	public virtual IEnumerator Poke(int damage) {
		AudioHurt();
		if (!(pokeCoolDown > 0)) {
			life -= damage;
		}
		if (damage < 0) {
			life = 0;
		}
		if (life <= 0) {
			PlayerPrefs.SetFloat("MaxHeroY", maxHeroY);
			Debug.Log(Application.loadedLevelName);
			Debug.Log(maxHeroY);
			yield return null;
			StartCoroutine_Auto(ShowDarkWall(true));
			yield return new WaitForSeconds(1);
			Application.LoadLevel(Application.loadedLevel);
		}
		displayLives.count = life;
		pokeCoolDown = 0.33F;
	}
	/// <summary>
	/// justLanded is set only when the contact is a different Bongo than the current one, and only
	/// after the first jump.
	/// </summary>
	public virtual void OnCollisionEnter(Collision ci) {
		if (!ci.gameObject.CompareTag("Bongo")) {
			return;
		}
		if (touching != ci.gameObject) {
			if (!firstJump) {
				justLanded = true;
			}
		}
		touching = ci.gameObject;
	}
	public virtual void OnCollisionStay(Collision ci) {
		if (!ci.gameObject.CompareTag("Bongo")) {
			return;
		}
		// Picks up a contact again if touching was cleared while another Bongo is still being
		// touched.
		if (touching == null) {
			touching = ci.gameObject;
		}
	}
	public virtual void OnCollisionExit(Collision ci) {
		if (!ci.gameObject.CompareTag("Bongo")) {
			return;
		}
		// Clears touching no matter which Bongo was left.
		touching = null;
		justLanded = false;
	}
	public virtual void OffBlast() {
		disablePullForTime = 0.33F;
		// Pull is disabled for 0.33 s and air steering for 0.99 s.
		disableAirShiftForTime = disablePullForTime*3;
	}
	public virtual void StarCollected() {
		// If Home's remaining star count is already zero when this runs, the portal sound plays
		// instead of the star sound.
		if (home && home.starsLeftToCollect == 0) {
			AudioOpenPortal();
		}
		else {
			AudioCollectStar();
		}
	}
	public virtual void LifeCollected() {
		life += 1;
		displayLives.count = life;
		AudioCollectLife();
	}
	public virtual void FixedUpdate() {
		// Scales the pull to a 0.02 s step. For example, a deltaTime of 0.01 gives 0.5.
		var stepTimeScale = Time.deltaTime/0.02F;
		maxHeroY = Mathf.Max(maxHeroY, myTransform.position.y);
		if (!(disablePullForTime <= 0)) {
			disablePullForTime -= Time.deltaTime;
		}
		if (!(disableAirShiftForTime <= 0)) {
			disableAirShiftForTime -= Time.deltaTime;
		}
		if (!(pokeCoolDown <= 0)) {
			pokeCoolDown -= Time.deltaTime;
		}
		if (!(audioLandCoolDown <= 0)) {
			audioLandCoolDown -= Time.deltaTime;
		}
		if (!(audioJumpCoolDown <= 0)) {
			audioJumpCoolDown -= Time.deltaTime;
		}
		// Downward velocity loses 10% on each physics step.
		if (!(rigidbody.velocity.y >= 0)) {
			var newV = rigidbody.velocity.y*0.9F;
			var tmp = rigidbody.velocity;
			tmp.y = newV;
			rigidbody.velocity = tmp;
		}
		var v = rigidbody.velocity;
		// Caps speed without changing direction. For example, (3, 4, 0) with maxVelocity 2 becomes
		// (1.2, 1.6, 0).
		if (v.magnitude > maxVelocity) {
			v.Normalize();
			rigidbody.velocity = v*maxVelocity;
		}
		rigidbody.useGravity = !touching;
		rigidbody.angularDrag = touching ? 10 : 0;
		if (closest) {
			// pull is the unit vector from the Bongo to the hero in the XY plane. force turns it
			// 90° clockwise, so for a hero directly above, pull (0, 1) gives force (1, 0).
			var pull = myTransform.position - closest.transform.position;
			pull.z = 0;
			pull.Normalize();
			if (IsRight() && !(disablePullForTime > 0)) {
				rigidbody.AddForce(-pull*pullStrength*stepTimeScale);
			}
			var force = new Vector3(pull.y, -pull.x, 0);
			if (touching && !(disablePullForTime > 0)) {
				v = rigidbody.velocity;
				v.z = 0;
				// A tilt past 0.99 against the current tangential motion cuts velocity to 10%.
				// Tilts past ±1.0 then push along the tangent and add 1.5× pull, which keeps the
				// hero pressed to the surface.
				if (!(Mathf.Abs(GetRightShift()) <= 0.99F)) {
					if (!(GetRightShift()*Vector3.Dot(force, v) >= 0)) {
						rigidbody.velocity = rigidbody.velocity*0.1F;
					}
				}
				if (!(GetRightShift() >= -1.0F)) {
					rigidbody.AddForce(force*-shiftStrength);
					rigidbody.AddForce(-pull*pullStrength*1.5F);
				}
				if (!(GetRightShift() <= 1.0F)) {
					rigidbody.AddForce(force*shiftStrength);
					rigidbody.AddForce(-pull*pullStrength*1.5F);
				}
			}
		}
		var processLeft = false;
		// Air steering applies only when right is not held, the hero is airborne, the first jump
		// is over and the air-shift timer has run out. Each step nudges vx by 0.5×|tilt| and
		// clamps it to half of maxVelocity. For example, with maxVelocity 2, vx 0.7 and tilt 1.2,
		// vx becomes 1.3 and is clamped to 1.0.
		if (!IsRight() && !touching && !firstJump && !(disableAirShiftForTime > 0)) {
			var stepMaxVelocity = maxVelocity*0.5F;
			var stepShiftStrength = 0.5F;
			if (!(GetRightShift() >= -0.5F)) {
				if (!(rigidbody.velocity.x <= -stepMaxVelocity)) {
					var newXVelocityValue = rigidbody.velocity.x - stepShiftStrength*Mathf.Abs(GetRightShift());
					var tmpVector = rigidbody.velocity;
					tmpVector.x = newXVelocityValue;
					rigidbody.velocity = tmpVector;
					var clampedValue = Mathf.Clamp(rigidbody.velocity.x, -stepMaxVelocity, stepMaxVelocity);
					tmpVector = rigidbody.velocity;
					tmpVector.x = clampedValue;
					rigidbody.velocity = tmpVector;
				}
			}
			if (!(GetRightShift() <= 0.5F)) {
				if (!(rigidbody.velocity.x >= stepMaxVelocity)) {
					var newXVelocityValue = rigidbody.velocity.x + stepShiftStrength*Mathf.Abs(GetRightShift());
					var tmpVector = rigidbody.velocity;
					tmpVector.x = newXVelocityValue;
					rigidbody.velocity = tmpVector;
					var clampedValue = Mathf.Clamp(rigidbody.velocity.x, -stepMaxVelocity, stepMaxVelocity);
					tmpVector = rigidbody.velocity;
					tmpVector.x = clampedValue;
					rigidbody.velocity = tmpVector;
				}
			}
			// A tilt inside the dead zone lets horizontal speed decay by 2% per step.
			if (!(Mathf.Abs(GetRightShift()) > 0.5F)) {
				var newXVelocityValue = rigidbody.velocity.x*0.98F;
				var tmpVector = rigidbody.velocity;
				tmpVector.x = newXVelocityValue;
				rigidbody.velocity = tmpVector;
			}
			processLeft = true;
		}
		// The aura is visible exactly while air steering is active.
		if (aura && aura.renderer.enabled != processLeft) {
			aura.renderer.enabled = processLeft;
		}
		if (touching && IsLeft()) {
			touching.SendMessage("OffBlast");
		}
		// After the first jump, a landing while right is not held sends OffBlastRebounce, unless
		// pull is disabled.
		if (!firstJump) {
			if (!IsRight()) {
				if (justLanded) {
					if (!(disablePullForTime > 0)) {
						touching.SendMessage("OffBlastRebounce");
					}
				}
			}
		}
		// Holding right while airborne cancels the air-shift lockout.
		if (!touching) {
			if (!IsLeft()) {
				if (IsRight()) {
					disableAirShiftForTime = 0;
				}
			}
		}
		if (justLanded) {
			AudioLand();
		}
		// Consumed here, so the landing sound plays for one step only.
		justLanded = false;
		if (IsLeft()) {
			firstJump = false;
		}
		var absoluteVelocity = rigidbody.velocity.magnitude;
		// A speed above 3.5 while in contact counts as a jump for sound purposes.
		if (!(absoluteVelocity <= 3.5F)) {
			if (touching) {
				AudioJump();
			}
		}
		oldVelocity = absoluteVelocity;
		// Clears _left, so a tap gathered in Update is seen only by the next FixedUpdate.
		InvalidateInput();
	}
	public virtual void Update() {
		ProcessInput();
		// A click in the top-right 32-pixel corner pauses the game.
		if (IsMenu()) {
			paused = true;
			Time.timeScale = 0;
			ShowPauseWindow(true);
		}
		else {
			// Escape returns to the main menu once the level has finished. Otherwise it toggles
			// pause.
			if (Input.GetKeyDown(KeyCode.Escape)) {
				if (home && home.IsLevelFinishedCalled()) {
					Application.LoadLevel("Main Menu");
					return;
				}
				if (paused) {
					Time.timeScale = 1;
					paused = false;
					ShowPauseWindow(false);
				}
				else {
					paused = true;
					Time.timeScale = 0;
					ShowPauseWindow(true);
					return;
				}
			}
			if (paused) {
				if (Input.GetMouseButtonUp(0)) {
					// mousePosition has its origin at the bottom left, so a negative mY means the
					// click was above centre. A click inside the 160×128 pixel centre box resumes
					// play in its upper half and requests the menu in its lower half.
					var mX = Screen.width/2F - Input.mousePosition.x;
					var mY = Screen.height/2F - Input.mousePosition.y;
					if (!(Mathf.Abs(mX) >= 80)) {
						if (!(Mathf.Abs(mY) >= 64)) {
							if (!(mY >= 0)) {
								Time.timeScale = 1;
								paused = false;
								ShowPauseWindow(false);
							}
							else {
								requiredLoadingScreenRendering = true;
							}
							return;
						}
					}
				}
				// OnGUI sets menuLoadingScreenRendered only after drawing the loading texture, so
				// level 0 loads after that frame has been drawn.
				if (requiredLoadingScreenRendering && menuLoadingScreenRendered) {
					Time.timeScale = 1;
					paused = false;
					ShowPauseWindow(false);
					Application.LoadLevel(0);
					return;
				}
			}
			var skip = skipOneUpdate;
			skipOneUpdate = false;
			if (skip) {
				return;
			}
			var oldClosest = closest;
			// Airborne: closest becomes the Bongo nearest to a point 0.5 below its centre, since
			// maxDist holds the smallest squared distance so far. A left tap sends OffBlast to
			// every Bongo within 3 units (squared distance 9). With no Bongos, closest stays null.
			if (!touching) {
				closest = null;
				var maxDist = 0.0F;
				var items = GameObject.FindGameObjectsWithTag("Bongo");
				foreach (GameObject go in items) {
					var dist = myTransform.position - (go.transform.position - Vector3.up*0.5F);
					if (!closest || dist.sqrMagnitude < maxDist) {
						maxDist = dist.sqrMagnitude;
						closest = go;
					}
					if (dist.sqrMagnitude < 9) {
						if (IsLeft()) {
							go.SendMessage("OffBlast");
						}
					}
				}
			}
			else {
				closest = touching;
			}
			Bongo bongo = null;
			// When the target changes, the head is reparented to it, its local position and
			// rotation are reset, and it gets the Bongo's materials. Bongos wider than 2.1 get the
			// head raised 0.11 and scaled to 0.8.
			if (oldClosest != closest) {
				head.SetActiveRecursively(false);
				bongo = closest ? closest.GetComponent(typeof(Bongo)) as Bongo : null;
				if (bongo && bongo.faceMaterial) {
					face.renderer.sharedMaterial = bongo.faceMaterial;
				}
				if (bongo && bongo.eyesMaterial) {
					eyes.renderer.sharedMaterial = bongo.eyesMaterial;
				}
				head.transform.parent = null;
				head.transform.parent = closest ? closest.transform : null;
				var hp = head.transform.localPosition;
				hp.x = 0;
				head.transform.localPosition = hp;
				hp = head.transform.localPosition;
				hp.y = 0;
				head.transform.localPosition = hp;
				head.transform.localRotation = Quaternion.identity;
				head.transform.localScale = Vector3.one;
				if (closest && !(closest.transform.localScale.x <= 2.1F)) {
					hp = head.transform.localPosition;
					hp.y = 0.11F;
					head.transform.localPosition = hp;
					head.transform.localScale = Vector3.one*0.8F;
				}
				if (closest) {
					head.SetActiveRecursively(true);
				}
			}
			if (closest) {
				// Offsets the eyes toward the hero, scaled to at most 0.035 in x and 0.02 in y.
				var lookDir = myTransform.position - closest.transform.position;
				lookDir.Normalize();
				lookDir.x = lookDir.x*0.035F;
				lookDir.y = lookDir.y*0.02F;
				var localP = eyes.transform.localPosition;
				localP.x = lookDir.x;
				eyes.transform.localPosition = localP;
				localP = eyes.transform.localPosition;
				localP.y = lookDir.y;
				eyes.transform.localPosition = localP;
			}
			// Brows are hidden every frame and shown only while right is held on a target.
			brows.renderer.enabled = false;
			if (closest) {
				if (IsRight()) {
					bongo = closest.GetComponent(typeof(Bongo)) as Bongo;
					if (bongo && bongo.browsMaterial) {
						brows.renderer.sharedMaterial = bongo.browsMaterial;
					}
					brows.renderer.enabled = true;
				}
				if (IsRight()) {
					if (bongo && bongo.smileMaterial) {
						face.renderer.sharedMaterial = bongo.smileMaterial;
					}
				}
				else {
					if (bongo && bongo.faceMaterial) {
						face.renderer.sharedMaterial = bongo.faceMaterial;
					}
				}
			}
			// With life above 0, the compass points away from the Bongo while touching it and
			// holding right. Otherwise it points to closest when that is more than 1.5 units away.
			// It sits 0.75 units from the hero along that direction.
			if (compass) {
				compass.renderer.enabled = false;
				var compassX = Vector3.zero;
				if (life > 0) {
					if (touching && IsRight()) {
						compassX = myTransform.position - closest.transform.position;
						compass.renderer.enabled = true;
					}
					else {
						if (closest) {
							compassX = closest.transform.position - myTransform.position;
							if (!(compassX.magnitude <= 1.5F)) {
								compass.renderer.enabled = true;
							}
						}
					}
				}
				if (compass.renderer.enabled) {
					compass.transform.rotation = Quaternion.LookRotation(compassX, Vector3.forward);
					compass.transform.rotation = compass.transform.rotation*Quaternion.Euler(0, 180, 0);
					compass.transform.rotation = compass.transform.rotation*Quaternion.Euler(-90, 0, 0);
					compassX.Normalize();
					var pos = compass.transform.position;
					pos.x = transform.position.x + compassX.x*0.75F;
					compass.transform.position = pos;
					pos = compass.transform.position;
					pos.y = transform.position.y + compassX.y*0.75F;
					compass.transform.position = pos;
				}
			}
			if (aura) {
				var pos = aura.transform.position;
				pos.x = transform.position.x;
				aura.transform.position = pos;
				pos = aura.transform.position;
				pos.y = transform.position.y;
				aura.transform.position = pos;
			}
			if (displayHeight) {
				// The height display shows half of the hero's y position.
				displayHeight.time = myTransform.position.y*0.5F;
			}
		}
	}
	/// <summary>
	/// Only the current target matters here. The head is detached, a touched Bongo gets OffBlast,
	/// both references are cleared, and the next Update's target search is skipped.
	/// </summary>
	public virtual void DisconnectFromFalling(GameObject falling) {
		if (falling == closest) {
			head.SetActiveRecursively(false);
			head.transform.parent = null;
			if (touching) {
				touching.SendMessage("OffBlast");
			}
			closest = null;
			touching = null;
			skipOneUpdate = true;
		}
	}
	public virtual bool IsMenu() {
		// True only on a click release more than width−32 pixels across and height−32 pixels up,
		// which is the top-right corner.
		if (Input.GetMouseButtonUp(0) && !(Input.mousePosition.x <= Screen.width - 32) && !(Input.mousePosition.y <= Screen.height - 32)) {
			return true;
		}
		return false;
	}
	public virtual void InvalidateInput() {
		_left = false;
	}
	public virtual void ProcessInput() {
		_right = IsRight_();
		_left |= IsLeft_();
		if (firstJump) {
			// Forcing right during the first jump keeps the hero pulled toward its first Bongo.
			_right = true;
		}
	}
	public virtual bool IsRight() {
		return _right;
	}
	public virtual bool IsLeft() {
		return _left;
	}
	/// <summary>
	/// Returns false while paused or while jumping is disabled. Fingers in the Ended phase are not
	/// counted as held.
	/// </summary>
	public virtual bool IsRight_() {
		if (paused || jumpDisabled) return false;
		var touchCount = 0;
		if (interfaceType == 0) {
			if (Application.isEditor && Input.GetKey("space")) return true;
			foreach (iPhoneTouch finger in iPhoneInput.touches) {
				if (finger.phase != iPhoneTouchPhase.Ended) {
					++touchCount;
				}
			}
			return touchCount > 0;
		}
		if (Application.isEditor) return !Input.GetKey("space");
		foreach (iPhoneTouch finger in iPhoneInput.touches) {
			if (finger.phase != iPhoneTouchPhase.Ended) {
				++touchCount;
			}
		}
		return touchCount == 0;
	}
	/// <summary>
	/// For type 0, this fires when touches exist and all have ended, or on space release. For other
	/// types, it fires when any touch begins, or on space press.
	/// </summary>
	public virtual bool IsLeft_() {
		if (paused || jumpDisabled) return false;
		if (interfaceType == 0) {
			if (Application.isEditor && Input.GetKeyUp("space")) {
				return true;
			}
			foreach (iPhoneTouch finger in iPhoneInput.touches) {
				if (finger.phase != iPhoneTouchPhase.Ended) {
					return false;
				}
			}
			return iPhoneInput.touches.Length > 0;
		}
		else {
			if (Application.isEditor && Input.GetKeyDown("space")) {
				return true;
			}
			foreach (iPhoneTouch finger in iPhoneInput.touches) {
				if (finger.phase == iPhoneTouchPhase.Began) {
					return true;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// In the editor, z and x return ±1.75. Otherwise the accelerometer axis is scaled by 15
	/// (Android uses −y), values under 0.5 become 0, and the result is clamped to ±1.75. For
	/// example, an acceleration of 0.05 gives 0.75, 0.02 gives 0, and 0.2 gives 1.75.
	/// </summary>
	public virtual float GetRightShift() {
	if (Application.isEditor) {
		if (Input.GetKey("z")) {
			return -1.75F;
		}
		if (Input.GetKey("x")) {
			return 1.75F;
		}
	}
	var v = 0.0F;
	if (Application.platform == RuntimePlatform.Android) {
		v = iPhoneInput.acceleration.y*(-15);
	}
	else {
		v = iPhoneInput.acceleration.x*(15);
	}
	if (!(Mathf.Abs(v) >= 0.5F)) {
		v = 0;
	}
	return Mathf.Clamp(v, -1.75F, 1.75F);
	}
	public virtual void OnGUI() {
		if (requiredLoadingScreenRendering) {
			if (loadingTex) {
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadingTex);
				menuLoadingScreenRendered = true;
			}
		}
	}
	public virtual void HideHero() {
		renderer.enabled = false;
		(GetComponent(typeof(TrailRenderer)) as TrailRenderer).enabled = false;
		foreach (Transform t in transform) {
			if (t.renderer) {
				t.renderer.enabled = false;
			}
		}
	}
	/// <summary>
	/// These are defaults. Values serialized in the inspector replace the public ones after
	/// construction.
	/// </summary>
	public Hero() {
		interfaceType = 1;
		maxVelocity = 2.0F;
		pullStrength = 10;
		liftStrength = 10;
		shiftStrength = 3;
		life = 1;
		firstJump = true;
		afterLand = true;
	}
}

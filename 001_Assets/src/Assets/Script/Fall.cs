/*
 * Makes a platform drop and fade after it gets HeroCollides, then hides its child tagged "Bongo"
 * and later puts it back at its start position and colour. FixedUpdate first runs any respawn
 * countdown, then, while isFalling, moves the object, lowers the child's alpha and counts down
 * destroyTime. Both timers are reset to their public durations at the end of each phase.
 */
using UnityEngine;

public class Fall : MonoBehaviour {
	public float gravityModifier = 0.5f;
	Vector3 vel = Vector3.zero;
	
	public bool isFalling;
	
	public float destroyTime = 3f;
	public float respawnTime = 3f;
	float timeUntilDestroy;
	float timeUntilRespawn;
	
	float alphaStep, minAlpha = 0.1f;
	
	Hero hero;
	
	GameObject bongo;
	Color initialColor;
	Vector3 initialPos;
	
	bool isWaitingForRespawn;
	
	void Start() {
		GameObject temp = GameObject.FindWithTag("Player");
		hero = (Hero) temp.GetComponent(typeof(Hero));
		
		timeUntilDestroy = destroyTime;
		timeUntilRespawn = respawnTime;
		
		foreach(Transform child in transform) {
			if(child.CompareTag("Bongo")) {
				bongo = child.gameObject;
			}
		}
		
		rigidbody.Sleep();
			
		initialPos = transform.position;
		
		if(bongo && timeUntilDestroy > 0) {
			initialColor = bongo.renderer.sharedMaterial.color;
			// Spreads the fade from the starting alpha down to minAlpha over destroyTime. For
			// example, alpha 1, minAlpha 0.1, fixedDeltaTime 0.02 and destroyTime 3 give 0.9 ×
			// 0.02 / 3 = 0.006 per step.
			alphaStep = (bongo.renderer.sharedMaterial.color.a - minAlpha) * Time.fixedDeltaTime / timeUntilDestroy;
		}
	}
	
	void OnBecameInvisible() { rigidbody.Sleep(); }
	
	void HeroCollides() { isFalling = true; }
	
	void FixedUpdate () {
		if(isWaitingForRespawn) {
			timeUntilRespawn -= Time.deltaTime;
			
			// Without a Bongo child the respawn never happens, and the timer just keeps going
			// down.
			if(timeUntilRespawn < 0 && bongo) {
				timeUntilRespawn = respawnTime;
				isWaitingForRespawn = false;
				
				bongo.active = true;
				bongo.rigidbody.isKinematic = true;
				transform.position = initialPos;
				vel = Vector3.zero;
				bongo.renderer.sharedMaterial.color = initialColor;
				bongo.rigidbody.isKinematic = false;
			}
		}
		
		if(!isFalling)
			return;
		
		vel += Physics.gravity * gravityModifier * Time.deltaTime;
		// Only downward speed is cut by 10% each step, which slows the fall. Upward speed is left
		// as it is.
		if(vel.y < 0)
			vel.y *= 0.9f;
		
		transform.position += vel * Time.deltaTime;
		
		timeUntilDestroy -= Time.deltaTime;
		
		if(bongo) {
			Color color = bongo.renderer.material.color;
			color.a -= alphaStep;
			bongo.renderer.material.color = color;
		}
		
		// Once time runs out, the hero is detached from the child before it is hidden, and the
		// respawn countdown starts.
		if(timeUntilDestroy < 0 && bongo) {
			hero.DisconnectFromFalling(bongo);
			bongo.active = false;
			isWaitingForRespawn = true;
			isFalling = false;
			timeUntilDestroy = destroyTime;
		}
	}
}

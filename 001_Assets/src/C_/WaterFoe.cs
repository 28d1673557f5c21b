/*
 * Hazard that acts once the hero's y falls below this object's y plus height. While the hero is
 * there, it damps the hero's rigidbody each frame and attacks. When the hero is less than 3 units
 * above that line, a warning object fades in and pulses in width. Attack sends "Poke" with the
 * damage, pushes the hero down and spawns an optional effect. A negative damage allows only one
 * attack.
 */
using System;
using UnityEngine;

[System.Serializable]
public class WaterFoe : MonoBehaviour
{
	public float height = 1;
	public int damage = -1;
	public GameObject hitByFoePrefab;

	public GameObject hurryUpMessageObject;
	float hurryUpInitialScale = 1;

	GameObject heroGO;
	bool once = false; // attacks just one time if damage < 0

	bool hurryUpShown;
	float hurryUpShownTime; // if player is close above the foe, show him an annoying message

	public virtual void Start()
	{
		heroGO = GameObject.FindWithTag("Player");

		// The message uses queue 3002 so it draws after this object at 3001.
		this.renderer.material.renderQueue = 3001;

		if (hurryUpMessageObject)
		{
			hurryUpMessageObject.renderer.material.renderQueue = 3002;
			hurryUpMessageObject.renderer.enabled = false;
			// Base width that the pulse in Update swings around.
			hurryUpInitialScale = hurryUpMessageObject.transform.localScale.x;
		}

		this.hurryUpShown = false;
	}

	public virtual void Update()
	{
		if (heroGO.transform.position.y < transform.position.y + this.height)
		{
			// Frame-rate dependent damping: after 60 frames the velocity is 0.99^60 ≈ 0.55 of its
			// starting value.
			heroGO.rigidbody.velocity = heroGO.rigidbody.velocity * 0.99f;
			// With damage of zero or more, once stays false, so the attack repeats every frame the
			// hero is below.
			if (!once) Attack(heroGO.gameObject);
			if (hurryUpMessageObject) hurryUpMessageObject.renderer.enabled = false;
			hurryUpShown = false;
		}
		else if (heroGO.transform.position.y < transform.position.y + this.height + 3)
		{
			// On the first frame inside the band, the message starts fully transparent and the
			// timing begins.
			if (!this.hurryUpShown)
			{
				if (hurryUpMessageObject)
				{
					float alpha = 0;
					Color c = hurryUpMessageObject.renderer.material.color;
					c.a = alpha;
					hurryUpMessageObject.renderer.material.color = c;
					hurryUpMessageObject.renderer.enabled = true;
					hurryUpShown = true;
					hurryUpShownTime = Time.time;
				}
			}
			else
			{
				float t = Time.time - hurryUpShownTime;

				if (t < 0.25f)
				{
					// Fades in over 0.25 s: at t = 0.1, alpha is 0.4.
					float alpha = t * 4;
					Color c = hurryUpMessageObject.renderer.material.color;
					c.a = alpha;
					hurryUpMessageObject.renderer.material.color = c;
				}
				else
				{
					float alpha = 1;
					Color c = hurryUpMessageObject.renderer.material.color;
					c.a = alpha;
					hurryUpMessageObject.renderer.material.color = c;
				}

				// Width swings ±1 around the base with a period of about 0.63 s (2π/10); a base of
				// 1 gives 0 to 2.
				float scale = hurryUpInitialScale + Mathf.Sin(t * 10);
				Vector3 sc = hurryUpMessageObject.transform.localScale;
				sc.x = scale;
				hurryUpMessageObject.transform.localScale = sc;
			}
		}
		else
		{
			if (hurryUpMessageObject) hurryUpMessageObject.renderer.enabled = false;
			hurryUpShown = false;
		}
	}

	public virtual void Attack(GameObject p)
	{
		p.SendMessage("Poke", this.damage);
		// Downward push applied with the default force mode.
		p.rigidbody.AddForce(Vector3.up * -300);
		if (hitByFoePrefab) Instantiate(hitByFoePrefab, p.transform.position, Quaternion.identity);
		// Blocks further attacks only for negative damage.
		if (this.damage < 0) once = true;
	}
}

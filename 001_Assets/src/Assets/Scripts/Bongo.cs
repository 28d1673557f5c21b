/*
 * Gives a rigidbody block reactions to the object tagged Player: collision enter and exit keep a
 * touching flag, Update carries that object along when sticky, and OffBlast pushes the two apart
 * after snapping the block back to its local position from Start. Start must run first, since it
 * fills the cached transform, hero references and original position the other methods use.
 */
using UnityEngine;

[System.Serializable]
public class Bongo : MonoBehaviour
{
	public bool tough;
	public bool sticky;
	public bool bumpy;
	
	public Material browsMaterial;
	public Material faceMaterial;
	public Material smileMaterial;
	public Material eyesMaterial;

	private Vector3 origPos;
	private Hero hero;
	private GameObject heroGO;
	private Rigidbody heroRB;
	private bool touchingHero;
	private bool applyGravity;
	private Renderer myRenderer;
	private Transform myTransform;
	private Vector3 lastPos;

	public virtual void OnCollisionEnter(Collision ci)
	{
		if (ci.rigidbody == heroRB) {
			touchingHero = true;
			lastPos = myTransform.position;
		}
		// HeroCollides goes to the parent only while the hero touches and the parent has a
		// rigidbody; a bumpy block then blasts on every collision, not only hero ones.
		if (touchingHero && transform != null && transform.parent && transform.parent.rigidbody) {// dirty !
			transform.parent.gameObject.SendMessage("HeroCollides");
		}
		if (bumpy)
			OffBlast();
	}

	public virtual void OnCollisionExit(Collision ci)
	{
		if (ci.rigidbody == heroRB)
			touchingHero = false;
	}
	
	public virtual void Start()
	{
		myRenderer = renderer;
		myTransform = transform;
		lastPos = myTransform.position;
		origPos = myTransform.localPosition;
		heroGO = GameObject.FindWithTag("Player");
		heroRB = (Rigidbody)heroGO.GetComponent(typeof(Rigidbody));
		hero = (Hero)heroGO.GetComponent(typeof(Hero));
		rigidbody.Sleep();
		if (!smileMaterial)
			smileMaterial = faceMaterial;
	}

	public virtual void OnBecameInvisible() 
	{
		rigidbody.Sleep();
	}

	public virtual void OnBecameVisible()
	{
	}

	public virtual void OnDisable()
	{
		touchingHero = false;
	}

	public virtual void Update()
	{
		if (!sticky)
			return;
		if (!touchingHero)
			return;
		// Moving the hero by the block's own movement keeps it riding along; resetting lastPos
		// means each frame adds only that frame's motion.
		Vector3 posDelta = myTransform.position - lastPos;
		hero.myTransform.position = hero.myTransform.position + posDelta;
		lastPos = myTransform.position;
	}

	public virtual void SnapBack(Hero withHero)
	{
		if (!tough) {
			if (withHero) {
				withHero.rigidbody.isKinematic = true;
				// The hero is shifted by the same offset the block is about to snap back by, with
				// kinematic set so the jump bypasses physics.
				withHero.myTransform.position = withHero.myTransform.position + origPos - myTransform.localPosition;
				withHero.rigidbody.isKinematic = false;
			}
			rigidbody.isKinematic = true;
			myTransform.localPosition = origPos;
			rigidbody.isKinematic = false;
		}
	}

	public virtual void OffBlast()
	{
		OffBlast(1f);
	}
	
	public virtual void OffBlastRebounce()
	{
		if (bumpy)
			OffBlast(1f);
		else
			OffBlast(0.5f);
	}

	public virtual void OffBlast(float t)
	{
		float v = tough? 1000 : 900;
		var dst = hero.myTransform.position - myTransform.position;
		if (touchingHero) {
			SnapBack(hero);
			dst.Normalize();
			heroGO.rigidbody.AddForce(dst*v*0.25f*t);
			hero.OffBlast();
			rigidbody.AddForce(-dst*v*0.5f*t);
		} else if (!bumpy) {
			SnapBack(null);
			// k reaches 1 at 3 units: at distance 1.5, sqrMagnitude 2.25 gives k=0.25, so 75% of
			// v*t is applied, and none beyond 3 units.
			var k = Mathf.Clamp01(dst.sqrMagnitude/9f);
			dst.Normalize();
			rigidbody.AddForce(dst*v*(1-k)*t);
		}
	}
}

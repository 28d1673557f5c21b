/*
 * Hurts the player on contact and knocks them back. Trigger and collision handlers accept either
 * the object tagged Player or a non-trigger child of it. Attack then sends "Poke" with damage,
 * pushes the player's rigidbody, can spawn hit effects and can destroy this foe.
 */
using UnityEngine;

public class Foe : MonoBehaviour {
	public float randomness = 0.4f;
	public int damage = 1;
	public bool pushDown = true;
	
	public bool destroyAfterAttack;
	public GameObject hitByFoePrefab;
	public bool hitFXDontRotate;
	
	void OnTriggerEnter(Collider c) {
		// Only child colliders of the player count here, and only if they are not triggers.
		if(c.gameObject.transform.parent && c.gameObject.transform.parent.tag == "Player") {
			if(!c.isTrigger)
				Attack(c.gameObject.transform.parent.gameObject);
		}
	}
	void OnCollisionEnter(Collision c) {
		if(c.gameObject.transform.parent && c.gameObject.transform.parent.tag == "Player" && !c.collider.isTrigger)
			Attack(c.gameObject.transform.parent.gameObject);
		else if(c.gameObject.tag == "Player")
			Attack(c.gameObject);
	}
	
	void Attack(GameObject p) {
		p.SendMessage("Poke", damage);
		
		Vector3 force;
		if(pushDown)
			force = Vector3.up + new Vector3(Random.Range(-randomness,randomness),0,0);
		else
			force = transform.position - p.transform.position + new Vector3(Random.Range(-randomness,randomness),0,0);
		// After normalising, the -300 flips the direction. With pushDown the push is downward with
		// a random sideways tilt; otherwise it points from this foe toward the player.
		force.Normalize();
		p.rigidbody.AddForce(force * -300);
		
		if(hitByFoePrefab) {
			if(hitFXDontRotate)
				Instantiate(hitByFoePrefab, p.transform.position, Quaternion.identity);
			else {
				Vector3 delta = p.transform.position - transform.position;
				// The two effects face opposite ways, at right angles to the line between the foe
				// and the player. For example, delta (1,0) gives directions (0,1) and (0,-1).
				Instantiate(hitByFoePrefab, p.transform.position, Quaternion.LookRotation(new Vector3(-delta.y,delta.x,0)));
				Instantiate(hitByFoePrefab, p.transform.position, Quaternion.LookRotation(new Vector3(delta.y,-delta.x,0)));
			}
		}
		
		if(destroyAfterAttack)
			GameObject.Destroy(gameObject, 0.2f);
	}
}

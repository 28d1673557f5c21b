/*
 * When a non-trigger collider whose parent is tagged Player touches it, pushes that player's
 * rigidbody with a fixed-size force that points mostly downward and is tilted sideways at random.
 */
using System;
using UnityEngine;


[System.Serializable]
public class Spike : MonoBehaviour
{
	public float randomness = 0.4f;

	public virtual void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.transform.parent && c.gameObject.transform.parent.tag == "Player" && !c.isTrigger)
		{
			this.Attack(c.gameObject.transform.parent.gameObject);
		}
	}

	public virtual void Attack(GameObject p)
	{
		Vector3 dir = Vector3.up + new Vector3(UnityEngine.Random.Range(-this.randomness, this.randomness), 0, 0);
		dir.Normalize();
		p.rigidbody.AddForce(dir * -300);
	}
}

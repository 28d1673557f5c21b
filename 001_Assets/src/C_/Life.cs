/*
 * Keeps collected pickups gone across sessions by storing one bit per pickup in a PlayerPrefs int.
 * Start reads that bit and destroys the pickup if it is already set, while player contact sets the
 * bit, notifies the hero and destroys the pickup.
 */
using System;
using UnityEngine;


[System.Serializable]
public class Life : MonoBehaviour
{
	public Life() { }

	string LIVES_COLLECTED_BITFIELD = "LivesCollectedBitfield";

	public int uniqueId = 0;
	private int uidMask;
	private bool collected = false;

	public virtual void Start()
	{
		// Each pickup owns one bit, so uniqueId 3 gives mask 8.
		this.uidMask = 1 << this.uniqueId;
		this.collected = ((PlayerPrefs.GetInt(LIVES_COLLECTED_BITFIELD, 0) & uidMask) == this.uidMask);

		if (collected) Destroy(this.gameObject);
	}

	public virtual void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.transform.parent && c.gameObject.transform.parent.tag == "Player" && !c.isTrigger)
		{
			this.Collect(c.gameObject.transform.parent.gameObject);
		}
	}

	public virtual void Collect(GameObject hero)
	{
		if (collected) return;

		PlayerPrefs.SetInt(LIVES_COLLECTED_BITFIELD, PlayerPrefs.GetInt(LIVES_COLLECTED_BITFIELD, 0) | this.uidMask);

		hero.SendMessage("LifeCollected");
		Destroy(this.gameObject);
		this.collected = true;
	}
}

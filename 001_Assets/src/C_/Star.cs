/*
 * On player contact, notifies both the Finish-tagged home and the hero, then destroys itself. It
 * then asks home for the star total across all levels and submits an achievement when that total
 * reaches one of five set values.
 */
using System;
using UnityEngine;


[System.Serializable]
public class Star : MonoBehaviour
{
	GameObject home;
	bool collected;

	public Star() { }

	public virtual void Start()
	{
		this.home = GameObject.FindWithTag("Finish");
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
		// Destroy only takes effect at the end of the frame, so this flag stops a second contact
		// in the same frame from counting the star twice.
		if (collected) return;

		this.home.SendMessage("StarCollected");
		hero.SendMessage("StarCollected");

		Destroy(this.gameObject);
		this.collected = true;

		Home h = this.home.GetComponent(typeof(Home)) as Home;
		int collectedStars = h.GetStarsCollectedInAllLevels();

		if (collectedStars == 10) OpenFeintFacade.OpenFeintSubmitAchievement(671832);
		else if (collectedStars == 20) OpenFeintFacade.OpenFeintSubmitAchievement(671842);
		else if (collectedStars == 35) OpenFeintFacade.OpenFeintSubmitAchievement(671862);
		else if (collectedStars == 50) OpenFeintFacade.OpenFeintSubmitAchievement(671872);
		else if (collectedStars == 59) OpenFeintFacade.OpenFeintSubmitAchievement(671882);
	}
}

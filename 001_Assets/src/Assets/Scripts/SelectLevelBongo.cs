/*
 * Uses the PlayerPrefs value stored under this object's name to unlock a level button. An unlocked
 * button hides its Disabled child and fans levelEnabled - 1 stars below it, with the first ones
 * lit for stars collected.
 */
using UnityEngine;

[System.Serializable]
public class SelectLevelBongo : MonoBehaviour
{
	public int levelEnabled;
	public int levelID;

	public SelectLevelBongo()
	{
		levelID = 1;
	}

	public virtual void Start()
	{
		levelEnabled = PlayerPrefs.GetInt(name, 0);
		if (levelEnabled > 0) {
			foreach (Transform child in transform) {
				if (child.name == "Disabled") {
					child.renderer.enabled = false;
	
				}
			}
			
			var n = levelEnabled -1;
			var starsCollected = Home.GetStarsCollectedFromPlayerPrefsForLevel(levelID);
			var starOn = GameObject.Find("/_Offscreen/StarOn");
			var starOff = GameObject.Find("/_Offscreen/StarOff");
			for (var i = 0; i < n; i++) {
				var r = 0.75f;
				float ii = i;
				// i = 0, 1, 2, 3, 4 gives t = 0, 1, -1, 2, -2, so stars alternate sides in 0.6
				// radian steps on a circle of radius 0.75.
				var t = Mathf.Ceil(ii / 2.0f) * (((ii % 2) >= 0.5f)? 1 : -1);
				var x = r*Mathf.Sin(t * 0.6f);
				var y = -r*Mathf.Cos(t * 0.6f);
				GameObject objectToSpawn = starOff;
				if (i < starsCollected) {
					objectToSpawn = starOn;
				}
				GameObject spawnedObject = Instantiate(objectToSpawn, transform.position + new Vector3(x, y , -0.1f), Quaternion.identity) as GameObject;
				spawnedObject.transform.parent = transform;
			}
		}
	}

	public virtual void Update()
	{
	}
}

/*
 * Spawns a cow prefab at a fixed interval and parents each copy under this object; the interval is
 * longer on the older device generations listed in Start.
 */
using UnityEngine;

[System.Serializable]
public class CowGenerator : MonoBehaviour
{
	public float timeOnOldDevices;
	public float timeOnNewDevices;
	public GameObject cowPrefab;

	private float timeBetweenGenerations;
	private float lastGenerationTime;

	public CowGenerator()
	{
		timeOnOldDevices = 10;
		timeOnNewDevices = 3;
		// The -1 only lasts until Start, and a non-positive interval stops all spawning in Update.
		timeBetweenGenerations = -1;
	}

	public virtual void Start()
	{
		lastGenerationTime = Time.realtimeSinceStartup;
		if (iPhoneSettings.generation == iPhoneGeneration.iPhone ||
			iPhoneSettings.generation == iPhoneGeneration.iPhone3G ||
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch1Gen ||             
			iPhoneSettings.generation == iPhoneGeneration.iPodTouch2Gen)
		{
			timeBetweenGenerations = timeOnOldDevices;
		} else {
			timeBetweenGenerations = timeOnNewDevices;
		}
	}

	public virtual void Update()
	{
		// Real time is used, and the clock resets only after a spawn.
		if (Time.realtimeSinceStartup - lastGenerationTime >= timeBetweenGenerations) {
			if (timeBetweenGenerations <= 0)
				return;		
			Quaternion rotation = Quaternion.identity;
			rotation.SetLookRotation(new Vector3(0, 1, 0));
			// x is random in [-4, 4), and the cow points along +y.
			GameObject spawnedObject = (GameObject)Instantiate(cowPrefab, new Vector3(Random.value*8-4, 10, 0.9f), rotation);
			spawnedObject.transform.parent = transform;
			lastGenerationTime = Time.realtimeSinceStartup;
		}
	}
}

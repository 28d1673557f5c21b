/*
 * Fades out and destroys its object 11 seconds after Start, using real time so time scale has no
 * effect, while pinning local z to 0.9 and keeping only z rotation.
 */
using UnityEngine;

[System.Serializable]
public class Cow : MonoBehaviour
{
	private float startTime;

	public virtual void Start()
	{
		startTime = Time.realtimeSinceStartup;
	}

	public virtual void Update()
	{
		var p = transform.localPosition;
		p.z = 0.9f;
		transform.localPosition = p;
		float zAngle = transform.eulerAngles.z;
		transform.eulerAngles = new Vector3(0, 0, zAngle);
		if (Time.realtimeSinceStartup - startTime >= 10f) {
			Renderer renderer = (Renderer)GetComponentInChildren(typeof(Renderer));
			// Alpha falls from 1 at 10 s to 0 at 11 s; 10.5 s gives 0.5.
			var k = 11f - (Time.realtimeSinceStartup - startTime);
			var c = renderer.material.color;
			c.a = k;
			renderer.material.color = c;
			if (Time.realtimeSinceStartup - startTime >= 11f)
				Destroy(gameObject);
		}
	}
}

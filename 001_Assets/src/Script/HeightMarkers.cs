/*
 * Follows the Player-tagged object along x at the offset found in Start, keeping this object's own
 * y and z.
 */
using UnityEngine;

public class HeightMarkers : MonoBehaviour {
	Transform hero;
	Vector3 deltaPos;
	
	// Use this for initialization
	void Start () {
		hero = GameObject.FindWithTag("Player").transform;
		deltaPos = transform.position - hero.transform.position;
	}
	
	/// <summary>
	/// LateUpdate runs after every Update, so the hero's movement this frame is already applied.
	/// </summary>
	void LateUpdate () {
		transform.position = new Vector3(hero.transform.position.x + deltaPos.x, transform.position.y, transform.position.z);
	}
}

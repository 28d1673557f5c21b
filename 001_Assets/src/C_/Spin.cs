/*
 * Turns the object about z by about speed degrees per second, but only in frames when a child
 * renderer is visible.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Spin : MonoBehaviour
{
	public float speed = 30;
	Component[] renderers;
	Transform myTransform;

	Quaternion constRotation;

	public virtual void Start()
	{
		this.myTransform = this.transform;
		this.renderers = this.GetComponentsInChildren(typeof(Renderer));

		constRotation = Quaternion.AngleAxis(this.speed, Vector3.forward);
	}

	public virtual void Update()
	{
		foreach (Renderer r in this.renderers)
		{
			if (r && r.isVisible)
			{
				// Lerp from identity by deltaTime takes that frame's share of the per-second turn.
				myTransform.rotation = myTransform.rotation * Quaternion.Lerp(Quaternion.identity, constRotation, Time.deltaTime);
				break;
			}
		}
	}
}

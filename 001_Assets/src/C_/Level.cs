/*
 * Empty component whose Start does nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Level : MonoBehaviour
{
	public Level() { }


	public virtual void Start()
	{
	}
}

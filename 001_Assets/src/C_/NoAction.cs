/*
 * Component with an empty HeroCollides method, so calling it has no effect.
 */
using System;
using UnityEngine;


[System.Serializable]
public class NoAction : MonoBehaviour
{
	public NoAction() { }
	public virtual void HeroCollides() { }
}

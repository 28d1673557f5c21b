/*
 * Quits the game at scene start, logging an error, once the local clock passes a fixed expiry
 * moment.
 */
using UnityEngine;
using System;

public class CheckLicense : MonoBehaviour {
	// Use this for initialization
	void Start () {
		DateTime currentTime=DateTime.Now;
		DateTime expirationTime=new DateTime(2010,12,1,9,0,0);
		Debug.Log("Checking license");
		// CompareTo is positive only when strictly later, so the exact expiry instant still lets
		// the game run.
		if (currentTime.CompareTo(expirationTime)>0) {
			Debug.LogError("License has expired - you need to update the game");
			Application.Quit();
		}	
	}

}

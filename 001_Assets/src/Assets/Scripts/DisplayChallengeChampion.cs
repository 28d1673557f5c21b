/*
 * Loads the saved best challenge time into the sibling DisplayTime component at startup.
 */
using System;
using UnityEngine;

[Serializable]
public class DisplayChallengeChampion : MonoBehaviour
{
    public virtual void Start()
    {
        float sec = PlayerPrefs.GetFloat("Challenge_Best0", -1);
        ((DisplayTime)GetComponent(typeof(DisplayTime))).time = (sec > 0) ? (sec * 0.5f) : 0;
    }
}

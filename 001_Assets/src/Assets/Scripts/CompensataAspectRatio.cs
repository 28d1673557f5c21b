/*
 * At start, multiplies X scale by MainMenu's minimum aspect over the screen aspect; 0.66 / 0.5625
 * gives about 1.17.
 */
using System;
using UnityEngine;

[Serializable]
public class CompensataAspectRatio : MonoBehaviour
{
    public virtual void Start()
    {
        Vector3 localScale = transform.localScale;
        float screenWidth = Screen.width;
        localScale.x = localScale.x * (MainMenu.s_minAscpectRatio / (screenWidth / Screen.height));
		transform.localScale = localScale;
    }
}

using System;
using UnityEngine;

[Serializable]
public class CompensataAspectRatio : MonoBehaviour
{
    public virtual void Start()
    {
        Vector3 localScale = transform.localScale;
        float currentAspectRatio = Screen.width;
        localScale.x = localScale.x * (MainMenu.s_minAscpectRatio / (currentAspectRatio / Screen.height));
		transform.localScale = localScale;
    }
}

/*
 * Bobs the object each frame: Y swings 0.2 around a fixed height at twice the rate of a Z tilt of
 * up to two degrees.
 */
using System;
using UnityEngine;

[Serializable]
public class Credits : MonoBehaviour
{
    public virtual void Update()
    {
        float bobY = 1.414359f + Mathf.Sin(Time.time * 2) * 0.2f;
        Vector3 position = transform.position;
        position.y = bobY;
        transform.position = position;
        float z = Mathf.Sin(Time.time) * 2;
        Vector3 localEulerAngles = transform.localEulerAngles;
        localEulerAngles.z = z;
        transform.localEulerAngles = localEulerAngles;
    }
}

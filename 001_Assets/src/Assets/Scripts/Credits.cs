using System;
using UnityEngine;

[Serializable]
public class Credits : MonoBehaviour
{
    public virtual void Update()
    {
        float bobY = 1.414359f + Mathf.Sin(Time.time * 2) * 0.2f;
        Vector3 position = transform.position;
        float y;
        position.y = (y = bobY);
        Vector3 vector;
        transform.position = (vector = position);
        float z = Mathf.Sin(Time.time) * 2;
        Vector3 localEulerAngles = transform.localEulerAngles;
        float z2;
        localEulerAngles.z = (z2 = z);
        Vector3 localEulerAngles2;
        transform.localEulerAngles = (localEulerAngles2 = localEulerAngles);
    }
}

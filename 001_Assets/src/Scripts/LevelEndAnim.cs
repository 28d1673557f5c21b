/*
 * Zooms the camera in from orthographic size 7 to 5 over 1.5 seconds after Start; InverseLerp
 * clamps, so the size then stays at 5.
 */
using UnityEngine;
using System;
[Serializable]
[ExecuteInEditMode]
public class LevelEndAnim : MonoBehaviour
{
    public Camera cam;
    private float startTime;
    public LevelEndAnim()
    {
    }

    public virtual void Start ()
    {
        this.startTime = Time.time;
    }

    public virtual void Update ()
    {
        var elapsed = Time.time - this.startTime;
        this.cam.orthographicSize = Mathf.Lerp(7f, 5f, Mathf.InverseLerp(0f, 1.5f, elapsed));
    }
}

/*
 * Moves an object around its starting local position. It slides along one axis with PingPong and
 * bobs on the other with a cosine; setting horizontal to false swaps the two axes.
 */
using System;
using UnityEngine;
[Serializable]
public class Wave : MonoBehaviour
{
    public float timeOffset;
    public Vector2 speed;
    public float amplitude;
    public float distance;
    public float direction;
    public bool horizontal;
    private Vector3 origPos;
    public Wave()
    {
        this.speed = new Vector2(1f, 1f);
        this.amplitude = 0.75f;
        this.distance = 7f;
        this.direction = 1f;
        this.horizontal = true;
    }

    public virtual void Start ()
    {
        // Stored as a local position, so the motion follows a moving parent.
        this.origPos = this.transform.localPosition;
    }

    public virtual void Update ()
    {
        var x = (!this.horizontal) ? this.origPos.y : this.origPos.x;
        var y = (!this.horizontal) ? this.origPos.x : this.origPos.y;
        y += Mathf.Cos((Time.time + this.timeOffset) * this.speed.y) * this.amplitude;
        // PingPong runs from 0 to distance, so the sign of direction picks which side of the start
        // it travels to.
        x += Mathf.PingPong((Time.time + this.timeOffset) * this.speed.x, this.distance) * this.direction;
        var position = this.transform.localPosition;
        position.x = (!this.horizontal) ? y : x;
        position.y = (!this.horizontal) ? x : y;
        this.transform.localPosition = position;
    }
}

/*
 * Makes a water object chase the player upward. The water's offset from the player at Start sets
 * how far below it may lag; beneath that limit it is snapped up each frame, and above it it rises
 * at a speed between minSpeed and a top speed, faster as it nears the player.
 */
using System;
using UnityEngine;
[Serializable]
public class WaterIsRising : MonoBehaviour
{
    private Transform hero;
    private Vector3 waterToHeroDeltaPos;
    public GameObject water;
    public float minSpeed;
    public float maxSpeed;
    public float useMaxSpeedStartingFromHeight;
    public float maxDistanceToWater;
    public WaterIsRising()
    {
        this.minSpeed = 1f;
        this.maxSpeed = 2f;
        this.useMaxSpeedStartingFromHeight = 15f;
        this.maxDistanceToWater = 2.5f;
    }

    public virtual void Start ()
    {
        this.hero = GameObject.FindWithTag("Player").transform;
        // Taken once. Its y, scaled by maxDistanceToWater, gives the lowest the water may sit.
        this.waterToHeroDeltaPos = this.water.transform.position - this.hero.transform.position;
    }

    public virtual void Update ()
    {
        var heroPos = this.hero.position;
        if (!(this.water.transform.position.y >= heroPos.y + this.waterToHeroDeltaPos.y * this.maxDistanceToWater))
        {
            this.water.transform.position = Vector3.Lerp(this.water.transform.position, heroPos + this.waterToHeroDeltaPos, 0.01f);
            var waterPos = this.water.transform.position;
            // Only x and z keep the 1% lerp, because y is pinned. For example, an offset y of -4
            // and a factor of 2.5 put the water at heroY - 10.
            waterPos.y = heroPos.y + this.waterToHeroDeltaPos.y * this.maxDistanceToWater;
            this.water.transform.position = waterPos;
        }
        else
        {
            var distance = heroPos.y - this.water.transform.position.y;
            var distanceRatio = Mathf.Clamp01(distance / (-this.waterToHeroDeltaPos.y * this.maxDistanceToWater));
            // maxSpeed is used only once the hero is above twice useMaxSpeedStartingFromHeight,
            // which is 30 by default.
            var topSpeed = ((this.useMaxSpeedStartingFromHeight * 2f >= heroPos.y) ? this.minSpeed : this.maxSpeed);
            var waterPos = this.water.transform.position;
            // Closer water gives a smaller ratio, so the speed moves toward topSpeed.
            waterPos.y += Mathf.Lerp(this.minSpeed, topSpeed, 1 - distanceRatio) * Time.deltaTime;
            this.water.transform.position = waterPos;
        }
    }
}

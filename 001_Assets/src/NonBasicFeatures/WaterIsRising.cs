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
        this.waterToHeroDeltaPos = this.water.transform.position - this.hero.transform.position;
    }

    public virtual void Update ()
    {
        var heroPos = this.hero.position;
        if (!(this.water.transform.position.y >= heroPos.y + this.waterToHeroDeltaPos.y * this.maxDistanceToWater))
        {
            this.water.transform.position = Vector3.Lerp(this.water.transform.position, heroPos + this.waterToHeroDeltaPos, 0.01f);
            float x;
            Vector3 vector;
            var vector2 = this.water.transform.position;
            x = heroPos.y + this.waterToHeroDeltaPos.y * this.maxDistanceToWater;
            vector2.y = x;
            vector = vector2;
            this.water.transform.position = vector;
        }
        else
        {
            var num = heroPos.y - this.water.transform.position.y;
            var num2 = Mathf.Clamp01(num / (-this.waterToHeroDeltaPos.y * this.maxDistanceToWater));
            var num3 = ((this.useMaxSpeedStartingFromHeight * 2f >= heroPos.y) ? this.minSpeed : this.maxSpeed);
            float num4;
            Vector3 vector;
            var vector2 = this.water.transform.position;
            num4 = this.water.transform.position.y + (Mathf.Lerp(this.minSpeed, num3, 1 - num2) * Time.deltaTime);
            vector2.y = num4;
            vector = vector2;
            this.water.transform.position = vector;
        }
    }
}

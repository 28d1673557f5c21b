using System;
using UnityEngine;
[Serializable]
public class LevelEnd : MonoBehaviour
{
    public DisplayCount displayStars;
    public DisplayTime displayTime;
    public LevelEnd()
    {
    }

    public virtual void Start ()
    {
        this.audio.volume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
        var num = PlayerPrefs.GetInt("StarsCollected");
        var num2 = PlayerPrefs.GetInt("StarsTotal");
        var num3 = PlayerPrefs.GetFloat("TimeSpent", 0f);
        this.displayStars.maxCount = num2;
        this.displayStars.count = num;
        this.displayTime.showCurrentTime = false;
        this.displayTime.time = num3;
    }

    public virtual void Update ()
    {
        if (Input.GetMouseButtonUp(0))
        {
            var num = PlayerPrefs.GetInt("Replay", 0);
            var levelIndex = PlayerPrefs.GetInt("Next", 0);
            Application.LoadLevel(levelIndex);
        }
    }
}

/*
 * Reads end-of-level results from PlayerPrefs into the star and time displays, and loads the level
 * index stored under "Next" on a mouse click.
 */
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
        var starsCollected = PlayerPrefs.GetInt("StarsCollected");
        var starsTotal = PlayerPrefs.GetInt("StarsTotal");
        var timeSpent = PlayerPrefs.GetFloat("TimeSpent", 0f);
        this.displayStars.maxCount = starsTotal;
        this.displayStars.count = starsCollected;
        // The timer shows the stored total instead of running.
        this.displayTime.showCurrentTime = false;
        this.displayTime.time = timeSpent;
    }

    public virtual void Update ()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // Falls back to scene 0 when no next level is stored.
            var levelIndex = PlayerPrefs.GetInt("Next", 0);
            Application.LoadLevel(levelIndex);
        }
    }
}

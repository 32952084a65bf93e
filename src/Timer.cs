/*
 * Measures level duration in real time. The start time is stored on Awake and replaced with the
 * elapsed seconds on OnDisable.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    public static float levelTimer;


    public void Awake()
    {
        levelTimer = Time.realtimeSinceStartup;
    }

    public void OnDisable()
    {
        // Starting at 10.0 and disabling at 75.5 leaves 65.5. The value is unaffected by
        // timeScale.
        levelTimer = Time.realtimeSinceStartup - levelTimer;
    }
}

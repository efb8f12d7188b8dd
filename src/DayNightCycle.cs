/*
 * Spins this object about its X axis at a steady rate, one full turn every DayNightCycleTime
 * seconds.
 */
using UnityEngine;


public class DayNightCycle : MonoBehaviour
{
    Transform myTransform;
    public float DayNightCycleTime = 90;

    void Awake()
    {
        myTransform = transform;
    }

    void Update()
    {
        // Scaling by deltaTime keeps speed frame-rate independent; at 90 seconds and 60 fps, each
        // frame turns 360 × (1/60) / 90 ≈ 0.067 degrees.
        float degPerFrame = 360f * Time.deltaTime / DayNightCycleTime;
        transform.Rotate(degPerFrame, 0, 0);
    }
}

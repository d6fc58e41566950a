/*
 * Reports elapsed seconds to MediatorUnityAnalytics from a coroutine that Start launches once,
 * with both loops sharing one counter: every second up to 60, then every ten seconds.
 */
using System.Collections;
using UnityEngine;

public class TimerForFirst20Minutes : MonoBehaviour
{
    private float countTimeFromStart;
    private float timeoutTime = 10;
    private float timeoutTimeFirstMinute = 1;
    void Start()
    {
        StartCoroutine(TimerFirst20Minutes());
    }

    private IEnumerator TimerFirst20Minutes()
    {
        while (countTimeFromStart < 60)
        {
            yield return new WaitForSeconds(timeoutTimeFirstMinute);
            countTimeFromStart += timeoutTimeFirstMinute;
            MediatorUnityAnalytics.TimerFirstMinutes((int) countTimeFromStart);
        }
        
        // The check runs before adding, so the last value reported is 1810, sent after the count
        // reaches 1800.
        while (countTimeFromStart <= 1800)
        {
            yield return new WaitForSeconds(timeoutTime);
            countTimeFromStart += timeoutTime;
            MediatorUnityAnalytics.TimerFirstMinutes((int) countTimeFromStart);
        }
    }
}

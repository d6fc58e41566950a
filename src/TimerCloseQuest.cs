/*
 * Counts a quest timer down by one second per second, shown in a Text as mm:ss, and reports
 * failure to BaseQuest when it reaches zero. DecreaseTime, run by a caller as a coroutine, drains
 * a penalty quickly in red and pauses the normal tick meanwhile.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TimerCloseQuest : MonoBehaviour
{
    public float timeInSeconds = 10;

    private Text _text;
    private float _lastTime;
    private float timeDefault;
    private bool isDoneTimer = true;
    private bool _workingCorutine;

    public bool StatusDoneCorutineTimer { get { return isDoneTimer; } }

    void Awake()
    {
        _text = GetComponent<Text>();
        // The starting value is saved so OnEnable and ResetTime can restore it.
        timeDefault = timeInSeconds;
    }

    /// <summary>
    /// Each enable restarts from the saved value and redraws; 90 shows "01:30".
    /// </summary>
    void OnEnable()
    {
        _lastTime = 0;
        _workingCorutine = false;
        timeInSeconds = timeDefault;
        int minutes = (int)(timeInSeconds / 60);
        float seconds = timeInSeconds - minutes * 60;
        _text.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    void Update()
    {
        // While DecreaseTime runs, the tick is held and its accumulator cleared, so only the
        // coroutine changes the time.
        if (_workingCorutine)
        {
            _lastTime = 0;
            return;
        }

        _lastTime += Time.deltaTime;
        // Whole-second steps only; any fraction past 1 is dropped when _lastTime resets.
        if (_lastTime >= 1)
        {
            _lastTime = 0;
            timeInSeconds--;
            int minutes = (int)(timeInSeconds / 60);
            float seconds = timeInSeconds - minutes * 60;
            _text.text = string.Format("{0:00}:{1:00}", minutes, seconds);
            if (timeInSeconds <= 0)
            {
                enabled = false;
                _workingCorutine = true;
                CompleteQuest(false);
            }
        }
    }

    /// <summary>
    /// The display updates on the next tick, not here.
    /// </summary>
    public void ResetTime()
    {
        _lastTime = 0;
        timeInSeconds = timeDefault;
    }


    void CompleteQuest(bool state)
    {
        BaseQuest baseQuest = FindObjectOfType<BaseQuest>();
        if (baseQuest)
        {
            baseQuest.Completed(state);
        }
    }

    /// <summary>
    /// With 8 seconds left and a penalty of 5, the target is 3, reached at 10 units per second in
    /// about half a second. A penalty of 5 from 3 stops at 0, and failure is reported by the next
    /// regular tick, which takes the value below zero.
    /// </summary>
    public IEnumerator DecreaseTime(float deltaTime)
    {
        isDoneTimer = false;
        _workingCorutine = true;
        float endValue = timeInSeconds - deltaTime;
        
        if (endValue < 0)
        {
            endValue = 0;
        }
        
        Color lastColor = _text.color;
        _text.color = Color.red;
        
        // The loop stops within 0.1 of the target, so the value may stay slightly off; seconds are
        // truncated for display here.
        while (Mathf.Abs(timeInSeconds - endValue) >= 0.1f)
        {
            timeInSeconds = Mathf.MoveTowards(timeInSeconds, endValue, Time.deltaTime * 10);
            int minutes = (int)(timeInSeconds / 60);
            int seconds = (int)(timeInSeconds - minutes * 60);
            _text.text = string.Format("{0:00}:{1:00}", minutes, seconds);
            yield return new WaitForEndOfFrame();
        }
        
        _text.color = lastColor;
        _workingCorutine = false;
        isDoneTimer = true;
    }
}

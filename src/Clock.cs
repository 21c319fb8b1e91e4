/// <summary>
/// Measures elapsed game time, or counts down from a given number of milliseconds, and formats the
/// result as minutes and seconds. startClock or startTimer begin a run. pauseClock and resumeClock
/// shift startTime so that paused spans don't count, and stopClock freezes the result in endTime.
/// currentTime reads the live or frozen value in milliseconds and passes it to convertTime. Both
/// start methods do nothing while a run is going, so stopClock must come first.
/// </summary>
[System.Serializable]
public class Clock
{
    /// <summary>
    /// Game time in seconds when the run started; resumeClock moves it later by each paused span.
    /// </summary>
    public float startTime;
    /// <summary>
    /// Elapsed milliseconds frozen by stopClock, and read by currentTime once the clock is stopped.
    /// </summary>
    public float endTime;
    public bool runs;
    /// <summary>
    /// Countdown length in milliseconds, since currentTime subtracts elapsed seconds times 1000
    /// from it.
    /// </summary>
    public float timerTime;
    public bool isTimer;
    /// <summary>
    /// Set only by currentTime when a running countdown reaches zero; startTimer clears it.
    /// </summary>
    public bool timeUp;
    private bool paused;
    private float pauseTime;

    public Clock() {}

    public virtual void startClock()
    {
        if (!this.runs)
        {
            startTime = UnityEngine.Time.time;
            this.isTimer = false;
            this.runs = true;
        }
    }
    public virtual void pauseClock()
    {
        if (runs)
        {
            this.paused = true;
            this.pauseTime = UnityEngine.Time.time;
        }
    }
    public virtual void resumeClock()
    {
        if (runs)
        {
            this.paused = false;
            // Shifting the start by the paused span keeps that span out of elapsed time: started
            // at 10 s, paused at 15 and resumed at 20, the start becomes 15, so at 22 s the clock
            // reads 7000 ms.
            this.startTime = this.startTime + (UnityEngine.Time.time - this.pauseTime);
        }
    }
    public virtual void startTimer(object getTimerVal)
    {
        if (!runs)
        {
            // Accepts any value System.Convert can turn into a float, and treats it as
            // milliseconds.
            this.timerTime = System.Convert.ToSingle(getTimerVal);
            this.startTime = UnityEngine.Time.time;
            this.isTimer = true;
            this.runs = true;
            this.timeUp = false;
        }
    }
    public virtual void stopClock()
    {
        if (this.runs)
        {
            // Stores elapsed milliseconds up to the pause, if paused, rounded, e.g. 2.3456 s becomes 2346.
            this.endTime = UnityEngine.Mathf.Round(((this.paused ? this.pauseTime : UnityEngine.Time.time) - this.startTime) * 1000);
            this.runs = false;
            this.paused = false;
        }
    }

    public virtual object currentTime(object getTimeFormat)
    {
        object result;
        // When stopped, a count-up returns endTime, and a countdown returns timerTime minus the
        // stopped elapsed time, or zero if timeUp was already set.
        if (this.runs)
        {
            if (this.paused)
            {
                // A paused countdown reports what was left at the moment of the pause.
                if (this.isTimer)
                    result = convertTime(UnityEngine.Mathf.Round(this.timerTime - (this.pauseTime - this.startTime) * 1000), getTimeFormat);
                else
                    result = convertTime(UnityEngine.Mathf.Round((this.pauseTime - this.startTime) * 1000), getTimeFormat);
            }
            else if (this.isTimer)
            {
                float remaining = UnityEngine.Mathf.Round(this.timerTime - (UnityEngine.Time.time - this.startTime) * 1000);
                // Remaining time is clamped at zero and timeUp is latched: a 3000 ms timer read at
                // 3.2 s gives -200, which is shown as 0.
                if (!(remaining > 0))
                {
                    timeUp = true;
                    remaining = 0;
                }
                result = convertTime(remaining, getTimeFormat);
            }
            else
            {
                float elapsed = UnityEngine.Mathf.Round((UnityEngine.Time.time - this.startTime) * 1000);
                result = convertTime(elapsed, getTimeFormat);
            }
        }
        else
            result = !isTimer  ? convertTime(this.endTime, getTimeFormat) : !timeUp  ? convertTime(this.timerTime - this.endTime, getTimeFormat) : convertTime(0, getTimeFormat);
        return result;
    }

    public virtual object convertTime(object getCurrentTime, object getTimeFormat)
    {
        // Splits the milliseconds into parts: 83456 gives minutes 1, seconds 83 - 60 = 23 and
        // millis 456.
        float totalMs = System.Convert.ToSingle(getCurrentTime);
        float minutes = UnityEngine.Mathf.FloorToInt(totalMs / 60000);
        float seconds = UnityEngine.Mathf.FloorToInt(totalMs / 1000) - minutes * 60;
        float millis = totalMs - seconds * 1000 - minutes * 60000;
        string min = null;
        string sec = null;
        string ms = null;
        string tenthsStr = null;
        string hundredthsStr = null;
        object ret;
        // Format strings are matched exactly, so 83456 ms becomes 1:23.456, 1:23.45, 1:23.4, 1:23
        // or 83. Any other format returns the float millisecond count unformatted.
        if (Equals(getTimeFormat, "0:00.000"))
        {
            min = string.Empty + minutes;
            sec = string.Empty + seconds;
            if (seconds < 10)
                sec = "0" + sec;
            ms = string.Empty + millis;
            // The two zero pads give three digits, so 5 becomes 005 and 45 becomes 045.
            if (millis < 10)
                ms = "0" + ms;
            if (millis < 100)
                ms = "0" + ms;
            ret = min + ":" + sec + "." + ms;
        }
        else
            if (Equals(getTimeFormat, "0:00.00"))
            {
                min = string.Empty + minutes;
                sec = string.Empty + seconds;
                if (seconds < 10)
                    sec = "0" + sec;
                int hundredths = UnityEngine.Mathf.FloorToInt(millis / 10);
                hundredthsStr = string.Empty + hundredths;
                if (hundredths < 10)
                    hundredthsStr = "0" + hundredthsStr;
                ret = min + ":" + sec + "." + hundredthsStr;
            }
            else
                if (Equals(getTimeFormat, "0:00.0"))
                {
                    min = string.Empty + minutes;
                    sec = string.Empty + seconds;
                    if (seconds < 10)
                        sec = "0" + sec;
                    tenthsStr = string.Empty + UnityEngine.Mathf.FloorToInt(millis / 100);
                    ret = min + ":" + sec + "." + tenthsStr;
                }
                else
                    if (Equals(getTimeFormat, "0:00"))
                    {
                        min = string.Empty + minutes;
                        sec = string.Empty + seconds;
                        if (seconds < 10)
                            sec = "0" + sec;
                        ret = min + ":" + sec;
                    }
                    else
                        if (Equals(getTimeFormat, "plainSec"))
                        {
                            sec = string.Empty + (seconds + minutes * 60);
                            ret = sec;
                        }
                        else
                            ret = totalMs;
        return ret;
    }
}

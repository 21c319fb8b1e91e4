/// <summary>
/// Stopwatch or countdown measured in Time.time seconds; endTime and timerTime are held in
/// milliseconds.
/// </summary>
[System.Serializable]
public class Clock
{
    public float startTime;
    public float endTime;
    public bool runs;
    public float timerTime;
    public bool isTimer;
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
            // Shifts the start forward by the paused span so elapsed time excludes the pause.
            this.startTime = this.startTime + (UnityEngine.Time.time - this.pauseTime);
        }
    }
    /// <summary>
    /// timerTime is taken as milliseconds; starting is ignored while the clock already runs.
    /// </summary>
    public virtual void startTimer(object getTimerVal)
    {
        if (!runs)
        {
            this.timerTime = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(getTimerVal);
            this.startTime = UnityEngine.Time.time;
            this.isTimer = (true);
            this.runs = (true);
            this.timeUp = (false);
        }
    }
    public virtual void stopClock()
    {
        if (this.runs)
        {
            // Stores elapsed milliseconds up to the pause, if paused, rounded, e.g. 2.3456 s becomes 2346.
            this.endTime = UnityEngine.Mathf.Round(((this.paused ? this.pauseTime : UnityEngine.Time.time) - this.startTime) * 1000);
            this.runs = (false);
            this.paused = false;
        }
    }

    [Boo.Lang.DuckTypedAttribute]
    public virtual object currentTime(object getTimeFormat)
    {
        object result;
        // While running, time is computed live; once stopped, the stored endTime is used.
        if (this.runs)
        {
            if (this.paused)
            {
                if (this.isTimer)
                    result = convertTime((object)UnityEngine.Mathf.Round(this.timerTime - (this.pauseTime - this.startTime) * 1000), getTimeFormat);
                else
                    result = convertTime((object)UnityEngine.Mathf.Round((this.pauseTime - this.startTime) * 1000), getTimeFormat);
            }
            else if (this.isTimer)
            {
                float remaining = UnityEngine.Mathf.Round(this.timerTime - (UnityEngine.Time.time - this.startTime) * 1000);
                // Reaching zero or below marks timeUp and clamps so negative times are never
                // shown.
                if (!(remaining > 0))
                {
                    timeUp = (true);
                    remaining = (0);
                }
                result = convertTime((object)remaining, getTimeFormat);
            }
            else
            {
                float elapsed = UnityEngine.Mathf.Round((UnityEngine.Time.time - this.startTime) * 1000);
                result = convertTime((object)elapsed, getTimeFormat);
            }
        }
        else
            result = !isTimer  ? convertTime(((object)(this.endTime)), getTimeFormat) : !timeUp  ? convertTime(((object)((this.timerTime - (this.endTime)))), getTimeFormat) : convertTime(((object)(0)), getTimeFormat);
        return result;
    }

    [Boo.Lang.DuckTypedAttribute]
    public virtual object convertTime(object get_currenttime, object get_time_format)
    {
        float totalMs = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(get_currenttime);
        float minutes = UnityEngine.Mathf.FloorToInt(totalMs / (60000));
        float seconds = ((UnityEngine.Mathf.FloorToInt(totalMs / (1000))) - (((minutes * (60)))));
        float millis = ((totalMs - (seconds * (1000))) - (((minutes * (60000)))));
        string min = null;
        string sec = null;
        string ms = null;
        string hs = null;
        string hundredthsStr = null;
        object tf = get_time_format;
        object ret;
        // Formats are matched by exact string; an unknown format returns the raw millisecond
        // float.
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((object)(tf)), ((object)("0:00.000"))))
        {
            min = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(minutes)));
            sec = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(seconds)));
            if (seconds < 10)
                sec = ((string)(Boo.Lang.Runtime.RuntimeServices.op_Addition("0", sec)));
            ms = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(millis)));
            // Pads millis to three digits: 5 becomes "005", 42 becomes "042".
            if (millis < 10)
                ms = Boo.Lang.Runtime.RuntimeServices.op_Addition("0", ms);
            if (millis < 100)
                ms = Boo.Lang.Runtime.RuntimeServices.op_Addition("0", ms);
            ret = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(min, ":"), sec), "."), ms);
        }
        else
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((object)(tf)), ((object)("0:00.00"))))
            {
                min = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(minutes)));
                sec = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(seconds)));
                if (seconds < 10)
                    sec = ((string)(Boo.Lang.Runtime.RuntimeServices.op_Addition("0", sec)));
                // Hundredths drop the last millisecond digit: 257 ms becomes 25.
                int hundredths = UnityEngine.Mathf.FloorToInt(millis / (10));
                hundredthsStr = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(hundredths)));
                if (hundredths < 10)
                    hundredthsStr = ((string)(Boo.Lang.Runtime.RuntimeServices.op_Addition("0", hundredthsStr)));
                ret = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(min, ":"), sec), "."), hundredthsStr);
            }
            else
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((object)(tf)), ((object)("0:00.0"))))
                {
                    min = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(minutes)));
                    sec = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(seconds)));
                    if (seconds < 10)
                        sec = ((string)(Boo.Lang.Runtime.RuntimeServices.op_Addition("0", sec)));
                    // Tenths are not padded because FloorToInt(millis/100) is always a single
                    // digit.
                    hs = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(UnityEngine.Mathf.FloorToInt(millis / (100)))));
                    ret = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(min, ":"), sec), "."), hs);
                }
                else
                    if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((object)(tf)), ((object)("0:00"))))
                    {
                        min = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(minutes)));
                        sec = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(seconds)));
                        if (seconds < 10)
                            sec = ((string)(Boo.Lang.Runtime.RuntimeServices.op_Addition("0", sec)));
                        ret = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(min, ":"), sec);
                    }
                    else
                        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(((object)(tf)), ((object)("plainSec"))))
                        {
                            // Whole seconds including minutes: 1 min 15 s gives "75".
                            sec = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, ((object)(seconds + minutes * 60)));
                            ret = sec;
                        }
                        else
                            ret = totalMs;
        return ret;
    }
}

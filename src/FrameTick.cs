using UnityEngine;

/// <summary>
/// This Script is call FrameTick 
/// 
/// </summary>
public class FrameTick {

    public delegate void FrameTickCallBack();

    private FrameTickCallBack frameTickCallBack;

    /// <summary>
    /// is loop call the callBack
    /// </summary>
    private bool isLoop;

    private float lastTime;

    //the start count time 
    private float startTime;
    //if frameTick start running 
    private bool isStarted;


    private bool enabled;

    /// <summary>
    /// the FrameTick constructed Function 
    /// </summary>
    /// <param name="times">the time in seconds this frameTick waits before calling back</param>
    /// <param name="callBack">whehn this frameTick end then call this callBack function</param>
    /// <param name="isLoop">wheather is loop call this callback</param>
    /// <param name="isStart">whether auto start this frameTick</param>
    public FrameTick(float times, FrameTickCallBack callBack , bool isLoop = false, bool isStart = true)
    {
        // Holds the wait time in seconds, not a timestamp.
        this.lastTime = times;
        this.frameTickCallBack = callBack;
        this.isLoop = isLoop;
        this.isStarted = false;
        if (isStart) Start();
    }

    public bool Enabled
    {
        get { return enabled; }
    }

    /// <summary>
    /// if this frameTick need start this must call
    /// </summary>
    public void Start()
    {
        this.isStarted = true;
        // startTime holds elapsed seconds since the last fire, not a clock reading.
        this.startTime = 0.0f;
        this.enabled = true;
    }

    /// <summary>
    /// reset the elapsed time of this frameTick
    /// </summary>
    public void Reset()
    {
        this.startTime = 0.0f;
    }

    /// <summary>
    /// Takes effect on the next Update and keeps the elapsed time, so a shorter time can fire at
    /// once.
    /// </summary>
    public void SetTime(float time)
    {
        this.lastTime = time;
    }

    /// <summary>
    /// the Update must call every frame in MonoBehavior Script 
    /// </summary>
    public void Update()
    {
        if (!isStarted)
            return;
        startTime += Time.deltaTime;
        // Any overshoot is dropped when the count resets, so a looping tick drifts later over
        // time.
        if (startTime >= this.lastTime)
        {
            //check is not null then call the callback function
            if (frameTickCallBack != null)
            {
                frameTickCallBack.Invoke();
            }

            //if not loop call will be disabled
            if (!isLoop)
            {
                // Only the Enabled flag changes; Update keeps counting and calling back, since it
                // checks isStarted alone.
                this.enabled = false;
            }

            //reset this frameTick
            Reset();
        }
    }

    /// <summary>
    /// call this will disposed this frameTick
    /// </summary>
    public void Dispose()
    {
        // The tick keeps counting after this but has nothing left to call.
        this.enabled = false;
        this.frameTickCallBack = null;
        Reset();
    }


}

/*
 * Runs a callback from a MonoBehaviour's Update: every frame, after each interval, or a fixed
 * number of times. GetInstance returns an idle component from a given GameObject, or from a shared
 * persistent one it creates, and adds a new component when none is idle. StartTimer sets the
 * callback, interval and repeat count; Update polls a TimerItem and calls the callback each time
 * it completes. StopTimer and Restart switch it off and on. Unity's enabled flag is kept in step
 * with mIsEnabled, so idle components stop receiving Update.
 */
using System;
using UnityEngine;
using galrera;

/// <summary>
/// 单个脚本分发Update事件
/// </summary>
public class SingleUpdateCS : MonoBehaviour {
    private static int globalSerialId;
    /// <summary>
    /// Shared by all instances. OnDestroy on any instance clears it, so the next parameterless
    /// GetInstance creates a new GameObject.
    /// </summary>
    private static GameObject driver;
    private int _serialId; // 序列化ID

    protected TimerItem timeItem;
    protected bool mIsEnabled;
    protected Action updateFunc;
    protected int times;
    protected int count;

    /// <summary>
    /// Each new component takes the next value of the static counter, so the first gets 1.
    /// </summary>
    public SingleUpdateCS() {
        timeItem = new TimerItem();
        globalSerialId++;
        _serialId = globalSerialId;
    }

    /// <summary>
    /// 获取一个实例
    /// </summary>
    /// <returns></returns>
    public static SingleUpdateCS GetInstance() {
        if (driver == null) {
            driver = new GameObject("timer->driver");
            DontDestroyOnLoad(driver);
        }

        return GetInstance(driver);
    }

    /// <summary>
    /// 获取实例
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    public static SingleUpdateCS GetInstance(GameObject go) {
        SingleUpdateCS[] list = go.GetComponents<SingleUpdateCS>();
        for (int i = 0; i < list.Length; i++) {
            // Idle includes components stopped with StopTimer(false). These still hold their old
            // callback until StartTimer replaces it.
            if (!list[i].mIsEnabled) {
                return list[i];
            }
        }

        SingleUpdateCS driver = go.AddComponent<SingleUpdateCS>();
        return driver;
    }

    /// <summary>
    /// 获取唯一ID
    /// </summary>
    public int serialId {
        get {
            return _serialId;
        }
    }

    private void OnDestroy() {
        driver = null;
        updateFunc = null;
        mIsEnabled = false;
    }

    private void Update() {
        if (mIsEnabled) {
            if (updateFunc == null) {
                enabled = false;
                mIsEnabled = false;
                return;
            }

            // The timer restarts before the callback runs. With time 0 it completes every frame,
            // so the callback runs each frame.
            if (timeItem.isComplete) {
                timeItem.Reset();
                updateFunc();

                // A times of 0 or less repeats until stopped. With times 3, the third call turns
                // the component off.
                if (times > 0) {
                    count++;
                    if (count >= times) {
                        enabled = false;
                        mIsEnabled = false;
                    }
                }
            }
        }
        else {
            enabled = false;
        }
    }

    public bool StartTimer(Action callBack) {
        return StartTimer(callBack, 0, 0);
    }

    public bool StartTimer(Action callBack, float time) {
        return StartTimer(callBack, time, 0);
    }

    public bool StartTimer(Action callBack, float time, int times) {
        // A null callback leaves the component off and returns false.
        mIsEnabled = callBack == null ? false : true;
        updateFunc = callBack;
        enabled = mIsEnabled;
        this.times = times;
        timeItem.totalTime = time;
        timeItem.Reset();
        count = 0;

        return mIsEnabled;
    }

    /// <summary>
    /// Keeps the callback, interval and repeat count, and starts the interval and the call count
    /// over.
    /// </summary>
    public bool Restart() {
        mIsEnabled = updateFunc == null ? false : true;
        enabled = mIsEnabled;
        timeItem.Reset();
        count = 0;
        return mIsEnabled;
    }

    /// <summary>
    /// Always returns false. Clearing the action makes IsEmpty true.
    /// </summary>
    public bool StopTimer(bool clearAction = true) {
        mIsEnabled = false;
        enabled = false;
        if (clearAction) {
            updateFunc = null;
        }
        return mIsEnabled;
    }

    public bool IsEmpty() {
        return updateFunc == null;
    }
}

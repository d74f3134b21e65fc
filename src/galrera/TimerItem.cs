/*
 * Measures a duration from a start time, using either unscaled real time or Unity's scaled game
 * time. Reset sets the start to the current time plus an offset. The properties derive end,
 * remaining and elapsed time, completion and a progress fraction from that start and totalTime.
 * Nothing advances on its own; every value is computed from the clock when read.
 */
using UnityEngine;

namespace galrera {
    /// <summary>
    /// 定时器
    /// </summary>
    public class TimerItem {
        /// <summary>
        /// realtimeSinceStartup ignores Time.timeScale; Time.time follows it.
        /// </summary>
        public bool useRealTime = true;
        protected float _startTime;
        protected float _totalTime;
        protected bool _isComplete;
        public TimerItem() {
        }

        /// <summary>
        /// 获取当前时间
        /// </summary>
        /// <returns></returns>
        protected virtual float GetTime() {
            if (useRealTime) {
                return Time.realtimeSinceStartup;
            }
            return Time.time;
        }

        public void Reset() {
            Reset(0);
        }

        /// <summary>
        /// 重设开始时间,offset负值提前N秒,正值延后x秒
        /// </summary>
        /// <param name="offset">时间偏移</param>
        public void Reset(float offset) {
            _startTime = GetTime() + offset;
            _isComplete = false;
        }

        /// <summary>
        /// 获取开始时间
        /// </summary>
        public float startTime {
            get { return _startTime; }
        }

        /// <summary>
        /// 获取/设置用时
        /// </summary>
        public float totalTime {
            get {
                return _totalTime;
            }
            set {
                // Negative values are ignored and the previous duration stays. The default of 0
                // makes a new timer complete on its first check.
                if (value >= 0)
                    _totalTime = value;
            }
        }

        /// <summary>
        /// 结束/死亡时间
        /// </summary>
        public float endTime {
            get {
                return totalTime + _startTime;
            }
        }

        /// <summary>
        /// 剩余时间
        /// </summary>
        public float leftTime {
            get {
                // Becomes negative once the duration has passed.
                return totalTime - GetTime() + _startTime;
            }
        }

        /// <summary>
        /// 已经过的时间
        /// </summary>
        public float passedTime {
            get {
                return GetTime() - _startTime;
            }
        }

        /// <summary>
        /// 是否完成
        /// </summary>
        public bool isComplete {
            get {
                // Once complete, it stays complete until Reset, even if totalTime is raised later.
                if (_isComplete)
                    return true;

                _isComplete = GetTime() >= _startTime + totalTime;
                return _isComplete;
            }
        }

        /// <summary>
        /// 获取进度(返回值在0到1之间)
        /// </summary>
        public float progress {
            get {
                if (totalTime <= 0)
                    return 1;

                if (_isComplete)
                    return 1;

                // With totalTime 2 and 0.5 s elapsed, this gives 0.25. The value is capped at 1
                // but not floored, so after Reset with a positive offset it is negative until the
                // start time.
                float p = (GetTime() - _startTime) / totalTime;
                if (p >= 1)
                    p = 1;

                return p;
            }
        }
    }
}

/*
 * Measures the milliseconds between Start and Stop using Environment.TickCount, and reports a live
 * value while the counter is running.
 */
using System;

namespace Qualero.LineGene.Commons
{
    /// <summary>
    /// 计时器
    /// </summary>
    public class TimeCounter
    {
        private int _startTickCount;
        private int _stopTickCount;
        /// <summary>
        /// 耗时(单位：毫秒)
        /// </summary>
        public int Millseconds
        {
            get
            {
                if (IsCounting)
                {
                    // The int subtraction wraps, so the difference stays correct across a
                    // TickCount rollover as long as the interval is under about 24.8 days.
                    return Environment.TickCount - _startTickCount;
                }
                return _stopTickCount - _startTickCount;
            }
        }

        /// <summary>
        /// 正在计时
        /// </summary>
        public bool IsCounting { get; private set; }

        /// <summary>
        /// 开始计时
        /// </summary>
        public void Start()
        {
            // A second Start while running is ignored and does not reset the start time.
            if (!IsCounting)
            {
                // A Start after Stop begins a fresh interval; durations are not accumulated.
                _startTickCount = Environment.TickCount;
                IsCounting = true;
            }
        }

        /// <summary>
        /// 停止计时
        /// </summary>
        /// <returns></returns>
        public int Stop()
        {
            if (IsCounting)
            {
                _stopTickCount = Environment.TickCount;
                IsCounting = false;
            }
            // Calling Stop when the counter is not running returns the last measured interval, or
            // 0 if it was never started.
            return Millseconds;
        }
    }
}

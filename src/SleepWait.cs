/*
 * Polls a condition at a fixed interval until it turns false or the time budget runs out, then
 * reports the condition's last value.
 */
using System;
using System.Linq;
using System.Threading;

namespace Qualero.LineGene
{
    /// <summary>
    /// 得到等待超时的机制：
    /// 休眠一段指定的时间后检测“是否已超时”（倒计时的剩余时间到0了？是否收到信号来结束休眠）。
    /// 在这段休眠的时间内，如果有外部线程改变了“是否已超时”的值，则立即结束休眠，做后续处理。
    /// </summary>
    public static class SleepWait
    {
        /// <summary>
        /// 休眠后根据条件判断是否需要继续等待
        /// </summary>
        /// <param name="timeoutMillseconds">超时时间(单位：毫秒)-用于得到是否继续等待的结果(例如当时间到时选择不再等待)</param>
        /// <param name="continueWait">继续等待的条件(一般用于判断是否收到了通知而结束等待的信号、如果是外部线程发的通知则要注意Lock住判断的条件及收到通知后的值)</param>
        /// <param name="intervalMillseconds">间隔时间(单位：毫秒)，每次休眠检测是否可以继续等待的时间间隔</param>
        /// <returns>是否已超时(如果超时返回false，一般应用于超时后抛出超时异常)</returns>
        public static bool Wait(int timeoutMillseconds, Func<bool> continueWait, int intervalMillseconds = 10)
        {
            // With no time budget, the condition is checked once without sleeping.
            if (timeoutMillseconds < 1)
            {
                return continueWait();
            }
            // The interval is clamped to between 1 ms and the whole timeout.
            if (intervalMillseconds < 1)
            {
                intervalMillseconds = 1;
            }
            else if (intervalMillseconds > timeoutMillseconds)
            {
                intervalMillseconds = timeoutMillseconds;
            }
            while (timeoutMillseconds > 0 && continueWait())
            {
                long startTickCount = Environment.TickCount;
                Thread.Sleep(Math.Min(intervalMillseconds, timeoutMillseconds));
                long runTime = Environment.TickCount - startTickCount;
                // A sleep that overran the interval by less than 10 seconds is charged in full. A
                // reading that is shorter than the interval, negative, or huge (after a clock
                // rollover or suspend) is charged only the nominal interval. Example: with a
                // timeout of 100 and an interval of 10, a 15 ms sleep leaves 85.
                if (runTime > intervalMillseconds && (runTime < intervalMillseconds + 10000))
                {
                    timeoutMillseconds -= (int)runTime;
                }
                else
                {
                    timeoutMillseconds -= intervalMillseconds;
                }
            }
            // True means the condition still held when the budget ran out; false means it was
            // released in time.
            return continueWait();
        }
    }
}

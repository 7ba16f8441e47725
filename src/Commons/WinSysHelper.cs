/*
 * Keeps Windows from sleeping or turning off the display, and later releases that request, through
 * SetThreadExecutionState.
 */
using System.Runtime.InteropServices;

namespace Qualero.LineGene.Commons
{
    /// <summary>
    /// Win系统接口操作助手，访问的是kernel32.dll
    /// </summary>
    public static class WinSysHelper
    {
        const uint ES_SYSTEM_REQUIRED = 0x00000001;
        const uint ES_DISPLAY_REQUIRED = 0x00000002;
        const uint ES_CONTINUOUS = 0x80000000;

        #region API 声明
        /// <summary>
        /// 设置系统的执行状态。
        /// 允许调用程序通知系统它正在使用中并且应该在很长时间内（它们继续运行）禁止系统进机睡眠或显示。
        /// </summary>
        /// <param name="esFlags"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        static extern uint SetThreadExecutionState(uint esFlags);
        #endregion

        /// <summary>
        /// 禁用系统休眠模式。
        /// 注意：在应用程序退出时，应调用此方法来释放禁用的休眠模式。
        /// </summary>
        public static void DisableSystemSleep()
        {
            // ES_CONTINUOUS makes the system and display requirements persist until another call
            // with ES_CONTINUOUS replaces them. The previous state returned by the call is
            // discarded.
            SetThreadExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED | ES_DISPLAY_REQUIRED);
        }

        /// <summary>
        /// 恢复系统正常电源策略，如本机计算机属性中所设的。
        /// </summary>
        public static void RestoreSystemSleepState()
        {
            // Passing ES_CONTINUOUS alone clears the requirements set by DisableSystemSleep.
            SetThreadExecutionState(ES_CONTINUOUS);
        }
    }
}

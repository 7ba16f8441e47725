/*
 * Supplies ILogManager instances. It prefers a logging library found next to this assembly and
 * otherwise falls back to a built-in manager that creates SimpleLogger objects. Default loads once
 * on first read and caches whatever it gets, including the fallback, so a failed load is not
 * retried. Assigning Default replaces the cached manager, and assigning null makes the next read
 * load again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Qualero.LineGene.Commons.Log
{
    /// <summary>
    /// Log管理器。
    /// </summary>
    public class LogManager
    {
        static ILogManager _logManager = null;

        /// <summary>
        /// 获取默认的Log管理器。
        /// </summary>
        public static ILogManager Default
        {
            get
            {
                if (_logManager == null)
                {
                    _logManager = LogManager.LoadLogManager();
                }
                if (_logManager == null)
                {
                    _logManager = new SimpleLogManager();
                }
                return _logManager;
            }
            set
            {
                _logManager = value;
            }
        }

        /// <summary>
        /// 当前类的Logger实例。
        /// </summary>
        /// <returns>ILogger接口对象。</returns>
        public static ILogger GetCurrentClassLogger()
        {
            // Frame 1 is the method that called GetCurrentClassLogger, so the logger is named
            // after that method's declaring type. When called from a static field initializer,
            // that type is the declaring class itself.
            StackFrame sf = new StackFrame(1, false);

            return LogManager.Default.GetLogger(sf.GetMethod().DeclaringType.FullName);
        }

        /// <summary>
        /// 装载Log管理器。
        /// </summary>
        /// <returns>Log管理器。</returns>
        private static ILogManager LoadLogManager()
        {
            try
            {
                // log adaptor
                string binDir = Path.GetDirectoryName(typeof(LogManager).Assembly.Location);
                // The files are searched in this order beside the assembly. The first type named
                // LogManager that can be adapted is wrapped by LogManagerAdaptor and returned.
                foreach (string dllName in new string[] { "LogAdaptor.dll", "NLog.dll" })
                {
                    string logDll = Path.Combine(binDir, dllName);
                    if (File.Exists(logDll))
                    {
                        foreach (var type in Assembly.LoadFile(logDll).GetTypes())
                        {
                            // If a single type cannot be adapted, it is skipped and the search
                            // continues. An error while loading a file or listing its types ends
                            // the whole search, which then falls back to the built-in manager.
                            try
                            {
                                if (type.Name == "LogManager")
                                {
                                    return LogManagerAdaptor.CreateLogManager(type);
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// 简单Log管理器实现。
        /// </summary>
        class SimpleLogManager : ILogManager
        {
            /// <summary>
            /// 获取实例。
            /// </summary>
            /// <param name="type">类型。</param>
            /// <returns>Log实例。</returns>
            public ILogger GetLogger(Type type)
            {
                return this.GetLogger(type.FullName);
            }

            /// <summary>
            /// 获取当前类的实例。
            /// </summary>
            /// <returns>Log实例。</returns>
            public ILogger GetCurrentClassLogger()
            {
                StackFrame sf = new StackFrame(1, false);

                return this.GetLogger(sf.GetMethod().DeclaringType.FullName);
            }

            /// <summary>
            /// 根据名称获取实例。
            /// </summary>
            /// <param name="name">名称。</param>
            /// <returns></returns>
            public ILogger GetLogger(string name)
            {
                // A new logger object is created on every call; nothing is cached by name.
                return new SimpleLogger(name);
            }
        }
    }
}

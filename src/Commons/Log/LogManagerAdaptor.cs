/*
 * Adapts a logging type found by reflection into ILogManager. CreateLogManager first looks for a
 * public static GetLogger(string) on the type. Otherwise it creates an instance and uses it
 * directly if it already implements ILogManager, or else calls its public GetLogger(string). Each
 * logger obtained is returned as it is when it implements ILogger and is otherwise wrapped in
 * LoggerAdaptor.
 */
using System;
using System.Reflection;

namespace Qualero.LineGene.Commons.Log
{
    internal class LogManagerAdaptor : ILogManager
    {
        /// <summary>
        /// Every name lookup ends in this delegate, which the two factory methods build over a
        /// reflected GetLogger.
        /// </summary>
        private delegate ILogger GetLoggerDelegate(string name);
        private readonly GetLoggerDelegate _getLogger;
        private LogManagerAdaptor(GetLoggerDelegate getLogger)
        {
            this._getLogger = getLogger;
        }
        public ILogger GetLogger(Type type)
        {
            return this.GetLogger(type.FullName);
        }
        public ILogger GetCurrentClassLogger()
        {
            // Frame 1 belongs to the caller of this method, so the logger is named after the
            // caller's declaring type.
            System.Diagnostics.StackFrame stackFrame = new System.Diagnostics.StackFrame(1, false);
            return this.GetLogger(stackFrame.GetMethod().DeclaringType.FullName);
        }
        public ILogger GetLogger(string name)
        {
            return this._getLogger(name);
        }
        public static ILogManager CreateLogManager(Type type)
        {
            ILogManager logManager = LogManagerAdaptor.CreateLogManagerFromStaticMethod(type);
            // A null result means no static GetLogger(string) was found, so an instance is tried
            // next.
            if (logManager == null)
            {
                logManager = LogManagerAdaptor.CreateLogManagerFromInstance(type);
            }
            return logManager;
        }
        private static ILogManager CreateLogManagerFromStaticMethod(Type type)
        {
            MethodInfo method = type.GetMethod("GetLogger", BindingFlags.Public | BindingFlags.Static, null, new Type[]
            {
                typeof(string)
            }, null);
            if (method == null)
            {
                return null;
            }
            return new LogManagerAdaptor(delegate(string name)
            {
                object obj = method.Invoke(null, new object[]
                {
                    name
                });
                ILogger logger = obj as ILogger;
                if (logger == null)
                {
                    logger = new LoggerAdaptor(obj);
                }
                return logger;
            });
        }
        private static ILogManager CreateLogManagerFromInstance(Type type)
        {
            // Assembly.CreateInstance uses the type's parameterless constructor.
            object obj = type.Assembly.CreateInstance(type.FullName);
            ILogManager logManager = obj as ILogManager;
            if (logManager == null)
            {
                // This overload finds only public methods, static or instance.
                MethodInfo method = obj.GetType().GetMethod("GetLogger", new Type[]
                {
                    typeof(string)
                });
                logManager = new LogManagerAdaptor(delegate(string name)
                {
                    object loggerObj = method.Invoke(obj, new object[]
                    {
                        name
                    });
                    ILogger logger = loggerObj as ILogger;
                    if (logger == null)
                    {
                        logger = new LoggerAdaptor(loggerObj);
                    }
                    return logger;
                });
            }
            return logManager;
        }
    }
}

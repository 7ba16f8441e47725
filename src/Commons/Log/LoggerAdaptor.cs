/*
 * Wraps a logger object of any type and calls its level methods through reflection. The first
 * adaptor for a given runtime type builds a LoggerType, which looks up an Is{Level}Enabled
 * property and a Level(string, params object[]) method for Debug, Info, Warn and Error and stores
 * them as delegates. Later adaptors for the same type reuse that LoggerType from a shared
 * dictionary. Every ILogger member then forwards to those delegates by level name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
namespace Qualero.LineGene.Commons.Log
{
    /// <summary>
    /// NLog log适配器。
    /// </summary>
    internal class LoggerAdaptor : ILogger
    {
        object logger;
        LoggerType loggerType;
        private static Dictionary<Type, LoggerType> loggerTypes = new Dictionary<Type, LoggerType>();

        public LoggerAdaptor(object logger)
        {
            this.logger = logger;
            // The lock guards the static cache across threads. If building the LoggerType throws,
            // nothing is added to the cache and the exception leaves the constructor.
            lock (loggerTypes)
            {
                Type type = logger.GetType();
                loggerTypes.TryGetValue(type, out loggerType);
                if (loggerType == null)
                {
                    loggerType = new LoggerType(type);
                    loggerTypes.Add(type, loggerType);
                }
            }
        }

        public bool IsDebugEnabled
        {
            get { return loggerType.IsEnabled("Debug", logger); }
        }

        public bool IsErrorEnabled
        {
            get { return loggerType.IsEnabled("Error", logger); }
        }

        public bool IsWarnEnabled
        {
            get { return loggerType.IsEnabled("Warn", logger); }
        }

        public bool IsInfoEnabled
        {
            get { return loggerType.IsEnabled("Info", logger); }
        }

        public void Debug(string message, params object[] args)
        {
            loggerType.Log("Debug", logger, message, args);
        }

        public void Error(Exception ex)
        {
            // The full text of the exception, including its stack trace, is logged as the message
            // with no format arguments.
            loggerType.Log("Error", logger, ex.ToString(), null);
        }

        public void Error(string message, params object[] args)
        {
            loggerType.Log("Error", logger, message, args);
        }

        public void Warn(string message, params object[] args)
        {
            loggerType.Log("Warn", logger, message, args);
        }

        public void Info(string message, params object[] args)
        {
            loggerType.Log("Info", logger, message, args);
        }

        public void TempInfo(string message, params object[] args)
        {
            // Logged at Info level, exactly like Info.
            loggerType.Log("Info", logger, message, args);
        }

        class LoggerType
        {
            /// <summary>
            /// Both dictionaries are keyed by level name and filled once in the constructor; any
            /// other name passed to IsEnabled or Log throws KeyNotFoundException.
            /// </summary>
            Dictionary<string, IsEnabledDelegate> properties = new Dictionary<string, IsEnabledDelegate>();
            Dictionary<string, LogDelegate> methods = new Dictionary<string, LogDelegate>();

            public LoggerType(Type loggerType)
            {
                Action<string> action = (string name) =>
                {
                    string isEnabledName = string.Format("Is{0}Enabled", name);
                    var isEnabled = loggerType.GetProperty(isEnabledName);
                    if (isEnabled == null)
                    {
                        // A logger type that lacks the property for any of the four levels is
                        // rejected while the adaptor is being built, not later at logging time.
                        throw new NotImplementedException(string.Format("Property:{0}", isEnabledName));
                    }
                    properties.Add(name, (target) =>
                    {
                        return (bool)isEnabled.GetValue(target, null);
                    });
                    MethodInfo method = loggerType.GetMethod(name, new Type[] { typeof(string), typeof(object[]) });
                    // A method with this signature is accepted only when its object[] parameter is
                    // declared with params.
                    if (method != null && !IsParams(method.GetParameters()[1]))
                    {
                        throw new NotImplementedException(string.Format("Method:{0}", name));
                    }
                    methods.Add(name, (target, message, args) =>
                    {
                        // args is passed as a single object[] element, so it arrives as the
                        // method's params array rather than being expanded. An exception thrown
                        // inside the method arrives wrapped in TargetInvocationException.
                        method.Invoke(target, new object[] { message, args });
                    });
                };
                action("Debug");
                action("Info");
                action("Warn");
                action("Error");
            }

            public bool IsEnabled(string name, object target)
            {
                return properties[name](target);
            }

            public void Log(string name, object target, string message, object[] args)
            {
                methods[name](target, message, args);
            }

            private static bool IsParams(ParameterInfo param)
            {
                return Attribute.IsDefined(param, typeof(ParamArrayAttribute));
            }

            private delegate bool IsEnabledDelegate(object target);
            private delegate void LogDelegate(object target, string message, object[] args);
        }
    }
}

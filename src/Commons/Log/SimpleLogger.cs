/*
 * File-backed ILogger whose instances differ only in name and share three static
 * RollableFileLogger targets: a general log, an error log and a temporary CSV. Each level method
 * checks its enabled flag, formats the message and appends a line to the general log. ErrorInfo
 * and TempInfo write to the other two files without checking any flag. Write failures are
 * swallowed.
 */
using System;
using System.Reflection;

namespace Qualero.LineGene.Commons.Log
{
    public class SimpleLogger : ILogger
    {
        /// <summary>
        /// All instances share these; the first constructor call creates them. The paths sit next
        /// to the entry assembly, or next to the executing one when there is no entry assembly.
        /// </summary>
        private static RollableFileLogger _fileLogger;
        private static RollableFileLogger _errLogger;
        private static RollableFileLogger _tempLogger;

        public readonly string Name;
        public bool IsErrorEnabled
        {
            get;
            set;
        }
        public bool IsWarnEnabled
        {
            get;
            set;
        }
        public bool IsInfoEnabled
        {
            get;
            set;
        }
        public bool IsDebugEnabled
        {
            get;
            set;
        }
        public SimpleLogger(string name)
        {
            this.Name = name;
            if (_fileLogger == null)
            {
                string logPath = null;
                if (Assembly.GetEntryAssembly() != null)
                {
                    // For an entry assembly Tool.exe, the three targets are Tool.exe.log,
                    // Tool.exeError.log and Tool.exeTemp.csv in the same folder.
                    logPath = Assembly.GetEntryAssembly().Location + ".log";
                }
                else
                {
                    logPath = Assembly.GetExecutingAssembly().Location + ".log";
                }
                _fileLogger = new RollableFileLogger(logPath);
            }

            if (_errLogger == null)
            {
                string logPath = null;
                if (Assembly.GetEntryAssembly() != null)
                {
                    logPath = Assembly.GetEntryAssembly().Location + "Error.log";
                }
                else
                {
                    logPath = Assembly.GetExecutingAssembly().Location + "Error.log";
                }
                _errLogger = new RollableFileLogger(logPath);
            }

            if (_tempLogger == null)
            {
                string logPath = null;
                if (Assembly.GetEntryAssembly() != null)
                {
                    logPath = Assembly.GetEntryAssembly().Location + "Temp.csv";
                }
                else
                {
                    logPath = Assembly.GetExecutingAssembly().Location + "Temp.csv";
                }
                _tempLogger = new RollableFileLogger(logPath);
            }
            // Warn and Debug stay off by default, since bool properties start as false.
            this.IsInfoEnabled = true;
            this.IsErrorEnabled = true;
        }
        private void Log(string level, string message)
        {
            try
            {
                _fileLogger.WriteLine(level, this.Name, message);
            }
            catch (Exception)
            {
            }
        }
        [System.Diagnostics.Conditional("DEBUG")]
        private void InitializeDebug()
        {
            this.IsDebugEnabled = false;
            this.IsInfoEnabled = true;
            this.IsWarnEnabled = true;
        }
        public void Error(Exception ex)
        {
            if (this.IsErrorEnabled)
            {
                // Exception.ToString includes the type, the message and the stack trace.
                this.Log("ERROR", ex.ToString());
            }
        }
        public void Error(string message, params object[] args)
        {
            if (this.IsErrorEnabled)
            {
                this.Log("ERROR", this.FormatString(message, args));
            }
        }
        public void Warn(string message, params object[] args)
        {
            if (this.IsWarnEnabled)
            {
                this.Log("WARN", this.FormatString(message, args));
            }
        }
        public void Info(string message, params object[] args)
        {
            if (this.IsInfoEnabled)
            {
                this.Log("INFO", this.FormatString(message, args));
            }
        }
        public void Debug(string message, params object[] args)
        {
            if (this.IsDebugEnabled)
            {
                this.Log("DEBUG", this.FormatString(message, args));
            }
        }
        public void ErrorInfo(string message, params object[] args)
        {
            try
            {
                // Writes to the error file with the message as given, whether or not
                // IsErrorEnabled is set.
                _errLogger.WriteLine("ERROR", this.Name, message);
            }
            catch (Exception)
            {
            }
        }
        public void TempInfo(string message, params object[] args)
        {
            try
            {
                // Level and name are written empty, so each line holds the timestamp, two empty
                // fields and the message.
                _tempLogger.WriteLine("", "", message);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Without arguments the message is returned untouched, so text with braces such as "{x}"
        /// never reaches string.Format. With arguments, Info("{0} rows", 5) logs "5 rows".
        /// </summary>
        private string FormatString(string message, params object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return message;
            }
            return string.Format(message, args);
        }
    }
}

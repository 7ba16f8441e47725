/*
 * Logging contract with formatted messages for each severity, an overload for exceptions, and
 * flags that let callers skip building messages for levels that are off.
 */
using System;

namespace Qualero.LineGene.Commons.Log
{
    public interface ILogger
    {
        void Error(Exception ex);
        void Error(string message, params object[] args);
        void Warn(string message, params object[] args);
        void Info(string message, params object[] args);
        void Debug(string message, params object[] args);
        void TempInfo(string message, params object[] args);

        bool IsErrorEnabled { get; }
        bool IsWarnEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsDebugEnabled { get; }
    }
}

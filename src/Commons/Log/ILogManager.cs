/*
 * Contract for getting named loggers by string, by type or for the calling class.
 */
using System;

namespace Qualero.LineGene.Commons.Log
{
    public interface ILogManager
    {
        ILogger GetLogger(string name);
        ILogger GetLogger(Type type);
        ILogger GetCurrentClassLogger();
    }
}

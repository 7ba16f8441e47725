/*
 * Contract for a service that can be started, stopped and asked whether it is running.
 */
using Qualero.LineGene.Commons.Log;

namespace Qualero.LineGene.Services
{
    public interface IBackgroundService
    {
        bool IsRunning { get; }
        void Stop();
        void Start();
    }

}

/*
 * Runs a counting background service to check start, stop and second-start behaviour, and checks
 * SleepWait timing with TimeCounter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Qualero.LineGene.Commons;
using Qualero.LineGene.Services;
using Xunit;

namespace Qualero.LineGene.Tests
{
    public class ServiceTests
    {
        /// <summary>
        /// A service as the program writes one: RunCore loops until Stop asks it to end.
        /// </summary>
        private class CountingService : AbstractBackgroundService
        {
            public int Rounds;

            protected override void RunCore()
            {
                // Stop moves Status off Running, which ends this loop.
                while (this.Status == ServiceStatus.Running)
                {
                    this.Rounds++;
                    Thread.Sleep(5);
                }
            }
        }

        [Fact]
        public void BackgroundService_RunsUntilStopped_AndRefusesASecondStart()
        {
            CountingService service = new CountingService();
            service.Start();

            // Wait returns false when the condition clears before the timeout, so this proves the
            // loop counted at least once.
            Assert.False(SleepWait.Wait(5000, () => service.Rounds == 0));
            Assert.True(service.IsRunning);
            Assert.Throws<Exception>(() => service.Start());

            service.Stop();
            int rounds = service.Rounds;
            Assert.False(service.IsRunning);
            Thread.Sleep(50);
            // The count is read right after Stop and again 50 ms later; equal values show that the
            // loop had already ended.
            Assert.Equal(rounds, service.Rounds);
        }

        [Fact]
        public void BackgroundService_StartedAndStoppedAtOnce_RefusesASecondStartAndEnds()
        {
            CountingService service = new CountingService();
            service.Start();
            // A second Start throws even before the first has had time to run.
            Assert.Throws<Exception>(() => service.Start());
            service.Stop();

            Thread.Sleep(50);
            Assert.False(service.IsRunning);
        }

        [Fact]
        public void SleepWait_EndsEarlyWhenTheConditionClears_ElseAtTheTimeout()
        {
            bool busy = true;
            Task.Delay(100).ContinueWith(t => busy = false);
            TimeCounter counter = new TimeCounter();
            counter.Start();
            // The flag clears after about 100 ms, so Wait returns false early; the elapsed range
            // leaves room for scheduler delay.
            Assert.False(SleepWait.Wait(5000, () => busy));
            Assert.True(counter.IsCounting);
            int elapsed = counter.Stop();
            Assert.InRange(elapsed, 80, 2000);
            Assert.False(counter.IsCounting);
            Thread.Sleep(20);
            Assert.Equal(elapsed, counter.Millseconds);

            TimeCounter timeout = new TimeCounter();
            timeout.Start();
            // A condition that never clears runs to the 300 ms timeout, and Wait then returns
            // true.
            Assert.True(SleepWait.Wait(300, () => true));
            Assert.InRange(timeout.Stop(), 240, 2000);
        }
    }
}

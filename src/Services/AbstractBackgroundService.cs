/*
 * Runs a subclass's RunCore on a long-running task and tracks its life cycle through Status. Start
 * moves Status from NotRun to Running and launches the task, which sets NotRun again when RunCore
 * returns or throws. Stop moves Running to Stoping and then polls for NotRun. RunCore has to watch
 * Status itself and return once it sees Stoping, because nothing else ends it.
 */
using System;
using System.Threading.Tasks;

namespace Qualero.LineGene.Services
{
    /// <summary>
    /// 为应用程序实现后台服务的类。
    /// </summary>
    public abstract class AbstractBackgroundService : IBackgroundService
    {
        /// <summary>
        /// 表示当前服务的整体状态。
        /// </summary>
        protected enum ServiceStatus
        {
            /// <summary>
            /// 服务线程未运行，无外部调用且未被停止的服务。
            /// </summary>
            NotRun = 0,

            /// <summary>
            /// 服务线程正在运行，通常来说，此状态剩余时间越久越好。
            /// </summary>
            Running = 1,

            /// <summary>
            /// 正在停止服务线程，即进入此状态后，即停止进入RunCore方法。
            /// 当正常结束RunCore方法时（通常在指定事件触发后），
            /// 服务启动检测状态会变为NotRun，如果超时未检测到NotRun则不再等待。
            /// </summary>
            Stoping = 2
        }

        /// <summary>
        /// 服务的线程主体运行方法。
        /// </summary>
        protected abstract void RunCore();

        /// <summary>
        /// 初始化<see cref="AbstractBackgroundService" />类的新实例。
        /// </summary>
        public AbstractBackgroundService()
        {
            Status = ServiceStatus.NotRun;
        }

        /// <summary>
        /// 获取是否正在运行。
        /// </summary>
        public virtual bool IsRunning
        {
            get
            {
                // Also true while stopping, until RunCore has returned.
                return Status != ServiceStatus.NotRun;
            }
        }

        /// <summary>
        /// 停止当前服务。
        /// </summary>
        public virtual void Stop()
        {
            if (Status == ServiceStatus.Running)
            {
                Status = ServiceStatus.Stoping;
            }
            // Polls every 10 ms for up to 60 seconds. After the timeout, Stop returns even though
            // RunCore may still be running, and the result of the wait is not used.
            SleepWait.Wait(60000, () =>
            {
                return Status != ServiceStatus.NotRun;
            }, 10);
        }

        /// <summary>
        /// 开始服务。
        /// </summary>
        public void Start()
        {
            if (Status == ServiceStatus.NotRun)
            {
                // Status is set before the task starts, so IsRunning is already true when Start
                // returns.
                Status = ServiceStatus.Running;
                var task = new Task(() =>
                {
                    try
                    {
                        RunCore();
                    }
                    finally
                    {
                        // Runs even when RunCore throws. The exception stays inside the task,
                        // which is not kept anywhere, so the caller of Start never sees it.
                        Status = ServiceStatus.NotRun;
                    }
                }, TaskCreationOptions.LongRunning);
                task.Start();
            }
            else
            {
                // Also thrown while a previous run is still stopping.
                throw new Exception($"Cannot run because of status[{Status}] is wrong.");
            }
        }

        /// <summary>
        /// 获取或设置当前服务的整体状态。
        /// </summary>
        protected ServiceStatus Status { get; set; }
    }
}

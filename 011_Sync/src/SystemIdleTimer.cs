// Idle watcher behind IdleTimeTracker: polls Win32Wrapper.GetIdle once a second and raises enter/exit idle events.
using System;

namespace Sync
{
    /// <summary>
    /// Reports changes only: one event when idle begins and one when it ends, not one per poll;
    /// System.Timers.Timer raises Elapsed on a thread-pool thread, so handlers run there.
    /// </summary>
    internal class SystemIdleTimer : IDisposable
    {
        private System.Timers.Timer pollTimer = new System.Timers.Timer(1000);
        private bool isIdle = false;

        /// <summary>
        /// Seconds without keyboard or mouse input after which the system counts as idle.
        /// </summary>
        public uint MaxIdleTime { get; set; }

        public event EventHandler<IdleEventArgs> OnEnterIdleState;
        public event EventHandler<IdleEventArgs> OnExitIdleState;

        public SystemIdleTimer()
        {
            pollTimer.Elapsed += PollTimer_Elapsed;
        }

        public void Start()
        {
            // Resetting to not idle means a system that is already idle raises OnEnterIdleState on
            // the first tick after Start.
            isIdle = false;
            pollTimer.Start();
        }

        public void Stop()
        {
            pollTimer.Stop();
        }

        private void PollTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // MaxIdleTime is in seconds and GetIdle is compared against it times 1000, so a
                // MaxIdleTime of 300 gives a threshold of 300000.
                bool idleNow = Win32Wrapper.GetIdle() >= MaxIdleTime * 1000;
                if (idleNow == isIdle)
                {
                    return;
                }
                isIdle = idleNow;
                EventHandler<IdleEventArgs> handler = idleNow ? OnEnterIdleState : OnExitIdleState;
                if (handler != null)
                {
                    handler(this, new IdleEventArgs(DateTime.Now));
                }
            }
            catch (Exception ex)
            {
                // An exception from GetIdle leaves isIdle unchanged, so the next tick tries again;
                // one thrown by a handler is logged after isIdle has already moved.
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception in SystemIdleTimer: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        public void Dispose()
        {
            pollTimer.Dispose();
        }
    }
}

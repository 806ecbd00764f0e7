namespace Hyperv
{
    /// <summary>
    /// The states available to a job.
    /// </summary>
    enum JobState : int
    {
        // The job has been created but not started.
        New = 2,
        // The job is in progress.
        Running = 4,
        // The job is starting.
        Starting = 3,
        // The job has been suspended.
        Suspended = 5,
        // The job is being shut down.
        ShuttingDown = 6,
        // An error occurred while the job was running.
        Exception = 10,
        // The job was completed successfully.
        Completed = 7,
        // The job completed, but with warnings.
        CompletedWithWarnings = 32768,
        // The job has been stopped before completion.
        Terminated = 8,
        // The job has been killed.
        Killed = 9,
    }
}

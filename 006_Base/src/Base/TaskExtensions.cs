namespace Base;

public static class TaskExtensions
{
    /// <summary>Lets a task run on without awaiting it; a failure is logged.</summary>
    public static void Forget(this Task t)
    {
        // Only faults are logged; a cancelled task passes silently. Reading x.Exception marks the
        // fault as observed.
        t.ContinueWith(x => Log.WriteException("forgotten task failed", x.Exception), TaskContinuationOptions.OnlyOnFaulted);
    }
}

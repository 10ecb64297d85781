namespace ProcessHooks
{
    /// <summary>
    /// The carry-over of check attributes: saved at end of day, restored on the next connection.
    /// </summary>
    internal interface IProcessLifecycle
    {
        void ProcessEndOfDay();
        void ProcessCarryover();
    }
}

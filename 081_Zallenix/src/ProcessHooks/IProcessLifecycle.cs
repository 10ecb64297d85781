namespace ProcessHooks
{
    /// <summary>
    /// Paired hooks; Begin is expected to come before the matching End.
    /// </summary>
    internal interface IProcessLifecycle
    {
        void Begin();
        void End();
    }
}

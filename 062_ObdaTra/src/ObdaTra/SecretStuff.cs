namespace ObdaTra
{
    /// <summary>
    /// Debug switches of Dumplet: whether buffers are dumped to the log at all, and whether their
    /// digits are shown unmasked. Nothing in the tree turns them on, so both start off.
    /// </summary>
    static class SecretStuff
    {
        public static bool DumpBuffers = false;

        public static bool PrivateDebug = false;
    }
}

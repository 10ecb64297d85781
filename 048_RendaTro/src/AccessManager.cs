namespace RendaTro
{
    /// <summary>
    /// The access check SafeClient makes when it is created. The code has nothing more of it, so
    /// every class may use the client.
    /// </summary>
    internal static class AccessManager
    {
        public static void CheckClass()
        {
        }
    }
}

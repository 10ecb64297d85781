namespace ZallenixTalkToPayment
{
    /// <summary>
    /// Debout levels of the function tracing (WriteFunctionStart/Returning) of the Aloha activity
    /// handlers: a function is traced once the debout level is raised to this.
    /// </summary>
    public static class TraceAlohaDbFunc
    {
        public const int ClientHandlerFunc = 2;
    }
}

namespace AtgConnect
{
    /// <summary>Debout levels of the save/restore transaction calls: the higher, the finer.</summary>
    internal static class TraceLevels
    {
        public const int TraceL2 = 2;
        public const int TraceL3 = 3;
        public const int TraceL4 = 4;
    }

    /// <summary>Debout levels of the check calls: an action on the POS, the data it works on, the details.</summary>
    internal static class WriteLevel
    {
        public const int Action = 2;
        public const int Data = 3;
        public const int Detail = 4;
    }

    /// <summary>Debout levels for tracing function entry and exit.</summary>
    internal static class FunctionTracing
    {
        internal static class Level
        {
            /// <summary>A public API call.</summary>
            public const int Public = 2;

            /// <summary>An internal step.</summary>
            public const int Verbose = 4;
        }
    }
}

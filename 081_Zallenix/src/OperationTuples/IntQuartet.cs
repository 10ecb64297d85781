namespace FourIntTypes
{
    /// <summary>
    /// The integer arguments of one host event, in the order the plug-in passes them.
    /// </summary>
    internal sealed class IntQuartet
    {
        public IntQuartet(int first, int second, int third, int fourth)
        {
            First = first;
            Second = second;
            Third = third;
            Fourth = fourth;
        }

        public int First { get; }
        public int Second { get; }
        public int Third { get; }
        public int Fourth { get; }
    }
}

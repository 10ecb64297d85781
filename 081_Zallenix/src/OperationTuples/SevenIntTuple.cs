namespace SevenIntTypes
{
    /// <summary>
    /// The integer arguments of one host event, in the order the plug-in passes them.
    /// </summary>
    internal sealed class SevenIntTuple
    {
        public SevenIntTuple(int first, int second, int third, int fourth, int fifth, int sixth, int seventh)
        {
            First = first;
            Second = second;
            Third = third;
            Fourth = fourth;
            Fifth = fifth;
            Sixth = sixth;
            Seventh = seventh;
        }

        public int First { get; }
        public int Second { get; }
        public int Third { get; }
        public int Fourth { get; }
        public int Fifth { get; }
        public int Sixth { get; }
        public int Seventh { get; }
    }
}

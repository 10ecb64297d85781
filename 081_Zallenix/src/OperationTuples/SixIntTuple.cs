namespace SixIntTypes
{
    /// <summary>
    /// The integer arguments of one host event, in the order the plug-in passes them.
    /// </summary>
    internal sealed class SixIntTuple
    {
        public SixIntTuple(int first, int second, int third, int fourth, int fifth, int sixth)
        {
            First = first;
            Second = second;
            Third = third;
            Fourth = fourth;
            Fifth = fifth;
            Sixth = sixth;
        }

        public int First { get; }
        public int Second { get; }
        public int Third { get; }
        public int Fourth { get; }
        public int Fifth { get; }
        public int Sixth { get; }
    }
}

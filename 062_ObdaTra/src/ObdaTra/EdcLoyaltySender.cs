namespace ObdaTra
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Takes no arguments, so any state it tests must be captured beforehand.
    /// </summary>
    internal delegate bool ConditionCheck();

    /// <summary>
    /// The sender that EdcLoyaltySenderEventHandler passes to its handlers. No code here calls a
    /// member of it.
    /// </summary>
    internal class EdcLoyaltySender
    {
    }
}

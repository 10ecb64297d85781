namespace ObdaTra
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Takes no arguments, so any state it tests must be captured beforehand.
    /// </summary>
    internal delegate bool ConditionCheck();
}

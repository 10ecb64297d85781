namespace RalreTia
{
    using TelteBex;

    /// <summary>
    /// Base of the message windows (the wait screen): a POS window that BaseForm paints in the
    /// scheme's message box colour.
    /// </summary>
    public class AtgMessageBase : AtgWindowBase
    {
        public AtgMessageBase(ILogWriter log, string createdBy)
            : base(log, createdBy)
        {
        }
    }
}

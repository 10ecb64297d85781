namespace MemberCheck
{
    internal partial class MemberCheckInfo
    {
        /// <summary>
        /// A check is open until the POS reopens it after closing.
        /// </summary>
        public enum CheckState
        {
            Open,
            Reopened
        }
    }
}

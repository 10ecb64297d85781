namespace TalvaTor
{
    /// <summary>
    /// Defines the order mode
    /// </summary>
    public enum OrderMode
    {
        /// <summary>
        /// Not Defined
        /// </summary>
        NOT_DEFINED = 0,

        /// <summary>
        /// Dine in
        /// </summary>
        DI = 1,

        /// <summary>
        /// Take away
        /// </summary>
        TA = 2,
    }
}

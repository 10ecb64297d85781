using TelteBex;

namespace CheckOperations
{
    /// <summary>
    /// Operations on checks and tables in the point-of-sale, plus logging and status display.
    /// </summary>
    internal interface ICheckOperations
    {
        ILogWriter GetLogWriter();
        void CloseCheck(QuadTypes.IntQuad check);
        void ChangeTable(int tableId);
        void ReleaseTable(int tableId);
        void Initialize();
        void ShowStatus(string message);
        /// <summary>
        /// Marks the terminal busy during a long operation; expected to be cleared with false
        /// afterwards.
        /// </summary>
        void SetBusy(bool busy);
        void ApplyPromotion(FourIntTypes.IntQuartet promotion);
        void DeletePromo(SevenIntTypes.SevenIntTuple promo);
        void DeleteItems(SixIntTypes.SixIntTuple items);
    }
}

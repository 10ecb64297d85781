using System.Threading.Tasks;

namespace RenvaVia.Presenters
{
    /// <summary>
    /// What the controller and the discount processor ask of one terminal's screen: a voucher
    /// barcode for a check, and a message shown for a check.
    /// </summary>
    public interface IRenvaViaPresenter
    {
        Task<BarcodeResult> GetBarcode(int checkId);
        Task ShowMessage(int checkId, string message);
        int TermId { get; }
    }

    /// <summary>
    /// Gives the presenter of a terminal.
    /// </summary>
    public interface IRenvaViaPresenterFactory
    {
        IRenvaViaPresenter GetPresenter(int termId);
    }
}

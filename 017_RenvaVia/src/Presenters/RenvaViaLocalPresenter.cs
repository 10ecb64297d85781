using System;
using System.Threading;
using System.Threading.Tasks;
using TelteBex;
using RenvaVia.Presenters.BRARETEC;
using RECT = AlviNor.AlohaActivityHandler.RECT;
using MessageBoxType = AlviNor.MessageBoxType;

namespace RenvaVia.Presenters
{
    /// <summary>
    /// Execute in-process on the same physical machine as the aloha base application.
    /// </summary>
    public class RenvaViaLocalPresenter : IRenvaViaPresenter
    {
        private readonly int _termId;
        private readonly ILogWriter _debout;
        private readonly RECT _alohaRect;
        private BRARETECVoucherInput _voucherInputDialog;
        private readonly MessageBoxManager _messageBoxManager;
        /// <summary>
        /// Replaced on each GetBarcode call; the dialog's done handler completes whichever instance
        /// is current when it fires.
        /// </summary>
        private TaskCompletionSource<BarcodeResult> _dialogCompletedSignal;

        public RenvaViaLocalPresenter(ILogWriter debout, int termId, RECT alohaRect)
        {
            _debout = debout.ProvideRootPrefixWriter().ProvidePrefixWriter("RenvaViaLocalPresenter");
            _debout.WriteFunctionStart("RenvaViaLocalPresenter(ctor)", debout, termId);
            _termId = termId;
            _alohaRect = alohaRect;
            _messageBoxManager = new MessageBoxManager(debout);
            // Created here too, so the field is never null before the first GetBarcode.
            _dialogCompletedSignal = new TaskCompletionSource<BarcodeResult>();
            _debout.WriteFunctionEnd("RenvaViaLocalPresenter(ctor)");
        }

        /// <summary>
        /// Show BRARETEC dialog for entering Voucher
        /// </summary>
        public void ShowVoucherInputDialog()
        {
            try
            {
                _debout.WriteFunctionStart("ShowVoucherInputDialog");
                // Gives this dialog thread a WPF synchronization context bound to its own
                // dispatcher.
                SynchronizationContext.SetSynchronizationContext(new System.Windows.Threading.DispatcherSynchronizationContext(System.Windows.Threading.Dispatcher.CurrentDispatcher));
                _voucherInputDialog = new BRARETECVoucherInput(_debout, _alohaRect);
                
                _voucherInputDialog.DialogDoneEvent += (voucher, voucherEntered, errorMessage) =>
                {
                    _debout.WriteFunctionStart("DialogDoneEvent", voucher, voucherEntered, errorMessage);
                    _dialogCompletedSignal.SetResult(new BarcodeResult(voucherEntered ? BarcodeResult.BarcodeStatus.Ok : BarcodeResult.BarcodeStatus.Canceled, voucher, errorMessage));
                    // Ends the Dispatcher.Run loop below so the thread can exit; the event is
                    // raised on the dialog thread, so CurrentDispatcher is that thread's.
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Normal);
                    _debout.WriteFunctionEnd("DialogDoneEvent");
                };
                _debout.Write("Before Show...");
                _voucherInputDialog.Show();
                // Pumps messages until shutdown is requested, so this method returns only after
                // the dialog has finished.
                System.Windows.Threading.Dispatcher.Run();
            }
            catch (Exception ex)
            {
                _debout.WriteException("ShowVoucherInputDialog", ex);
                _dialogCompletedSignal.TrySetException(ex);
            }
            finally
            {
                _debout.WriteFunctionEnd("ShowVoucherInputDialog");
            }
        }

        /// <summary>
        /// Asynchronous call: let the user enter or scan a voucher bar code
        /// </summary>
        /// <param name="checkId">Aloha Check Id</param>
        /// <returns></returns>
        public async Task<BarcodeResult> GetBarcode(int checkId)
        {
            BarcodeResult result = null;
            try
            {
                _debout.WriteFunctionStart("GetBarcode", checkId);
                _dialogCompletedSignal = new TaskCompletionSource<BarcodeResult>();
                // Each call gets its own STA thread and dispatcher, so the dialog does not rely on
                // the caller's thread having a message loop.
                Thread barcodeDialogThread = new Thread(new ThreadStart(ShowVoucherInputDialog));
                barcodeDialogThread.TrySetApartmentState(ApartmentState.STA);
                barcodeDialogThread.Start();
                result = await _dialogCompletedSignal.Task; // wait for user to enter bar code or press Cancel
            }
            catch (Exception ex)
            {
                _debout.WriteException("GetBarCode", ex);
                // Any failure becomes a Canceled result carrying the exception message, so callers
                // always get a result.
                result = new BarcodeResult(BarcodeResult.BarcodeStatus.Canceled, "", ex.Message);
            }
            finally
            {
                _debout.WriteFunctionEnd("GetBarcode");
            }
            return result;
        }

        /// <summary>
        /// Show this message as a non-blocking PopUp window on the POS Screen.
        /// Window will be aligned with the position of the Aloha POS window.
        /// </summary>
        /// <param name="checkId">current check ID</param>
        /// <param name="message">The message to display in the message</param>
        /// <returns>Task: Awaitable asynchronous execution</returns>
        public async Task ShowMessage(int checkId, string message)
        {
            // Returns once the message is handed to the popup thread; it does not wait for the
            // user to press OK.
            _messageBoxManager.ShowMessage(_alohaRect, message, MessageBoxType.Ok);
        }

        public int TermId
        {
            get { return _termId; }
        }
    }
}

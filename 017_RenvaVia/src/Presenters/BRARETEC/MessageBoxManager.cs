/*
 * Runs one dedicated STA thread that shows message popups on request, so a caller never blocks
 * while a message is displayed. ShowMessage stores the rectangle, text and type in fields and sets
 * a ManualResetEvent. The worker thread waits on that event and then resets it. It creates the
 * MessageDialog on the first request and refreshes the same instance with SetData on later ones,
 * then shows it modally. The fields are written on the caller's thread and read by the worker once
 * the event fires. Shutdown aborts the worker, which swallows the ThreadAbortException and logs
 * its end.
 */
using System;
using System.Threading;
using TelteBex;
using AlviNor;
using RECT = AlviNor.AlohaActivityHandler.RECT;

namespace RenvaVia.Presenters.BRARETEC
{
    /// <summary>
    /// Manages a WPF thread with a Message pop up box
    /// </summary>
    internal class MessageBoxManager
    {
        private Thread _workerThread;
        private ILogWriter Debout { get; set; }
        private MessageDialog _msgDialog;
        /// <summary>
        /// A manual-reset event stays set until the worker resets it, so a ShowMessage call made
        /// while a dialog is open is not lost and is picked up on the next loop pass.
        /// </summary>
        private ManualResetEvent messageTrigger;
        private RECT _alohaRect;
        private string _message;
        private MessageBoxType _msgType;

        public MessageBoxManager(ILogWriter debout)
        {
            Debout = debout;
            messageTrigger = new ManualResetEvent(false);

            // WPF windows need an STA thread, and the dialog is created on and owned by this
            // thread for its whole life.
            _workerThread = new Thread(() => WorkerMethod());
            _workerThread.SetApartmentState(ApartmentState.STA);
            _workerThread.Start();
        }

        private void WorkerMethod()
        {
            Debout.WriteFunctionStart("MessageBoxManager.WorkerMethod");
            try
            {
                while (true)
                {
                    messageTrigger.WaitOne();
                    // The reset comes straight after the wait, so any later Set counts as a new
                    // request.
                    messageTrigger.Reset();
                    // The dialog hides instead of closing, so one instance is reused for every
                    // message.
                    if (_msgDialog == null)
                    {
                        _msgDialog = new MessageDialog(_alohaRect, _message, _msgType);
                    }
                    else
                    {
                        _msgDialog.SetData(_alohaRect, _message, _msgType);
                    }
                    // Blocks this thread until a button hides the dialog; a message set meanwhile
                    // is shown next.
                    _msgDialog.ShowDialog();
                }
            }
            catch (ThreadAbortException) {}
            catch (Exception ex)
            {
                Debout.WriteException("MessageBoxManager.WorkerMethod", ex);
            }
            finally
            {
                Debout.WriteFunctionEnd("MessageBoxManager.WorkerMethod");
            }
        }

        public void ShowMessage(RECT alohaRect, string message, MessageBoxType msgType)
        {
            Debout.WriteFunctionStart("MessageBoxManager.ShowMessage", alohaRect, message, msgType);
            try
            {
                _alohaRect = alohaRect;
                _message = message;
                _msgType = msgType;
                // Several calls made before the worker wakes collapse into a single showing of the
                // last values stored.
                messageTrigger.Set();
            }
            catch (Exception ex)
            {
                Debout.WriteException("MessageBoxManager.ShowMessage", ex);
            }
            Debout.WriteFunctionEnd("MessageBoxManager.ShowMessage");
        }

        public void Shutdown()
        {
            // The abort ends the endless loop; the finally block still logs the end of the worker.
            _workerThread.Abort();
        }
    }
}

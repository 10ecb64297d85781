using System;
using System.Threading;
using AlviNor;
using TelteBex;

namespace LorroVel
{
    /// <summary>
    /// Provides a way to display communication messages from the server in a thread separate from the
    /// main Aloha thread.
    /// 
    /// See:  http://support.microsoft.com/kb/946535
    /// </summary>
    internal class MessageBoxManager
    {
        private Thread _workerThread;
        private MessageDialog _msgDialog;
        
        ManualResetEvent messageTrigger;
        AlviNor.AlohaActivityHandler.RECT _alohaRect;
        string _message;
        MessageBoxType _msgType;

        /// <summary>
        /// Responsible for creating an even-driven window with WPF support that supports 
        /// non-activation on the MSR thread
        /// </summary>
        public MessageBoxManager(ILogWriter debout)
        {
            //WPF only accepts STAThreaded activity
            Debout = debout;
            messageTrigger = new ManualResetEvent(false);
            _workerThread = new Thread(() => WorkerMethod());
            _workerThread.SetApartmentState(ApartmentState.STA);
            _workerThread.Start();
        }

        private ILogWriter Debout { get; set; }
        
        private void WorkerMethod()
        {
            Debout.WriteFunctionStart("MessageBoxManager.WorkerMethod");
            try
            {
                while (true)
                {
                    messageTrigger.WaitOne();
                    messageTrigger.Reset();

                    //fix for null ref on second usage of this screen (is WPF closing the window and destroying the object on hide?)
                    if (_msgDialog == null)
                    {
                        _msgDialog = new MessageDialog(_alohaRect, _message, _msgType);
                    }
                    else
                    {
                        _msgDialog.SetData(_alohaRect, _message, _msgType);
                    }

                    _msgDialog.ShowDialog();
                }
            }
            catch(ThreadAbortException){/*sometimes this exception is passed to user not from us - ignore it*/ }
            catch (Exception ex)
            {
                Debout.WriteException("MessageBoxManager.WorkerMethod", ex);
            }
            finally
            {
                Debout.WriteFunctionEnd("MessageBoxManager.WorkerMethod");
            }
        }

        /// <summary>
        /// Try not to use the internal AlohaActivityHandler IAlohaActivityCallback object or rect here - it is meant for a different thread!
        /// </summary>
        /// <param name="alohaRect">Use the called provided IAlohaActivityCallback object's GetAlohaRect() method instead</param>
        public void ShowMessage(AlviNor.AlohaActivityHandler.RECT alohaRect, string message, MessageBoxType msgType)
        {
            Debout.WriteFunctionStart("MessageBoxManager.ShowMessage", alohaRect, message, msgType);
            try
            {
                _alohaRect = alohaRect;
                _message = message;
                _msgType = msgType;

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
            _workerThread.Abort();
        }
    }
}

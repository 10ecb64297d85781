/*
 * Opens and reuses the point-of-sale dialogs that the loyalty controllers ask for, and shows a
 * shared wait screen. Number pad and dynamic comp dialogs are kept in fields and rebuilt only once
 * disposed, so repeated requests either bring the existing window forward or show it again. The
 * wait screen is reference-counted: each WaitScreenStart must be paired with a WaitScreenEnd, and
 * the screen hides only when the count returns to zero. Work that touches the wait screen is
 * marshalled synchronously through a WindowsFormsSynchronizationContext.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Amib.Threading;
using TelteBex;
using AtgConnect;
using RalreTia;
using RalreTia.POS.UI;
using RalreTia.View;
using NumberPad = DrariRio.NumberPad;

namespace DrariRio
{
  public class Presenter : IPresenter
  {
    private WaitScreen _WaitScreen;
    private SmartThreadPool _threadPool;
    private NumberPad _LoyaltyNumberPad;
    private NumberPad _ReportsNumberPad;
    private DynamicCompDlg _DynCompDlg;
    private MagCardValidator _magCardValidator;
    /// <summary>
    /// Guards _numWaitScreenProcesses and the Show/Hide calls, so the count and the screen's
    /// visibility change together.
    /// </summary>
    private object _WaitScreenLockObject = new object();
    private int _numWaitScreenProcesses;

    protected ILogWriter LogWriter { get; private set; }
    protected SybeDorConnectProvider AtgConnect { get; private set; }
    protected Settings Settings { get; private set; }
    public SynchronizationContext SynchronizationContext { get; private set; }

    public bool IsLoyaltyNumberPadVisible
    {
      get { return DialogVisible(_LoyaltyNumberPad); }
    }

    public bool IsReportsNumberPadVisible
    {
      get { return DialogVisible(_ReportsNumberPad); }
    }

    public bool IsDynamicCompDialogVisible
    {
      get { return DialogVisible(_DynCompDlg); }
    }


    /// <summary>
    /// A dialog counts as visible only if it exists, is not disposed and reports Visible; a null or
    /// disposed field gives false rather than throwing.
    /// </summary>
    private bool DialogVisible(AtgWindowBase dialog)
    {
      return dialog != null && !dialog.IsDisposed && dialog.Visible;
    }

    public Presenter(SybeDorConnectProvider atgConnect, SmartThreadPool threadPool, Settings settings, ILogWriter logWriter)
    {
      _threadPool = threadPool;
      _magCardValidator = new MagCardValidator(logWriter);
      LogWriter = logWriter;
      AtgConnect = atgConnect;
      Settings = settings;
      // The Windows Forms context marshals work to the thread that builds the Presenter, so the
      // Presenter should be created on the UI thread.
      SynchronizationContext = new WindowsFormsSynchronizationContext();
    }

    public void ShowMemberSelectionDialog(MemberSelectionController controller)
    {
      var options = Settings.LoyaltyScreenSetting.ToZallenixDialogOptions();
      var memberSelection = new MemberLookupSelection(controller, options, LogWriter) {HideDontClose = false};
      memberSelection.Show();
    }

    public void ShowMemberEntryDialog(MemberEntryScreenController controller)
    {
      var options = Settings.LoyaltyScreenSetting.ToZallenixDialogOptions();
      new MemberEntryScreen(controller, options, LogWriter) {HideDontClose = false}.Show();
    }

    public void ShowLoyaltyDialog(LoyaltyScreenController controller)
    {
      ShowLoyaltyNumberPad(ref _LoyaltyNumberPad, controller);
    }

    public void ShowReportsDialog(ReportsLoyaltyScreenController controller)
    {
      ShowLoyaltyNumberPad(ref _ReportsNumberPad, controller);
    }

    /// <summary>
    /// Taking the field by ref lets the loyalty and reports pads each keep their own cached
    /// instance while sharing this creation and show logic.
    /// </summary>
    private void ShowLoyaltyNumberPad(ref NumberPad dialog, LoyaltyScreenController controller)
    {
      // A new pad is built only when none exists or the old one was disposed; otherwise the same
      // instance and its state are reused.
      if(dialog==null || dialog.IsDisposed)
      {
        dialog = new NumberPad(GetNumberPadOptions(), controller, LogWriter, GetPeripheralInterceptor(), _magCardValidator);
        dialog.SmartThreadPool = _threadPool;
        dialog.KeepMagcardValidatorAlive = true;
        dialog.HideDontClose = true;
      }
      // An already-visible pad is raised, focused and has its member list refreshed instead of
      // being shown a second time.
      if (dialog.Visible)
      {
        dialog.BringToFront();
        dialog.Activate();
        dialog.RefreshMemberListDataSource();
      }
      else
      {
        dialog.Show(_magCardValidator);
      }
    }

    public void ShowDynamicCompDialog(DynamicCompController controller)
    {
      // The dynamic comp dialog gets its title and two prompts from DynamicCompTexts; unlike the
      // number pads, a visible one is only raised, not activated or refreshed.
      if(_DynCompDlg==null || _DynCompDlg.IsDisposed)
      {
        var options = GetNumberPadOptions();
        options.Message = Settings.DynamicCompTexts.Title;
        options.Label1 = Settings.DynamicCompTexts.CardNumberPrompt;
        options.Label2 = Settings.DynamicCompTexts.AmountPrompt;
        _DynCompDlg = new DynamicCompDlg(options, controller, LogWriter, GetPeripheralInterceptor(), _magCardValidator);
        _DynCompDlg.SmartThreadPool = _threadPool;
        _DynCompDlg.KeepMagcardValidatorAlive = true;
        _DynCompDlg.HideDontClose = true;
      }
      if (_DynCompDlg.Visible)
      {
        _DynCompDlg.BringToFront();
      }
      else
      {
        _DynCompDlg.Show(_magCardValidator);
      }
    }

    private NumberPadOptions GetNumberPadOptions()
    {
      return new NumberPadOptions(string.Empty, Settings.LoyaltyScreenSetting.ToZallenixDialogOptions());
    }

    /// <summary>
    /// Blocks the caller without freezing the UI: it sleeps 100 ms, then pumps pending messages,
    /// and repeats until the message form's callback sets the flag.
    /// </summary>
    public void ShowMessageAndWait(string msg)
    {
      bool waitForMessage = false;
      POSMessageForm.Show(LogWriter, ToString(), msg, delegate { waitForMessage = true; });
      while (!waitForMessage)
      {
        System.Threading.Thread.Sleep(100);
        Application.DoEvents();
      }
    }

    /// <summary>
    /// Builds a fresh pad on each call with the validation-code texts and the keypad shown; nothing
    /// here caches it.
    /// </summary>
    public RalreTia.NumberPad GetCouponNumberPad()
    {
      var options = GetNumberPadOptions();
      options.Message = Settings.TextLabelEnterValidationCode;
      options.Label1 = Settings.TextLabelValidationCode;
      options.ShowKeypad = true;
      return new RalreTia.NumberPad(options, LogWriter, null, null, "NumberPad");
    }

    public Keyboard GetCouponKeyboard()
    {
      var options = GetNumberPadOptions();
      options.Message = Settings.TextLabelEnterValidationCode;
      options.Label1 = Settings.TextLabelValidationCode;
      options.ShowKeypad = true;
      return new Keyboard(options, LogWriter, null, null, "KeyPad");
    }


    /// <summary>
    /// The controller's Aborted and Closed handlers are attached before StartDialog runs on the
    /// thread pool, so neither outcome is missed.
    /// </summary>
    public void ShowManagerApprovalDialog(IManagerApprovalController controller)
    {
        ManagerConfirmationDialog dlg = AtgConnect.CreateManagerConfirmationDialog();
        dlg.Caption = controller.Caption;
        dlg.RequiredAccessLevel = controller.AccessLevel;
        dlg.DialogAborted += controller.Aborted;
        dlg.DialogClosed += controller.Closed;
        dlg.StartDialog(_threadPool);
    }
    public void ShowMessage(String message)
    {
        POSMessageForm.Show(LogWriter, ToString(), message);
    }

    public void WaitScreenStart()
    {
      if (!Settings.UseWaitScreen)
        return;
      WaitScreen dlgWaitScreen = GetWaitScreen();
      if (dlgWaitScreen != null)
      {
        // Send runs the delegate on the UI thread and waits for it to finish. Two Starts then one
        // End leave the count at 1, so the screen stays up.
        SynchronizationContext.Send(delegate
        {
          lock (_WaitScreenLockObject)
          {
            dlgWaitScreen.Show();
            _numWaitScreenProcesses += 1;
          }
        }, null);
      }
    }

    public void WaitScreenEnd()
    {
      if (!Settings.UseWaitScreen)
        return;
      WaitScreen dlgWaitScreen = GetWaitScreen();
      if (dlgWaitScreen != null)
      {
        SynchronizationContext.Send(delegate
        {
          lock (_WaitScreenLockObject)
          {
            // Only the End that brings the count to zero hides the screen; earlier Ends just
            // decrement it.
            _numWaitScreenProcesses -= 1;
            if (_numWaitScreenProcesses == 0)
            {
              dlgWaitScreen.Hide();
            }
          }
        }, null);
      }
    }

    private IPeripheralInterceptorContainer GetPeripheralInterceptor()
    {
      return AtgConnect.PeripheralInterceptors;
    }

    private WaitScreen GetWaitScreen()
    {
      // The screen is created on the UI thread through Send. If construction throws, the exception
      // is logged and the field stays as it was, so callers must handle a null result.
      if (_WaitScreen == null || _WaitScreen.IsDisposed)
      {
        SynchronizationContext.Send(delegate
        {
          try
          {
            _WaitScreen = new WaitScreen("AtgEnterpriseLoyalty", LogWriter, "WaitScreenBackColor");
            _WaitScreen.HideDontClose = true;
          }
          catch (Exception e)
          {
            LogWriter.WriteException("GetWaitScreen", e);
          }
        }, null);
      }
      return _WaitScreen;
    }
  }
}

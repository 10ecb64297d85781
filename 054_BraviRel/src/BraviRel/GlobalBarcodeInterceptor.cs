/*
 * Decides whether each scanned barcode is consumed here or passed back to the operating system.
 * CreateInstance picks a concrete subclass. Login registers the instance with the mag-card
 * registrar, and logout releases it. Each barcode goes first to interceptors registered through
 * the peripherals interface. If none claims it, the instance is active and the validator accepts
 * it, the barcode goes to the subclass hook. In table service, entering screens 0 or 1 raises a
 * depth counter that suspends the hook until matching exits bring it back to zero, while a
 * BarcodeInProcess flag makes later scans pass straight through until cleared.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TelteBex;
using RalreTia;

using AlohaFOHLib;
using MultiMemberLoyalty;
using SingleMemberLoyalty;

namespace BraviRel
{
  /// <summary>
  /// Subclasses supply OnBarcodeIntercepted and SetValidator. The table-service subclass is private
  /// and nested, so it is reachable only through CreateInstance.
  /// </summary>
  public abstract class GlobalBarcodeInterceptor : IInterceptBarcode, InterceptAlohaPeripherals, IInterceptAlohaPeripherals
  {
    private IMagCardInterceptor interceptorRegistrar;
    private IMagCardHelper dataValidator;
    private bool isActive;
    private bool isTableService;

    /// <summary>
    /// Counts nested entries into the screens IsFenviviaScreenOfInterest accepts. The hook stays
    /// suspended while the count is above zero, and login and logout reset it.
    /// </summary>
    private int fenviviaScreenDepth = 0;

    /// <summary>
    /// Secondary interceptors in registration order, where the first to return nonzero claims a
    /// barcode. Additions and removals take barcodeInterceptorAndRegistrarLock.
    /// </summary>
    private LinkedList<IInterceptBarcode> barcodeInterceptors;
    private object barcodeInterceptorAndRegistrarLock;

    /// <summary>
    /// Called only when no secondary interceptor claimed the barcode, the instance is active and
    /// the validator accepted it. True claims the barcode and false lets it pass on.
    /// </summary>
    protected abstract bool OnBarcodeIntercepted(string barcodeData);

    //Create a sub-classable instance
    public static GlobalBarcodeInterceptor CreateInstance(GlobalBarcodeInterceptorParams args, bool multiMemberLoyalty, bool scanEnabled)
    {
      //Are we using a table service product and NOT scanning barcodes?
      //If so, create an interceptor instance that doesn't care about barcodes
      if (!scanEnabled && args.IsTableService)
      {
        return new TableServiceBarcodeInterceptor(args);
      }
      else
      {
        // Reached for every setup outside table service, whatever scanEnabled says, and for table
        // service with scanning on.
        if (multiMemberLoyalty)
        {
          return new MultiMemberBarcodeInterceptor(args);
        }
        else
        {
          return new SingleMemberBarcodeInterceptor(args);
        }
      }
    }

    protected GlobalBarcodeInterceptor(GlobalBarcodeInterceptorParams args)
    {
      // Starts active and not processing, so the hook works as soon as the instance is registered.
      isActive = true;
      this.barcodeInterceptors = new LinkedList<IInterceptBarcode>();
      this.barcodeInterceptorAndRegistrarLock = new object();

      this.interceptorRegistrar = args.InterceptorRegistrar;
      this.dataValidator = args.DataValidator;
      this.LogWriter = args.LogWriter;
      this.AlohaActivityHandler = args.AlohaActivityHandler;
      this.isTableService = args.IsTableService;
      this.BarcodeInProcess = false;
    }

    #region Aloha interception support
    
    private void RegisterForBarcodeInterception()
    {
      LogWriter.Write("GlobalBarcodeInterceptor.Register {0}", this.GetHashCode());
      try
      {
        // Failures are logged and swallowed, so login still completes even if this instance never
        // receives barcodes.
        interceptorRegistrar.RegisterBarCodeInterceptor(this);
      }
      catch (Exception ex)
      {
        LogWriter.WriteException("GlobalBarcodeInterceptor.Register", ex);
      }
    }

    private void UnregisterForBarcodeInterception()
    {
      LogWriter.Write("GlobalBarcodeInterceptor.Unregister {0}", this.GetHashCode());
      try
      {
        interceptorRegistrar.ReleaseBarCodeInterceptor(this);
        // Cleared only after a successful release, so if the release throws, the flag keeps its
        // value.
        BarcodeInProcess = false;
      }
      catch (Exception ex)
      {
        LogWriter.WriteException("GlobalBarcodeInterceptor.Unregister", ex);
      }
    }

    protected void Suspend()
    {
      LogWriter.Write("GlobalBarcodeInterceptor.Suspend");
      // Only InterceptBarcode's validator-and-hook branch reads isActive, so secondary
      // interceptors keep receiving barcodes while suspended.
      this.isActive = false;
    }

    protected void Restore()
    {
      LogWriter.Write("GlobalBarcodeInterceptor.Restore");
      this.isActive = true;
    }

    protected ILogWriter LogWriter { get; private set;  }

    protected AlohaActivityHandler AlohaActivityHandler { get; private set; }

    /// <summary>
    /// While true, InterceptBarcode returns 0 for every barcode without consulting anything. This
    /// class clears it at construction and after unregistering, and otherwise callers must clear
    /// it.
    /// </summary>
    public bool BarcodeInProcess { get; set; }

    #endregion

    #region System state transition handling

    //Typically needs adjusting for each product...
    public virtual void NotifyEnterScreen(FenviviaScreenChangedEventArgs args)
    {
      if (this.isTableService && IsFenviviaScreenOfInterest(args.ScreenId))
      {
        fenviviaScreenDepth++;
        
        LogWriter.Write(LogSeverityLevel.Debug, "------------- EnterFenviviaScreen = {0}, fenviviaScreenDepth={1} ------------------", args.ScreenId, fenviviaScreenDepth);

        // True right after the increment unless earlier exits drove the depth below zero. Example:
        // two enters give depth 2, one exit leaves 1 and stays suspended, and the second exit
        // reaches 0 and restores.
        if (fenviviaScreenDepth > 0)
        {
          Suspend();
        }
      }
    }

    //Typically needs adjusting for each product...
    public virtual void NotifyExitScreen(FenviviaScreenChangedEventArgs args)
    {
      if (this.isTableService)
      {
        if (IsFenviviaScreenOfInterest(args.ScreenId))
        {
          fenviviaScreenDepth--;

          LogWriter.Write(LogSeverityLevel.Debug, "------------- ExitFenviviaScreen = {0}, fenviviaScreenDepth={1} -------------", args.ScreenId, fenviviaScreenDepth);

          // Restores only when the exits bring the depth back to exactly zero.
          if (fenviviaScreenDepth == 0)
          {
            Restore();
          }
        }
      }
    }

    /// <summary>
    /// Only screen ids 0 and 1 are tracked, and any other id leaves the depth unchanged.
    /// </summary>
    bool IsFenviviaScreenOfInterest(int fenviviaScreenId)
    {
      return (fenviviaScreenId == 0 || fenviviaScreenId == 1);
    }

    public virtual void NotifyLogIn(LogInEventArgs args)
    {
      // The depth is reset, then the instance is restored, then registered, so a new session
      // starts active with no leftover nesting.
      fenviviaScreenDepth = 0;
      Restore();
      RegisterForBarcodeInterception();
    }

    public virtual void NotifyLogOut(LogOutEventArgs args)
    {
      fenviviaScreenDepth = 0;
      // Logout does not suspend, and the next login restores anyway.
      UnregisterForBarcodeInterception();
    }

    #endregion

    #region IInterceptBarcode Members

    private bool ProcessBarcodeInterceptors(string barcodeData)
    {
      LogWriter.WriteFunctionStart("GlobalBarcodeInterceptor.ProcessBarcodeInterceptors", Utils.MaskCreditCardNumber(barcodeData));

      bool returnValue = false;

      try
      {
        // An exception in one interceptor is logged and the next one is tried. The loop stops at
        // the first nonzero result, so later interceptors never see that barcode.
        foreach (IInterceptBarcode interceptNextBarcode in this.barcodeInterceptors)
        {
          try
          {
            if (interceptNextBarcode.InterceptBarcode(barcodeData) != 0)
            {
              returnValue = true;
              break;
            }
          }
          catch (Exception e)
          {
            LogWriter.WriteException("GlobalBarcodeInterceptor.ProcessBarcodeInterceptors", e);
          }
        }
      }
      finally
      {
        LogWriter.WriteFunctionReturning("GlobalBarcodeInterceptor.ProcessBarcodeInterceptors", returnValue);
      }

      return (returnValue);
    }

    /// <summary>
    /// Determines whether a barcode has been successfully dispatched to this card doped barcode
    /// interceptor or whether it should get passed to the operating sytsem.
    /// </summary>
    /// <param name="barcodeData">Parsed barcode data.</param>
    /// <returns>Returns nonzero if it processed the barcode; otherwise, returns 0, if it cannot
    /// process the barcode and wants to have it passed to the OS.</returns>
    int IInterceptBarcode.InterceptBarcode(string barcodeData)
    {
      LogWriter.WriteFunctionStart("GlobalBarcodeInterceptor.InterceptBarcode", Utils.MaskCreditCardNumber(barcodeData), this.GetHashCode());
      int returnValue = 0;

      try
      {
        // While a barcode is in process, every new scan is passed on untouched, even one a
        // secondary interceptor would claim.
        if (this.BarcodeInProcess)
        {
          LogWriter.Write("Barcode recieved while one is process, skipping");
          return 0;
        }

        if (ProcessBarcodeInterceptors(barcodeData))
        {
          // A barcode claimed by a secondary interceptor sets the flag, which blocks further scans
          // until it is cleared.
          this.BarcodeInProcess = true;
          returnValue = 1;
        }
        else if (this.isActive && this.dataValidator.InterceptBarcode(barcodeData) != 0)
        {
          // While suspended, the short-circuit skips the validator call entirely.
          returnValue = OnBarcodeIntercepted(barcodeData) ? 1 : 0;
        }
        else
        {
          returnValue = 0;
        }
      }
      catch (Exception e)
      {
        // Any failure, including one thrown by the subclass hook, makes the barcode go to the
        // operating system.
        LogWriter.WriteException("GlobalBarcodeInterceptor.InterceptBarcode", e);
        returnValue = 0;
      }
      finally
      {
        LogWriter.WriteFunctionReturning("GlobalBarcodeInterceptor.InterceptBarcode", returnValue);
      }
      return (returnValue);
    }

    #endregion

    #region IInterceptAlohaPeripherals impl
    public void SetPeripheralValidator(IMagCardHelper dataHelper)
    {
      // Replaces the validator consulted for every later barcode, and SetValidator in each shown
      // subclass forwards here.
      this.dataValidator = dataHelper;
    }

    void IInterceptAlohaPeripherals.RegisterBarcodeInterceptor(IInterceptBarcode pIInterceptBarcode)
    {
      lock (barcodeInterceptorAndRegistrarLock)
      {
        // Duplicates are ignored, so an interceptor keeps its first position and is offered each
        // barcode once.
        if (!barcodeInterceptors.Contains(pIInterceptBarcode))
          barcodeInterceptors.AddLast(pIInterceptBarcode);
      }
    }

    void IInterceptAlohaPeripherals.ReleaseBarcodeInterceptor(IInterceptBarcode pIInterceptBarcode)
    {
      lock (barcodeInterceptorAndRegistrarLock)
      {
        // Removing an interceptor that was never registered does nothing.
        barcodeInterceptors.Remove(pIInterceptBarcode);
      }
    }

    void IInterceptAlohaPeripherals.RegisterMagcardInterceptor(IInterceptMagcard pIInterceptMagcard)
    {
      // Magcard interceptors are not kept here but go straight to the registrar.
      interceptorRegistrar.RegisterMagcardInterceptor(pIInterceptMagcard);
    }

    void IInterceptAlohaPeripherals.ReleaseMagcardInterceptor(IInterceptMagcard pIInterceptMagcard)
    {
      interceptorRegistrar.ReleaseMagcardInterceptor(pIInterceptMagcard);
    }

    public abstract void SetValidator(IMagCardHelper dataValidator);
    #endregion

    /// <summary>
    /// Accepts exactly "AE" followed by 14 digits, such as AE12345678901234. Longer, shorter or
    /// otherwise mixed input fails.
    /// </summary>
    protected static readonly Regex BarcodeFormat = new Regex
    (
        @"^AE\d{14}$"
    );
    public static bool VerifyBarcodeFormat(string barcodeData)
    {
      return (BarcodeFormat.IsMatch(barcodeData));
    }

    /// <summary>
    /// Used for table service without scanning. Screen changes are ignored, so depth never suspends
    /// it. The hook declines every barcode, leaving only secondary interceptors to claim one.
    /// </summary>
    private class TableServiceBarcodeInterceptor : GlobalBarcodeInterceptor
    {
      public TableServiceBarcodeInterceptor(GlobalBarcodeInterceptorParams args)
        : base(args)
      {
      }

      public override void NotifyEnterScreen(FenviviaScreenChangedEventArgs args)
      {
        //Do nothing
      }

      public override void NotifyExitScreen(FenviviaScreenChangedEventArgs args)
      {
        //Do nothing
      }

      protected override bool OnBarcodeIntercepted(string barcodeData)
      {
        return false;
      }

      public override void SetValidator(IMagCardHelper dataValidator)
      {
        SetPeripheralValidator(dataValidator);
      }
    }
  }

  /// <summary>
  /// The four references are null-checked only through this constructor, so a default value of this
  /// struct holds nulls.
  /// </summary>
  public struct GlobalBarcodeInterceptorParams
  {
    public AlohaActivityHandler AlohaActivityHandler { get; private set; }
    public IMagCardInterceptor InterceptorRegistrar { get; private set; }
    public IMagCardHelper DataValidator { get; private set; }
    public ILogWriter LogWriter { get; private set; }
    public bool IsTableService { get; private set; }

    public GlobalBarcodeInterceptorParams(AlohaActivityHandler alohaActivityHandler, IMagCardInterceptor interceptorRegistrar, IMagCardHelper dataValidator, bool isTableService, ILogWriter logWriter) : this()
    {
      if (alohaActivityHandler == null) { throw new ArgumentNullException("alohaActivityHandler"); }
      if (interceptorRegistrar == null) { throw new ArgumentNullException("interceptorRegistrar"); }
      if (dataValidator == null) { throw new ArgumentNullException("dataValidator"); }
      if (logWriter == null) { throw new ArgumentNullException("logWriter"); }

      this.AlohaActivityHandler = alohaActivityHandler;
      this.InterceptorRegistrar = interceptorRegistrar;
      this.DataValidator = dataValidator;
      this.LogWriter = logWriter;
      this.IsTableService = isTableService;
    }
  }

  /// <summary>
  /// Carries the screen id that NotifyEnterScreen and NotifyExitScreen match against.
  /// </summary>
  public struct FenviviaScreenChangedEventArgs
  {
    public int ScreenId { get; set; }

    public FenviviaScreenChangedEventArgs(int screenId) : this()
    {
      this.ScreenId = screenId;
    }
  }
}

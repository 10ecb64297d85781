/*
 * Declares the contracts that link point-of-sale forms, input dialogs and magnetic card or barcode
 * readers, along with the enums and delegates they pass around. There is no behaviour here, only
 * interfaces, enums and delegate signatures. Readers report through IMagCardHelper, registration
 * runs through IMagCardInterceptor, and forms receive the data through IPeripherHandler.
 */
using TelteBex;
using RalreTia.Controls;
using RalreTia.Messages;
using RalreTia.POS;
using RalreTia.POS.UI;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RalreTia
{
  /// <summary>
  /// Raised through SybeDorInputDialog.DialogDone, and carries the dialog's outcome to the
  /// subscriber in an args object.
  /// </summary>
  public delegate void AtgDialogDoneDel(AtgDialogDoneArgs args);

  /// <summary>
  /// Offers five plain string values plus card track, account and receipt strings. DialogDone can
  /// be cleared and checked through ClearDialogDoneEvent and IsDialogDoneSet, so a caller can tell
  /// whether a handler is already attached.
  /// </summary>
  public interface SybeDorInputDialog
  {
    event AtgDialogDoneDel DialogDone;

    event ResetLogOutTimerDelegate ResetTimeoutEvent;

    string Message { get; set; }

    string Value1 { get; }

    string Value2 { get; }

    string Value3 { get; }

    string Value4 { get; }

    string Value5 { get; }

    string MagcardTrackData { get; }

    string MagCardAccountNumber { get; }

    string TransactionReceiptNumber { get; }

    object Tag { get; set; }

    void Show();

    DialogResult DialogResult { get; }

    void ClearDialogDoneEvent();

    bool IsDialogDoneSet { get; }
  }

  /// <summary>
  /// SetListener takes one argument for each of the MagCardHelper, InterceptObject, Logger and
  /// CreaterName properties, matching them in type and order.
  /// </summary>
  public interface IMagCardData
  {
    string CardNumber { get; }

    string CustomerName { get; }

    string ExpirationDate { get; }

    string Track1Info { get; }

    string Track2Info { get; }

    string Track3Info { get; }

    string TrackData { get; }

    void SetTrackData(string trackData);

    bool UIEventFired { get; set; }

    bool RegisterListenerClass(IPeripherHandler form);

    bool UnRegisterListenerClass();

    IMagCardHelper MagCardHelper { get; set; }

    IMagCardInterceptor InterceptObject { get; set; }

    ILogWriter Logger { get; set; }

    string CreaterName { get; set; }

    void SetListener(
      IMagCardHelper magCardHelper,
      IMagCardInterceptor interceptObj,
      ILogWriter debout,
      string createdBy);
  }

  /// <summary>
  /// Both methods report an int status to the caller, and card reads pass every track and the raw
  /// data as separate strings.
  /// </summary>
  public interface IMagCardHelper
  {
    int InterceptMagcard(
      string bstrAccountNumber,
      string bstrCustomerName,
      string bstrExpirationDate,
      string bstrTrack1Info,
      string bstrTrack2Info,
      string bstrTrack3Info,
      string bstrRawMagcardData);

    int InterceptBarcode(string bstrBarcodeData);
  }

  /// <summary>
  /// Registration comes in Register and Release pairs, one pair for magnetic cards and one for
  /// barcodes, and each takes the interceptor as an untyped object.
  /// </summary>
  public interface IMagCardInterceptor
  {
    void RegisterMagcardInterceptor(object interceptor);

    void ReleaseMagcardInterceptor(object interceptor);

    void RegisterBarCodeInterceptor(object interceptor);

    void ReleaseBarCodeInterceptor(object interceptor);
  }

  /// <summary>
  /// Form exposes the window behind the handler to whatever calls MagCardHandler or BarCodeHandler.
  /// </summary>
  public interface IPeripherHandler
  {
    void MagCardHandler();

    void BarCodeHandler();

    Form Form { get; }
  }

  /// <summary>
  /// ComVisible(false) keeps this enum out of the COM type export.
  /// </summary>
  [ComVisible(false)]
  public enum MagcardDataFields
  {
    Track2Info,
    CardNumber,
    // The id track of the card; the pads read it as they read any field but CardNumber.
    IdTrack,
    /// <summary>
    /// DataField1 is an alias for Track2Info, so both equal 0, while CardNumber is 1 and IdTrack is
    /// 2. Enum.ToString on 0 may return either name.
    /// </summary>
    DataField1 = Track2Info,
  }

  public delegate void MessageBoxPrintDel();

  public delegate void PosForcedLogOut();

  public delegate void ResetLogOutTimerDelegate();
}

namespace RalreTia.Messages
{
  public enum AccountStatusValues
  {
    Active,
    Expiring,
    Expired,
    NotActivated,
    Fraud,
    LostStolen,
    Cancelled,
  }

  public enum CallbackMessageTypeValues
  {
    Invalid,
    OK,
    YesNo,
    Alphanumeric,
    Scanner,
  }

  public enum MessageTypeValues
  {
    Invalid,
    Assign,
    BalanceInquiry,
    LoyaltyActivation,
    Process,
    VoidLoyalty,
    Finalize,
    Callback,
  }
}

namespace RalreTia.POS.UI
{
  public delegate void ManagerConfirmationDialogAbortedDelegate(object sender);

  [ComVisible(false)]
  public delegate void ManagerConfirmationDialogClosedDelegate(
    object sender,
    ManagerConfirmationDialogClosedEventArgs args);
}

namespace RalreTia.Controls
{
  /// <summary>
  /// Passes the changed line as an IInputLine, so a handler can read Value, FormattedValue and
  /// IsEmpty without knowing the control type.
  /// </summary>
  [ComVisible(false)]
  public delegate void InputChangedEvent(object sender, IInputLine input);

  [ComVisible(false)]
  public interface IInputLine
  {
    bool Selected { get; }

    string Value { get; }

    string FormattedValue { get; }

    bool IsEmpty { get; }
  }
}

namespace RalreTia.Controls.MultiTypeInput
{
  /// <summary>
  /// The values are fixed explicitly at 0 to 3, so stored or compared integers keep their meaning
  /// if members are reordered.
  /// </summary>
  public enum DataType
  {
    Alphanumeric = 0,
    Numeric = 1,
    MagCard = 2,
    MagcardNumeric = 3,
  }
}

namespace FancyButton
{
  /// <summary>
  /// Style and DrawForegroundMode use enums nested in the button class itself, so this interface
  /// depends on that class.
  /// </summary>
  public interface IFancyButtonDisplay
  {
    Color ActualBackColor { get; set; }

    Color BorderColor { get; set; }

    Image ButtonImage { get; set; }

    int CornerRadius { get; set; }

    double DarkColorFactor { get; set; }

    bool DrawWhenDisabled { get; set; }

    Color EndColor { get; set; }

    double LightColorFactor { get; set; }

    int NumberOfSteps { get; set; }

    double RoundedEdgePercent { get; set; }

    Color StartColor { get; set; }

    AlohaFancyButton.FancyButtonStyle Style { get; set; }

    Color TextColorDisabled { get; set; }

    AlohaFancyButton.DrawForegroundModeEnum DrawForegroundMode { get; set; }
  }
}

namespace Callbacks
{
	/// <summary>
	/// Internal and hidden from COM, and Receive passes a field of the number pad input type to the
	/// receiver.
	/// </summary>
	[ComVisible(false)]
	internal interface ICallbackReceiver
	{
		void Receive(NumberPadInput.NumberPadField field);
	}
}

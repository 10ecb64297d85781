/*
 * Shows a borderless, always-on-top WPF window over the rectangle it is given, with a message and
 * buttons for loyalty card operations on one check and seat. A button other than Cancel builds a
 * BaseInputDialog for card entry. When that dialog reports back, NotifyActionToTake sends the
 * request for the chosen operation through the CashierActivity object. Activation and renewal
 * first open a LoyaltyActivationDialog so a subscription can be picked. The fields
 * _inputTypeValue, _cardNumber and _bInputDialog carry state across these callbacks. Subscribers
 * of NotifyMeTheActionToTake get each outcome and must be attached before any click, since the
 * delegate is invoked without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static AlviNor.AlohaActivityHandler;
using System.Threading;
using AlviNor.Messages;
using TelteBex;
using TelteBex.Config.Loyalty;

namespace AlviNor
{
    /// <summary>
    /// Interaction logic for MainScreen.xaml
    /// </summary>
    public partial class MainScreen : Window
    {
        /// <summary>
        /// Rectangle that fixes this window's position and size; it is also handed to each child
        /// dialog so they open over the same area.
        /// </summary>
        private readonly RECT _alohaRect;
        private readonly CashierActivity _cashierActivity = null;
        private string _cardNumber = null;
        int _checkId = 0;
        int _seatNum = 0;
        /// <summary>
        /// Operation chosen by the last button click; OnButton sets it and NotifyActionToTake reads
        /// it later to pick which request to send, so it must stay unchanged while the input dialog
        /// is open.
        /// </summary>
        InputType _inputTypeValue = InputType.IT_NONE;
        BaseInputDialog _bInputDialog = null;
        LoyaltyActivationDialog _loyaltyActivationDialog = null;
        /// <summary>
        /// Callback signature for reporting the final button outcome to the owner; closeDialog is
        /// passed as true at each call in this class.
        /// </summary>
        public delegate void TellmeWhenYouAreDone(ButtonClickedType btnClickedType, bool closeDialog);
        TellmeWhenYouAreDone _notifyMeTheActionToTake;
        public event TellmeWhenYouAreDone NotifyMeTheActionToTake
        {

            // Adds the handler without a lock: combine with the list that was read, then
            // CompareExchange stores the result only if the field still holds that list; if
            // another thread changed it meanwhile, the loop retries with the newer list so neither
            // subscription is lost.
            add
            {
                TellmeWhenYouAreDone previous;
                TellmeWhenYouAreDone current = _notifyMeTheActionToTake;
                do
                {
                    previous = current;
                    TellmeWhenYouAreDone combined = (TellmeWhenYouAreDone) Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref _notifyMeTheActionToTake, combined, previous);
                } while (current != previous);
            }

            // Removes the handler with the same compare-and-retry loop as add.
            remove
            {
                TellmeWhenYouAreDone previous;
                TellmeWhenYouAreDone current = _notifyMeTheActionToTake;
                do
                {
                    previous = current;
                    TellmeWhenYouAreDone combined = (TellmeWhenYouAreDone)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref _notifyMeTheActionToTake, combined, previous);
                } while (current != previous);
            }
        }
        ButtonClickedType _buttonClickedType = ButtonClickedType.Cancel;
        ILogWriter _deboutObj = null;
        /// <summary>
        /// Delegates are cached so that the exact instance added to a child dialog's event can be
        /// removed from it again in the matching clean-up method.
        /// </summary>
        BaseInputDialog.TellmeWhenYouAreDone _notifyActionToTake = null;
        LoyaltyActivationDialog.TellmeWhenYouAreDone _notifyUserSelection = null;

        

        /// <summary>
        /// Places the window before it is shown; the one-unit growth in height and width is undone
        /// when DlgLoaded applies the exact rectangle again after loading.
        /// </summary>
        public MainScreen(RECT alohaRect, int checkId, int seatNum, string cardNumber, ILogWriter deboutObj, 
            CashierActivity cashierActivityObj, string mainMessage)
        {
            InitializeComponent();
            _alohaRect = alohaRect;
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.Topmost = true;
            _checkId = checkId;
            _seatNum = seatNum;
            _cashierActivity = cashierActivityObj;
            _cardNumber = cardNumber;
            _deboutObj = deboutObj;
            textBoxMsg.Text = mainMessage;

            this.Loaded += new RoutedEventHandler(DlgLoaded);

            this.Scale(_alohaRect);

            this.Height += 1;
            this.Width += 1;
            // Reads "Cancel" until any button is pressed, after which OnButton relabels it
            // "Close".
            Cancel.Content = "Cancel";


        }

        /// <summary>
        /// Reapplies the rectangle after the window has loaded and forces a layout pass so the
        /// final size and position match it.
        /// </summary>
        private void DlgLoaded(object sender, RoutedEventArgs e)
        {
            this.Scale(_alohaRect);

            this.UpdateLayout();

        }

        /// <summary>
        /// Copies the rectangle's size and corner straight to the window; no conversion between
        /// device pixels and WPF units is done here.
        /// </summary>
        private void Scale(RECT alohaRect)
        {

            this.Height = alohaRect.Height;
            this.Width = alohaRect.Width;
            this.Left = alohaRect.Left;
            this.Top = alohaRect.Top;

        }

        public ButtonClickedType ButtonClickedValue
        {
            get { return (_buttonClickedType); }
            set { _buttonClickedType = value; }
        }

        /// <summary>
        /// Dispatches on the clicked button's Name. Cancel closes at once; the four card operations
        /// end as Cancel when an account is already on the check; balance inquiry skips card entry
        /// when a card number is already known; otherwise the input dialog is shown for the user to
        /// enter a card.
        /// </summary>
        private void OnButton(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            Cancel.Content = "Close";
       
            // The dialog is built with the previous _inputTypeValue; each case below then sets the
            // chosen type through SetInputType before it is shown. For an unrecognised button name
            // the default case resets the type to IT_NONE and the dialog is still shown.
            if (string.Compare(btn.Name, "Cancel") != 0)
            {
                CreateBaseInputDialog(_inputTypeValue);
            }

            switch (btn.Name)
            {
                case "Assign":
                    _inputTypeValue = InputType.IT_ASSIGN;
                    _bInputDialog.SetInputType(_inputTypeValue);
                    // Any card already on the check blocks these operations, whatever its number;
                    // the new input dialog is dropped without being shown.
                    if (IsCardAlreadyOnCheck(_checkId))
                    {
                        CleanUpBaseInputDialog();
                        _notifyMeTheActionToTake(ButtonClickedType.Cancel, true);
                        Close();
                        return;
                    }
                    break;
                case "ActivateCard":
                    _inputTypeValue = InputType.IT_LOYALTYACTIVATION;
                    _bInputDialog.SetInputType(_inputTypeValue);
                    if (IsCardAlreadyOnCheck(_checkId))
                    {
                        CleanUpBaseInputDialog();
                        _notifyMeTheActionToTake(ButtonClickedType.Cancel, true);
                        Close();
                        return;
                    }
                    break;
                case "RenewCard":
                    _inputTypeValue = InputType.IT_RENEWCARD;
                    _bInputDialog.SetInputType(_inputTypeValue);
                    if (IsCardAlreadyOnCheck(_checkId))
                    {
                        CleanUpBaseInputDialog();
                        _notifyMeTheActionToTake(ButtonClickedType.Cancel, true);
                        Close();
                        return;
                    }
                    break;
                case "RefundActivation":
                    _inputTypeValue = InputType.IT_REFUNDACTIVATION;
                    _bInputDialog.SetInputType(_inputTypeValue);
                    if (IsCardAlreadyOnCheck(_checkId))
                    {
                        CleanUpBaseInputDialog();
                        _notifyMeTheActionToTake(ButtonClickedType.Cancel, true);
                        Close();
                        return;
                    }
                    break;
                case "BalanceInquiry":
                    _inputTypeValue = InputType.IT_QUERYBALANCE;
                    _bInputDialog.SetInputType(_inputTypeValue);
                    // With a card number already known from the constructor or an earlier entry,
                    // the balance is queried directly and reported as Ok without asking for input.
                    if (!String.IsNullOrEmpty(_cardNumber))
                    {
                        CleanUpBaseInputDialog();
                        this.Close();
                        ShowBalanceInquiryMessage(_checkId, _cardNumber);
                        _notifyMeTheActionToTake(ButtonClickedType.Ok, true);
                        return;
                    }
                    break;
                case "Cancel":
                    CleanUpBaseInputDialog();
                    _notifyMeTheActionToTake(ButtonClickedType.Cancel, true);
                    // Unhooks the Loaded handler before closing, as NotifyActionToTake does on its
                    // path.
                    this.Loaded -= DlgLoaded;
                    this.Close();
                    return;
                default:
                    _inputTypeValue = InputType.IT_NONE;
                    break;
            }

            _bInputDialog.Show();
          
        }

        /// <summary>
        /// Creates a new input dialog on each call; the handler delegate is created only once and
        /// reused, so the same instance can later be removed.
        /// </summary>
        private void CreateBaseInputDialog(InputType inputTypeValue)
        {
            _bInputDialog = new BaseInputDialog(this._alohaRect, this._deboutObj, inputTypeValue );

            if (_notifyActionToTake == null)
            {
                _notifyActionToTake = new BaseInputDialog.TellmeWhenYouAreDone(this.NotifyActionToTake);
            }
            _bInputDialog.NotifyActionToTake += _notifyActionToTake;
        }

        /// <summary>
        /// Does nothing when no dialog exists, so it can be called on any path. Clearing
        /// _notifyActionToTake makes the next CreateBaseInputDialog build a new delegate.
        /// </summary>
        private void CleanUpBaseInputDialog()
        {
            if (_bInputDialog != null)
            {
                _bInputDialog.NotifyActionToTake -= _notifyActionToTake;
                _notifyActionToTake = null;
                _bInputDialog = null;
            }
        }

        /// <summary>
        /// Returns true, after showing a notice through ShowMessageOnAloha, when the check already
        /// carries a non-empty account number. A failed lookup is logged and treated as no card, so
        /// false is returned and the operation goes on.
        /// </summary>
        public bool IsCardAlreadyOnCheck(int checkId)
        {
            try
            {
                string cardNumberDup = _cashierActivity.GetAccountNumberFromCheck(checkId);

                if (!String.IsNullOrEmpty(cardNumberDup))
                {
                    string inputMessage = String.Format("The BRARETEC stubs card is currently assigned to the check \n" +
                        "Please delete that item from the check to assign a card");

                    _cashierActivity.ShowMessageOnAloha(inputMessage);
                    return (true);
                }
            }
            catch (Exception e)
            {
                _deboutObj.Write(LogSeverityLevel.LSL_Critical, "Exception in ShowBalanceInquiryMessage ->" + e.Message);
            }

            return (false);
        }

        /// <summary>
        /// Sends the inquiry, appends the returned balance to the status text and displays it.
        /// Convert.ToString applies no fixed decimals, so a status of "OK" with a balance of 12.5
        /// gives "OK\nBalance: $12.5". Errors are only logged and nothing is displayed.
        /// </summary>
        public void ShowBalanceInquiryMessage(int checkId, string cardNumber)
        {
            try
            {
                double cardBalance = 0;
                string statusMessage  = _cashierActivity.SendBalanceInquiryRequest(checkId, cardNumber, out cardBalance);
                statusMessage += "\nBalance: $" + Convert.ToString(cardBalance);
                _cashierActivity.ShowMessageOnAloha(statusMessage);
            }
            catch (Exception e)
            {
                _deboutObj.Write(LogSeverityLevel.LSL_Critical, "Exception in ShowBalanceInquiryMessage ->" + e.Message);
            }
        }

        /// <summary>
        /// Callback from BaseInputDialog once the user confirms or cancels card entry. It closes
        /// this window first, and on Ok takes the entered card number and sends the request
        /// matching _inputTypeValue; a failure in that request turns the reported outcome into
        /// Cancel. The input dialog is then released, the loyalty processor reset and the owner
        /// notified.
        /// </summary>
        private void NotifyActionToTake(ButtonClickedType btnClickedType, bool closeDialog)
        {
            try
            {
                Close();


                try
                {
                if (btnClickedType == ButtonClickedType.Ok)
                {
                    if( _bInputDialog != null)
                    {
                        // Without an input dialog, the card number from the constructor or an
                        // earlier entry is kept.
                        _cardNumber = _bInputDialog.InputValue;
                    }
                    switch (_inputTypeValue)
                    {
                        case InputType.IT_ASSIGN:
                            {
                                _cashierActivity.SendLoyaltyAssignRequest(_checkId, _cardNumber, _seatNum);
                            }
                            break;
                        case InputType.IT_LOYALTYACTIVATION:
                        // Only the subscription choice is opened here; the activation itself runs
                        // later in NotifyUserSelection, after this method has already reported its
                        // result.
                        case InputType.IT_RENEWCARD:
                            {
                                ShowSubscriptionChoices(_checkId, _cardNumber);
                            }
                            break;
                        case InputType.IT_REFUNDACTIVATION:
                            {
                                 _cashierActivity.SendVoidLoyaltyRefund(_checkId, _cardNumber, _seatNum);
                            }
                            break;
                        case InputType.IT_QUERYBALANCE:
                            {
                                ShowBalanceInquiryMessage(_checkId, _cardNumber);
                            }
                            break;
                        default:
                            break;
                    }
                }
                }
                catch (Exception requestException)
                {
                    _deboutObj.WriteException("NotifyActionToTake", requestException);
                    btnClickedType = ButtonClickedType.Cancel;
                }
                // Runs for Ok, for Cancel and after a failed request, since the inner catch does
                // not rethrow.
                CleanUpBaseInputDialog();
                _cashierActivity.ResetLoyaltyProcessor();

                _notifyMeTheActionToTake(btnClickedType, true);
            
            }
            catch (Exception e)
            {
                _deboutObj.WriteException("NotifyActionToTake", e);
            }
            finally
            {
                // Detaching in finally removes the handler even when cleanup or notification
                // throws.
                this.Loaded -= DlgLoaded;
            }

        }

        /// <summary>
        /// Every message shown this way is also written to the log at information level.
        /// </summary>
        private void ShowMessage(string sMessage)
        {
            _deboutObj.Write(LogSeverityLevel.LSL_Information, "Show Message ->" + sMessage);
            _cashierActivity.ShowMessageOnAloha(sMessage);
        }

        /// <summary>
        /// Like CreateBaseInputDialog, builds a new dialog each time but creates the handler
        /// delegate only once so it can be detached in CleanUpLoyaltyActivationDialog.
        /// </summary>
        private void CreateLoyaltyActivationDialog()
        {
            _loyaltyActivationDialog = new LoyaltyActivationDialog(_alohaRect);
           
            if (_notifyUserSelection == null)
            {
                _notifyUserSelection = new LoyaltyActivationDialog.TellmeWhenYouAreDone(this.NotifyUserSelection);
            }
            _loyaltyActivationDialog.NotifyActionToTake += _notifyUserSelection;
        }

        private void CleanUpLoyaltyActivationDialog()
        {
            if (_loyaltyActivationDialog != null)
            {
                _loyaltyActivationDialog.NotifyActionToTake -= _notifyUserSelection;
                _notifyUserSelection = null;
                _loyaltyActivationDialog = null;
            }
        }

        /// <summary>
        /// Cleans up the activation dialog before acting, so a later activation starts with a fresh
        /// one. Cancel ends here without any request; otherwise the chosen subscription is
        /// activated with the check, seat and card number held in the fields.
        /// </summary>
        private void NotifyUserSelection(ButtonClickedType buttonClickedTypeValue, SubscriptionItem subscriptionItem)
        {
            CleanUpLoyaltyActivationDialog();
            if( buttonClickedTypeValue == ButtonClickedType.Cancel)
            {
                return;
            }

            _cashierActivity.ActivateNewCard(_checkId, _seatNum, subscriptionItem, _cardNumber );
        }


        /// <summary>
        /// Unlike IsCardAlreadyOnCheck, a card on the check blocks only when its number differs
        /// from the entered one: with "1111" on the check, entering "1111" goes on to the
        /// subscription list, while "2222" shows the notice and stops. Exceptions are only logged.
        /// </summary>
        private void ShowSubscriptionChoices(int checkId, string cardNumber)
        {
            try
            {
                string cardNumberDup = _cashierActivity.GetAccountNumberFromCheck(checkId);
                
                string sCardMessage = "BRARETEC Loyalty Stubs";
                
                if (!String.IsNullOrEmpty(cardNumberDup) && cardNumberDup != cardNumber)
                {
                    string sCheckNumber = Convert.ToString(Utils.GetHumanReadableId(checkId));
                    sCardMessage = String.Format("The BRARETEC stubs card {0} is currently assigned to the check {1}\n" +
                    "Please delete that item from check to assign card {2}", cardNumberDup, sCheckNumber, cardNumber);

                    ShowMessage(sCardMessage);
                    return;
                }

                CreateLoyaltyActivationDialog();
                
                // A false result from FillData is shown with the message below, logged, and the
                // dialog is discarded without being shown.
                bool bStatus = _loyaltyActivationDialog.FillData(_inputTypeValue);
                if (bStatus == false)
                {
                    string sAckMsg = "No activation items are available in MelbeviaLoyaltyClinet.dll.config";
                    ShowMessage(sAckMsg);
                    _deboutObj.Write(LogSeverityLevel.LSL_Information, sAckMsg );
                    CleanUpLoyaltyActivationDialog();
                    return;
                }

                _loyaltyActivationDialog.Show();
            
            }
            catch (Exception e)
            {
                _deboutObj.WriteException("ShowSubscriptionChoices", e);
            }
        }
    }
}

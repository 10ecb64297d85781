/*
 * Holds one account's card number and member name for binding. The constructor sets both without
 * raising notices, and each setter raises a change notice only when the new string differs by
 * value.
 */
using ZallenixGenericLoyaltyClient.Messages;
using AtgUX;


namespace ObdaTia.LoyaltyProviders.Generic.ViewModel
{
    public class GenericLoyaltyAccountVM : BindableObject
    {
        #region Private Fields
        private string _cardNumber;
        private string _memberName;
        #endregion

        #region Public Properties
        public GenericLoyaltyAccountVM(string cardNumber, string memberName)
        {
            _cardNumber = cardNumber;
            _memberName = memberName;
        }

        public string CardNumber
        {
            get
            {
                return _cardNumber;
            }
            set
            {
                // String != compares contents, so assigning identical text raises no notice.
                if (_cardNumber != value)
                {
                    _cardNumber = value;
                    RaisePropertyChanged(() => CardNumber);
                }
            }
        }

        public string MemberName
        {
            get
            {
                return _memberName;
            }
            set
            {
                if (_memberName != value)
                {
                    _memberName = value;
                    RaisePropertyChanged(() => MemberName);
                }
            }
        }
        #endregion
    }
}

/*
 * Keeps an editable list of loyalty account view models and turns it into message objects when
 * asked. The AddAccount and RemoveAccount commands registered in InitCommands change the list and
 * the current selection, and each then raises a change notice for AccountVms. GetAccounts and
 * GetMembers project the same list into Account and Member objects. AreAccountsReturned acts as a
 * switch: when it is false, both getters return empty lists and the stored accounts are left as
 * they are.
 */
using System;
using AtgUX;
using ZallenixGenericLoyaltyClient.Messages;
using System.Collections.Generic;
using System.Linq;

namespace ObdaTia.LoyaltyProviders.Generic.ViewModel
{
    public class GenericLoyaltyAccountCollectionVM : BindableObject
    {
        #region Private Fields
        /// <summary>
        /// Readonly, so the collection instance never changes; the commands only add or remove its
        /// items.
        /// </summary>
        private readonly ObservableCollectionEx<GenericLoyaltyAccountVM> _accountVms = new ObservableCollectionEx<GenericLoyaltyAccountVM>();
        private GenericLoyaltyAccountVM _currentAccountVM;
        /// <summary>
        /// Starts true, so the getters return the accounts unless this is switched off.
        /// </summary>
        private bool _areAccountsReturned = true;
        #endregion

        #region Public Properties

        public ObservableCollectionEx<GenericLoyaltyAccountVM> AccountVms
        {
            get
            {
                return _accountVms;
            }
        }

        public bool AreAccountsReturned
        {
            get
            {
                return _areAccountsReturned;
            }
            set
            {
                if (_areAccountsReturned != value)
                {
                    _areAccountsReturned = value;
                    RaisePropertyChanged(() => AreAccountsReturned);
                }
            }
        }

        public GenericLoyaltyAccountVM CurrentAccountVM
        {
            get
            {
                return _currentAccountVM;
            }
            set
            {
                // Compares by reference, so assigning a different view model holding the same
                // values still raises the notice.
                if (!ReferenceEquals(_currentAccountVM, value))
                {
                    _currentAccountVM = value;
                    RaisePropertyChanged(() => CurrentAccountVM);
                }
            }
        }
        #endregion

        protected override void InitCommands()
        {
            Commands.AddCommand("AddAccount", AddAccount);
            Commands.AddCommand("RemoveAccount", RemoveAccount);
        }

        private void AddAccount(object param)
        {
            var _ = LogHandler.Debout.WriteFunctionStart();
            try
            {
                // The count is read before the add. With two accounts already present, the new
                // account gets index 2.
                int sequenceID = _accountVms.Count;    // We'll just use the index of the new account in the list - but some real systems might want a more "unique" ID
                // Repeats the index's digit character twelve times. Index 2 gives "222222222222"
                // and the member name "Valued Member 2".
                string cardNumber = new string((char)(sequenceID + '0'), 12);
                string memberName = $"Valued Member {sequenceID}";

                _accountVms.Add(new GenericLoyaltyAccountVM(cardNumber, memberName));
                RaisePropertyChanged(() => AccountVms);

                // An added account becomes current only when nothing is selected; later adds leave
                // an existing selection as it is.
                if (CurrentAccountVM == null)
                {
                    CurrentAccountVM = _accountVms.LastOrDefault();
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the command never throws to its caller.
                LogHandler.Debout.WriteException(e);
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd();
            }
        }


        private void RemoveAccount(object param)
        {
            var _ = LogHandler.Debout.WriteFunctionStart();
            try
            {
                if (CurrentAccountVM != null)
                {
                    _accountVms.Remove(CurrentAccountVM);
                    // Nothing is selected after a removal, so another account must be picked
                    // before the next removal has any effect.
                    CurrentAccountVM = null;
                }

                // Raised whether or not an account was actually removed.
                RaisePropertyChanged(() => AccountVms);
            }
            catch (Exception e)
            {
                LogHandler.Debout.WriteException(e);
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd();
            }
        }

        public List<Account> GetAccounts()
        {
            if (AreAccountsReturned)
            {
                int sequenceID = 0;     // Give them unique sequence IDs as well - just because it's easy to do
                // The pre-increment numbers the output from 1, so three accounts get IDs 1, 2 and
                // 3. These IDs are separate from the 0-based index used to build their card
                // numbers.
                return AccountVms.Select(accountVM => new Account { SequenceID = ++sequenceID, CardNumber = accountVM.CardNumber, MemberName = accountVM.MemberName }).ToList();
            }
            else
            {
                return new List<Account>();
            }
        }

        /// <summary>
        /// Uses the same switch as GetAccounts, maps MemberName to DisplayName, and sets no
        /// sequence ID.
        /// </summary>
        public List<Member> GetMembers()
        {
            if (AreAccountsReturned)
            {
                return AccountVms.Select(
                    accountVm => new Member()
                {
                    DisplayName = accountVm.MemberName,
                    CardNumber = accountVm.CardNumber
                }).ToList();
            }
            else
            {
                return new List<Member>();
            }
        }
    }
}

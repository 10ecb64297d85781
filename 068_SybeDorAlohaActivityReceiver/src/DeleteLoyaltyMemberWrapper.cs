/*
 * Relays delete-loyalty-member calls over remoting to DeleteLoyaltyMember subscribers, identifying
 * the member only by terminal id, check id and card number string.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
    public class DeleteLoyaltyMemberWrapper : MarshalByRefObject
    {
        private DeleteLoyaltyMemberDelegate _Delegate;
        public override object InitializeLifetimeService()
        {
            return null;
        }
        public event DeleteLoyaltyMemberDelegate DeleteLoyaltyMember
        {
            add { this._Delegate += value; }
            remove { this._Delegate -= value; }
        }
        /// <summary>
        /// The card number is handed on unchanged, with no validation or trimming.
        /// </summary>
        public void DeleteLoyaltyMemberHandler(int termId, int CheckId, string LoyaltyCardNumber)
        {
            if (this._Delegate != null)
            {
                this._Delegate(termId, CheckId, LoyaltyCardNumber);
            }
        }

    }

}

/*
 * Carries one chosen member's card number, names, email address and account number as public
 * fields.
 */
using TelteBex;
using SybeDorAlohaActivityReceiver;
using SybeDorCommon;

namespace DrariRio
{
    public class SelectedMember
    {
        public string CardNumber;
        public string FirstName;
        public string LastName;
        public string EmailAddress;
        public string AccountNumber;
    }

}

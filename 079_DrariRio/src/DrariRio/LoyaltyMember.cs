/*
 * Plain data holder: two public strings and a flag, with no behavior.
 */
namespace DrariRio
{
    public class LoyaltyMember
    {
        public string CardNumber;
        public string CardName;
        public bool IsForgottenCard;
    }
}

/*
 * A contract that maps a card number string to a masked string.
 */
namespace DrariRio
{
    public interface ICardMask
    {
        string Mask(string cardNumber);
    }
}

// Stand-in for the MagCardData COM wrapper's card interceptor: while a dialog is open it is registered
// with the FOH's peripherals, takes every card swipe (or code read through the card reader) and hands
// the account to the dialog's receiver.
using System.Runtime.InteropServices;
using AlohaFOHLib;

namespace MagCardData
{
    [ComVisible(false)]
    public class CInterceptMagCard : IInterceptMagcard
    {
        public delegate void MagCardValueReceive(string value);

        private MagCardValueReceive m_receiver;

        /// <summary>Registers the interceptor with the FOH and routes its swipes to the receiver.</summary>
        public static void RegisterMagCardClass(CInterceptMagCard card, MagCardValueReceive receiver)
        {
            card.m_receiver = receiver;
            new InterceptAlohaPeripheralsClass().RegisterMagcardInterceptor(card);
        }

        /// <summary>Releases the interceptor; a null one (never registered) is passed over.</summary>
        public static void UnRegisterMagCardClass(CInterceptMagCard card)
        {
            if (card == null)
                return;
            new InterceptAlohaPeripheralsClass().ReleaseMagcardInterceptor(card);
            card.m_receiver = null;
        }

        /// <summary>Hands the account to the receiver; 1 tells the FOH the swipe was taken.</summary>
        public int InterceptMagcard(string bstrAccountNumber, string bstrCustomerName, string bstrExpirationDate, string bstrTrack1Info, string bstrTrack2Info, string bstrTrack3Info, string bstrRawMagcardData)
        {
            MagCardValueReceive receiver = m_receiver;
            if (receiver == null || string.IsNullOrEmpty(bstrAccountNumber))
                return 0;
            receiver(bstrAccountNumber);
            return 1;
        }
    }
}

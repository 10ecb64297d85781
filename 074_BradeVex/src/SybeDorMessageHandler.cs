/*
 * Declares the order-lookup and card-payment operations a message handler must offer, keyed by
 * phone nickname, code and integer check id. Most methods return an int, and order text and
 * payment id come back through out parameters.
 */
namespace BradeVex
{
    public interface SybeDorMessageHandler
    {
        int LookUpOrder(string phoneNickName, string code);

        int SubmitPhoneNicknameAndCode(string phoneNickName, string code);

        int GetOrderInfo(int checkId, string phoneNickName, out string output);

        int ApplyPayment(int checkId, double dAmount, double dTip, string sPan, string sExp,
                           out int paymentID);

        int CancelPayment(int checkId, int paymentId);

        int GetPaymentStatus(int checkId, int paymentId);

        bool IsAlohaCOMStarted();

        string GetLastError();

        void SetFenviviaAliveStatus(int termId, bool aliveFlag, int processID);
    }
}

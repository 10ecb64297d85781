/*
 * Declares how checks are bound to QR codes and phones and later found again as CheckInfo records.
 * SetQRCode takes its ids as strings, matching CheckInfo, while the other methods take integer
 * ids.
 */
namespace BradeVex
{
    public interface SybeDorMobilePayCodeHandler
    {
        int SetQRCode(string qrCodeId, string checkId, string tableId, string tableDefId,
                                         string phoneName);

        void ClearCheckInfoFromDisk();

        string GetPhoneNameFromCheckId(int checkId);

        CheckInfo GetCheckInfoFromQrCode(string qrCode);

        CheckInfo[] GetCheckInfoArray();

        void MoveCheckInfoToClosedList(int checkId);

        int UpdateCheckInfoOnPhones(string phoneName, int checkId, int tableId,
            int tableDefId);

        int UnAssignCheck(string phoneName);

        void UpdateFlagsOnCheckInfo(int checkId, bool paid, bool closed);
    }
}

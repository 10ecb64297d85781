using SybeDorCommon;

namespace SybeDorWSHttpService
{
    /// <summary>
    /// Remote Braretec CE code processor the back office publishes as
    /// "ZallenixWSHttpService.BraretecCeProcessor.rem". Each call takes the request as XML and returns
    /// the response XML; waitForResponse is set when the caller reads the answer (lock) and clear
    /// when it only reports (confirm, void).
    /// </summary>
    public interface IBraretecCeProcessor : SybeDorServiceBase
    {
        string POSLockCode(string xmlRequest, bool waitForResponse);
        string POSConfirmCode(string xmlRequest, bool waitForResponse);
        string POSVoidLock(string xmlRequest, bool waitForResponse);
    }
}

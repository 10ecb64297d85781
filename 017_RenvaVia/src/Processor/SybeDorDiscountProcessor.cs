using System.Threading.Tasks;
using AtgConnect;
using TelteBex;
using RenvaVia.Presenters;

namespace RenvaVia.Processor
{
    /// <summary>
    /// A discount validator the plug-in hands comps and promos to: whether a discount needs a
    /// voucher, the voucher's validation, and what happens to it when the check closes or the
    /// discount is deleted.
    /// </summary>
    public interface SybeDorDiscountProcessor
    {
        Task<bool> ValidationRequired(DiscountType typeOfDiscount, int discountDatabaseId);
        Task<DiscountStatus> ValidiateDiscount(DiscountType typeOfDiscount, int discountDatabaseId, string ident, int employeeId, int checkId, IRenvaViaPresenter presenter);
        void FinalizeDiscount(int termId, int checkId);
        void DeleteCompOrPromo(int termId, int checkId, DiscountType discountType, int discountId, int discountDatabaseId);
    }

    public interface SybeDorDiscountProcessorFactory
    {
        SybeDorDiscountProcessor GetCurrentProcessor();
    }

    /// <summary>
    /// The answer of a validation: its approval state and, when set, a message for the user.
    /// </summary>
    public class DiscountStatus
    {
        public DiscountStatus(DiscountApprovalState approvalState)
        {
            ApprovalState = approvalState;
        }

        public DiscountApprovalState ApprovalState { get; private set; }
        public string ReturnMessage { get; private set; }
    }
}

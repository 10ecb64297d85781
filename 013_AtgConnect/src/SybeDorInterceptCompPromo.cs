/*
 * Declares the discount interception contract: handlers of InterceptDiscountEvent get the
 * terminal, discount type, employee, manager, queue, table, check and discount database ids and
 * return whether the discount is approved, with calls to set up and remove the callback.
 */
using INTERCEPTACTIVITYLib;
using TelteBex;

namespace AtgConnect
{
    public enum DiscountApprovalState
    {
        NotApproved = 0,
        Approved = 1
    }

    public delegate DiscountApprovalState InterceptDiscountDelegate(int termId, DiscountType typeOfDiscount, int managerId, int employeeId, int queueId, int tableId, int checkId, int discountDatabaseId);
    
    public interface SybeDorInterceptCompPromo
    {
        event InterceptDiscountDelegate InterceptDiscountEvent;
        void InitializeCallback();
        void RemoveCallback();
        int TermIdForCheckId(int checkId);
    }   
}

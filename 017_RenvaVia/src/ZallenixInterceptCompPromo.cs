/*
 * Intercepts comps and promos for the POS. InitializeCallback registers this object with the POS
 * discount interceptor, and RemoveCallback releases it. For each discount, InterceptDiscount finds
 * the terminal holding the check, maps the POS discount type and calls the InterceptDiscountEvent
 * subscribers. It then turns their DiscountApprovalState into the 0 or 1 returned to the POS.
 */
using System;
using System.Linq;
using AlohaFOHLib;
using AtgConnect;
using AtgConnect.Helpers;
using TelteBex;

namespace RenvaVia
{
    /// <summary>
    /// The POS discount interceptor: registered with the POS, it hands each comp or promo about to
    /// be applied to the InterceptDiscountEvent subscribers, on the terminal that owns the check. The
    /// discount is allowed (1) unless a subscriber answers NotApproved (0).
    /// </summary>
    public class ZallenixInterceptCompPromo : SybeDorInterceptCompPromo, IInterceptCompPromo
    {
        private readonly ILogWriter _debout;

        public event InterceptDiscountDelegate InterceptDiscountEvent;

        public ZallenixInterceptCompPromo(ILogWriter debout)
        {
            _debout = debout.ProvidePrefixWriter("ZallenixInterceptCompPromo");
        }

        public void InitializeCallback()
        {
            _debout.WriteFunctionStart("InitializeCallback");
            AlohaConnectFactory.GetInterceptDiscounts().RegisterAlohaDiscountInterceptor(this);
            _debout.WriteFunctionEnd("InitializeCallback");
        }

        public void RemoveCallback()
        {
            _debout.WriteFunctionStart("RemoveCallback");
            AlohaConnectFactory.GetInterceptDiscounts().ReleaseAlohaDiscountInterceptor(this);
            _debout.WriteFunctionEnd("RemoveCallback");
        }

        /// <summary>
        /// 0 when no terminal has the check open.
        /// </summary>
        public int TermIdForCheckId(int checkId)
        {
            // Scans the terminals in order and asks each one for all its checks until one holds
            // the id; the first match wins.
            ITerminalOps terminal = AlohaEntitiesFactory.GetAlohaEntities().TerminalOps.FirstOrDefault(t => t.GetAllChecks().Any(c => c.Id == checkId));
            return terminal == null ? 0 : terminal.Id;
        }

        public int InterceptDiscount(DISCOUNTTYPE typeOfDiscount, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int DiscountDatabaseId)
        {
            _debout.WriteFunctionStart("InterceptDiscount", typeOfDiscount, ManagerId, EmployeeId, QueueId, TableId, CheckId, DiscountDatabaseId);
            DiscountApprovalState state = DiscountApprovalState.Approved;
            try
            {
                // Copied to a local so that an unsubscribe after the null check cannot leave a
                // null delegate to call. With several subscribers, the call returns only the last
                // one's state.
                InterceptDiscountDelegate handler = InterceptDiscountEvent;
                if (handler != null)
                {
                    // Any DISCOUNTTYPE other than COMP is passed on as Promo.
                    state = handler(TermIdForCheckId(CheckId), typeOfDiscount == DISCOUNTTYPE.COMP ? DiscountType.Comp : DiscountType.Promo,
                        ManagerId, EmployeeId, QueueId, TableId, CheckId, DiscountDatabaseId);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown. state keeps its Approved default, so a
                // throwing subscriber lets the discount through.
                _debout.WriteException("InterceptDiscount", ex);
            }
            // Only NotApproved yields 0; every other state yields 1.
            return _debout.WriteFunctionReturning("InterceptDiscount", state == DiscountApprovalState.NotApproved ? 0 : 1);
        }
    }
}

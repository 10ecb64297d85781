/*
 * Decides, for one terminal, whether a discount may stand. The shared processor says whether a
 * barcode is needed. If so, the terminal's presenter collects one for the check, the processor
 * validates it, and any message it returns is shown through the presenter. The result starts as
 * Approved, so discounts needing no barcode, and any exception along the way, leave the discount
 * in place.
 */
using System;
using AtgConnect;
using TelteBex;
using RenvaVia.Presenters;
using RenvaVia.Processor;

namespace RenvaVia
{
    public class RenvaViaController
    {
        private readonly ILogWriter Debout;
        private readonly IRenvaViaPresenter _presenter;
        private readonly SybeDorDiscountProcessor _processor;
        
        public RenvaViaController(ILogWriter debout, IRenvaViaPresenter presenter, SybeDorDiscountProcessor processor)
        {
            // debout is checked before the others because the prefixed writer is built from it,
            // and the other arguments are checked only after logging has started.
            if (debout == null) throw new ArgumentNullException();
            Debout = debout.ProvideRootPrefixWriter().ProvidePrefixWriter("RenvaViaController");
            Debout.WriteFunctionStart("RenvaViaController(ctor)",debout,presenter, processor);
            if (presenter == null) throw new ArgumentNullException("presenter");
            _presenter = presenter;
            if (processor == null) throw new ArgumentNullException("processor");
            _processor = processor;
            Debout.WriteFunctionEnd("RenvaViaController(ctor)");
        }

        public async System.Threading.Tasks.Task<DiscountApprovalState> ValidiateDiscount(DiscountType typeOfDiscount, int managerId, int employeeId, int queueId, int tableId, int checkId, int discountDatabaseId)
        {
            Debout.WriteFunctionStart("ValidiateDiscount",typeOfDiscount,managerId,employeeId,queueId,tableId,checkId,discountDatabaseId);
            //approved by default
            DiscountApprovalState approvalState = DiscountApprovalState.Approved;
            try
            {
                //discounts might require barcode validation
                if (await _processor.ValidationRequired(typeOfDiscount,discountDatabaseId))
                {
                    //get the barcode
                    var result = await _presenter.GetBarcode(checkId);
                    // Any barcode status other than Ok goes to the else branch and rejects the
                    // discount without consulting the processor.
                    if (result.Status == BarcodeResult.BarcodeStatus.Ok)
                    {
                        //validate/process discount
                        var ret = await _processor.ValidiateDiscount(typeOfDiscount,discountDatabaseId, result.Barcode, employeeId , checkId, _presenter);
                        //check if discount is valid and show a message to the user if required; set state to rejected if not valid
                        approvalState = ret.ApprovalState;
                        if (!String.IsNullOrEmpty(ret.ReturnMessage))
                        {
                            await _presenter.ShowMessage(checkId, ret.ReturnMessage);
                        }

                    }
                    else
                    {
                        approvalState = DiscountApprovalState.NotApproved;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from the processor or the presenter is logged, and the state is
                // forced back to Approved rather than rejected.
                Debout.WriteException("ValidiateDiscount", ex);
                approvalState = DiscountApprovalState.Approved;
            }
            // WriteFunctionReturning logs the state and supplies the value returned, so the logged
            // state and the returned state are the same.
            return Debout.WriteFunctionReturning("ValidiateDiscount",approvalState);
        }
    }
}

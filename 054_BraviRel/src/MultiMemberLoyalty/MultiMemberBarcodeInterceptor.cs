/*
 * Claims a well-formed barcode for the current check. When the format matches and the current
 * local state yields a positive check id, it fires the EFREQ_LOYALTY_PLUGIN custom action, and
 * otherwise the barcode passes on.
 */
using BraviRel;
using RalreTia;

namespace MultiMemberLoyalty
{
  internal class MultiMemberBarcodeInterceptor : GlobalBarcodeInterceptor
  {
    public MultiMemberBarcodeInterceptor(GlobalBarcodeInterceptorParams args)
      : base (args)
    {
    }
        
    protected override bool OnBarcodeIntercepted(string barcodeData)
    {
      //Only consider the entire barcode (not just the guid)
      if (!GlobalBarcodeInterceptor.VerifyBarcodeFormat(barcodeData))
      {
        return false;
      }
            
      int localStateId = AlohaActivityHandler.AlohaFohObj.GetCurrentLocalStateId();
      int checkId = AlohaActivityHandler.AlohaFohObj.GetCurrentCheckIdFromLocalState(localStateId);

      if (checkId > 0)
      {
          // Unlike the single-member path, this one does not set BarcodeInProcess.
          AlohaActivityHandler.Custom("EFREQ_LOYALTY_PLUGIN");
          return true;
      }
      else
      {
          return false;
      }
    }

    public override void SetValidator(IMagCardHelper dataValidator)
    {
      SetPeripheralValidator(dataValidator);
    }
  }
}

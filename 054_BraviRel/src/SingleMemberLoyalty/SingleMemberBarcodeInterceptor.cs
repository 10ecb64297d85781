/*
 * Assigns a scanned loyalty card to the current open check. It extracts the 14 digits after the AE
 * prefix and declines closed checks, refund checks and checks already carrying a loyalty card.
 * Otherwise it starts an asynchronous verify-and-assign.
 */
using System;
using System.Text.RegularExpressions;

using BraviRel;
using RalreTia;

namespace SingleMemberLoyalty
{
  internal class SingleMemberBarcodeInterceptor : GlobalBarcodeInterceptor
  {
    public SingleMemberBarcodeInterceptor(GlobalBarcodeInterceptorParams args)
          : base(args)
    {
    }


    protected override bool OnBarcodeIntercepted(string barcodeData)
    {
      barcodeData = GetEFreqLoyaltyCardNumber(barcodeData);
      if (string.IsNullOrEmpty(barcodeData) )
      {
        return false;
      }

      int localStateId = AlohaActivityHandler.AlohaFohObj.GetCurrentLocalStateId();
      int checkId = AlohaActivityHandler.AlohaFohObj.GetCurrentCheckIdFromLocalState(localStateId);

      if (checkId > 0)
      {
        if (AlohaActivityHandler.AlohaFohObj.IsCheckClosed(AlohaActivityHandler.GetCurrentStationId(), checkId) || AlohaActivityHandler.AlohaFohObj.IsRefundCheck(checkId))
        {
          return false;
        }
        string[] vacCard = AlohaActivityHandler.AlohaFohObj.GetLoyaltyCardsOnCheck(AlohaActivityHandler.GetCurrentStationId(), AlohaActivityHandler.CurrentEmployee, checkId);
        if (vacCard != null && vacCard.Length > 0) 
        {
          return false;
        }

        // Set before the asynchronous call so the base class passes on further scans until the
        // flag is cleared.
        BarcodeInProcess = true;
        // The digits are passed both bare and wrapped in ";" and "?".
        AlohaActivityHandler.VerifyAndAssignLoyaltyCardAsync(false, barcodeData, ";" + barcodeData + "?", checkId, true);
        return true; 
      }
      return false;
    }

    public override void SetValidator(IMagCardHelper dataValidator)
    {
      SetPeripheralValidator(dataValidator);
    }

    private string GetEFreqLoyaltyCardNumber(string barcodeData)
    {
      string cardNo = string.Empty;
      try
      {

        const string AE = "AE";

        if (GlobalBarcodeInterceptor.VerifyBarcodeFormat(barcodeData))
        {
          // For example, "AE12345678901234" splits into an empty string and "12345678901234". A
          // failed match or any exception leaves an empty result, which the caller declines.
          string[] bcData = Regex.Split(barcodeData, AE);
          cardNo = bcData[1];
        }
      }
      catch (Exception) 
      {
      }
      return cardNo;
    }
  }
}

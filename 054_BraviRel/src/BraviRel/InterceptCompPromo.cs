using DaltaDex;
using System;
using System.Collections.Generic;

using AlohaFOHLib;
using TelteBex;

namespace BraviRel
{
  /// <summary>
  /// Lets the loyalty service approve or veto item discounts whose configuration asks for it.
  /// </summary>
  public class InterceptCompPromo : IInterceptCompPromo
  {
    private List<DiscountData> compList;
    private List<DiscountData> promoList;
    private GetCompSerialNumberValid compCallback;
    private ILogWriter IlogWriter;

    /// <summary>
    /// Initializes a new instance of the InterceptCompPromo class.
    /// </summary>
    ///
    public InterceptCompPromo(List<DiscountData> compData, List<DiscountData> promoData, ILogWriter debout, GetCompSerialNumberValid compCallback )
    {
      this.compList = compData;
      this.promoList = promoData;
      this.IlogWriter = debout;
      this.compCallback = compCallback;
    }

    /// <summary>
    /// Validates a discount through the loyalty service when its configuration asks for it.
    /// </summary>
    /// <param name="DiscountDatabaseId"></param>
    /// <returns>returns 1 by default, otherwise the result of the validation callback</returns>
    ///    
    public int InterceptDiscount(DISCOUNTTYPE typeOfDiscount, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int DiscountDatabaseId)
    {
      IlogWriter.WriteFunctionStart("IInterceptCompPromo.InterceptDiscount", typeOfDiscount, ManagerId, EmployeeId, QueueId, TableId, CheckId, DiscountDatabaseId);
      // Defaults to 1, so any discount not found in compList, or not marked for validation,
      // returns 1 without a callback.
      int ret = 1;

      try
      {

        if (typeOfDiscount == DISCOUNTTYPE.DISCOUNTTYPE_ITEM)
        {

          // Every matching entry is checked and the loop does not stop early. If several entries
          // match, the last validated one decides the result.
          foreach (DiscountData data in compList)
          {
            if (data.DiscountDBId == DiscountDatabaseId)
            {
              if (data.ValidateThroughEfrequency)
              {
                ret = compCallback(data);
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        IlogWriter.WriteException("InterceptDiscount", e);
        // A failure in the lookup or the callback returns 1 rather than the callback's result.
        ret = 1;
      }
      return IlogWriter.WriteFunctionReturning("IInterceptCompPromo.InterceptDiscount", ret);
    }
  }
}

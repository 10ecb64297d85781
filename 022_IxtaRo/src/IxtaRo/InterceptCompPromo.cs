using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using AtgConnect;
using AlohaFOHLib;
using TelteBex;


namespace IxtaRo
{

	// because we are checking to see if the comp ecert is valid, we need to intercept the comp
	public class InterceptCompPromo : IInterceptCompPromo
	{
		private IList<CompType> compList;
		private ILogWriter debout { get; set; }

		private GetCompSerialNumberValid compCallback;

		public InterceptCompPromo(IList<CompType> compData, IList<PromoType> promoData, ILogWriter debout, GetCompSerialNumberValid compCallback)
		{
			compList = compData;
			this.debout = debout;
			this.compCallback = compCallback;
		}

		public int InterceptDiscount(DISCOUNTTYPE typeOfDiscount, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int DiscountDatabaseId)
		{
			debout.WriteFunctionStart("InterceptDiscount", typeOfDiscount, ManagerId, EmployeeId, QueueId, TableId, CheckId, DiscountDatabaseId);
			// Result 1 is returned for any discount that is not checked here, and also after an
			// exception, so a failure never blocks the comp.
			int result = 1;
			try
			{
				// get this comp
				// determine if it should be validate in Efreq.
				// prompt for serial number.

				if (typeOfDiscount == DISCOUNTTYPE.COMP)
				{
					// The loop does not stop at a match, so if several comps share this id the
					// last match decides the result.
					foreach (CompType comp in this.compList)
					{
						// Only comps flagged for validation with a card prefix are checked; an
						// empty prefix skips the serial prompt.
						if (comp.Id == DiscountDatabaseId && comp.ValidateThroughEfrequency == true && !string.IsNullOrEmpty(comp.CardPrefix))
						{
							// validate the serial number.
							result = compCallback(comp);
						}
					}
				}
			}
			catch (Exception exc)
			{
				debout.WriteException("InterceptDiscount", exc, "InterceptDiscount");
				result = 1;
			}

			// The result is logged and returned in one call.
			return debout.WriteFunctionReturning("InterceptDiscount", result);
		}
	}
}

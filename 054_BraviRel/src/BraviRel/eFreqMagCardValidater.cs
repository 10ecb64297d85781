/*
 * Decides whether swiped magnetic-card data or scanned barcode data passes, returning 1 or 0. Both
 * intercept entry points pass their data to one private validator. The validator requires
 * non-empty data and, when check-open validation is turned on, also asks the front-of-house object
 * whether the terminal's current check is not closed.
 */
using TelteBex;
using RalreTia;
using System.Runtime.CompilerServices;

namespace BraviRel
{
	public class eFreqMagCardValidater : IMagCardHelper
	{
		/// <summary>
		/// Static, so each constructor call replaces the writer that every instance logs through.
		/// </summary>
		public static ILogWriter Logger = null;

		private AlohaFOHObject AlohaFohObject { get; set; }

		private int TermId { get; set; }

		private bool ValidateCheckOpen { get; set; }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public eFreqMagCardValidater(ILogWriter writer, AlohaFOHObject alohaFohObject, int termId, bool validateCheckOpen)
		{
			Logger = writer;
			Logger.Write(LogSeverityLevel.Debug, "BraviRel.eFreqMagCardValidater is created...");
			Logger.Write(LogSeverityLevel.Debug, "eFreqMagCardValidater: ValidateCheckOpen = {0}", validateCheckOpen);
			this.AlohaFohObject = alohaFohObject;
			this.TermId = termId;
			this.ValidateCheckOpen = validateCheckOpen;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int InterceptMagcard(string bstrAccountNumber, string bstrCustomerName, string bstrExpirationDate, string bstrTrack1Info, string bstrTrack2Info, string bstrTrack3Info, string bstrRawMagcardData)
		{
			return this.ValidateAccountNumber(bstrAccountNumber);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int InterceptBarcode(string bstrBarcodeData)
		{
			return this.ValidateAccountNumber(bstrBarcodeData);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int ValidateAccountNumber(string bstrInterceptData)
		{
			Logger.WriteFunctionStart("ValidateAccountNumber", bstrInterceptData);
			int result = 0;
			// With ValidateCheckOpen false, "123" gives 1 without asking about the check; null or
			// "" gives 0 in either mode.
			if (!string.IsNullOrEmpty(bstrInterceptData) && (!this.ValidateCheckOpen || this.IsCheckOpen()))
			{
				result = 1;
			}
			return Logger.WriteFunctionReturning("ValidateAccountNumber", result);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsCheckOpen()
		{
			// The check to test is the one the terminal's local state holds as current.
			int currentCheckIdFromLocalState = this.AlohaFohObject.GetCurrentCheckIdFromLocalState(this.TermId);
			return !this.AlohaFohObject.IsCheckClosed(this.TermId, currentCheckIdFromLocalState);
		}
	}
}

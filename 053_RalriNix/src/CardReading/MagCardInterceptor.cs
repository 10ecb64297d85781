/*
 * Decides whether a magnetic card swipe or a barcode is taken, returning 1 to take it and 0 to let
 * it pass. The decision rests on the static IsEnabled switch. On a swipe, the card number is read
 * from the track chosen in settings and is only logged in masked form.
 */
using TelteBex;
using RalreTia;
using AppLogging;

namespace CardReading
{
	internal class MagCardInterceptor : IMagCardHelper
	{
		private readonly AtgSettings settings;

		/// <summary>
		/// Static, so one switch covers every instance. It starts off, so both methods return 0
		/// until it is set.
		/// </summary>
		public static bool IsEnabled = false;

		public MagCardInterceptor(AtgSettings atgSettings)
		{
			this.settings = atgSettings;
		}

		public int InterceptMagcard(string field1, string field2, string field3, string field4, string field5, string field6, string trackData)
		{
			if (MagCardInterceptor.IsEnabled)
			{
				string cardNumberFromTrack = Utils.GetCardNumberFromTrack(trackData, this.GetTrackNumber());
				if (!string.IsNullOrEmpty(cardNumberFromTrack))
				{
					PosLogger.GetLogWriter().Write(LogSeverityLevel.Debug, "Received card swipe ->" + Utils.MaskCreditCardNumber(cardNumberFromTrack));
					PosLogger.GetLogWriter().Write(LogSeverityLevel.Debug, "InterceptMagcard returning 1");
					return 1;
				}
				// With IsEnabled on, a swipe is taken even when no card number could be read from
				// it.
				PosLogger.GetLogWriter().Write(LogSeverityLevel.Debug, "Received card swipe is empty.");
				PosLogger.GetLogWriter().Write(LogSeverityLevel.Debug, "InterceptMagcard returning 1 anyway.");
				return 1;
			}
			else
			{
				PosLogger.GetLogWriter().Write(LogSeverityLevel.Debug, "InterceptMagcard returning 0");
				return 0;
			}
		}

		public int InterceptBarcode(string barcode)
		{
			// Unlike a swipe, a null or empty barcode is not taken even when enabled.
			if (MagCardInterceptor.IsEnabled && !string.IsNullOrEmpty(barcode))
			{
				PosLogger.GetLogWriter().Write(LogSeverityLevel.Debug, "Received bar code ->" + Utils.MaskCreditCardNumber(barcode));
				PosLogger.GetLogWriter().Write(LogSeverityLevel.Debug, "InterceptBarcode returning 1");
				return 1;
			}
			PosLogger.GetLogWriter().Write(LogSeverityLevel.Debug, "InterceptBarcode returning 0");
			return 0;
		}

		private TrackNumber GetTrackNumber()
		{
			// A value of 2, or a missing key (default 2), picks track 2; any other value, such as
			// 1 or 3, picks track 1.
			if (this.settings.GetIntValue("AtgLoyalty.LoyaltyProviders.Dalrorex.Client.UsingTrackNumber", 2) != 2)
			{
				return TrackNumber.Track1;
			}
			return TrackNumber.Track2;
		}
	}
}

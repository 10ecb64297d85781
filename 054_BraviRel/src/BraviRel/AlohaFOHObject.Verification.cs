using System;
using System.Security;
using DaltaDex.eFreq.EnterpriseLoyalty;
using TelteBex;

namespace BraviRel
{
	/// <summary>The answers of LoyaltyVerificationResult.PointsFound that are not a verification: a card of unknown status still goes on the check.</summary>
	internal static class LoyaltyValidationResponse
	{
		public const bool UnknownCardStatus = true;
	}

	/// <summary>
	/// Verifies a loyalty card with the back-office Enterprise Loyalty service: a member report
	/// request returns the member report, any other request checks the card's series and range.
	/// </summary>
	public partial class AlohaFOHObject
	{
		public class LoyaltyVerificationData
		{
			public string LoyaltyCardTrackData { get; set; }
			public int TenderID { get; set; }
			public int ReferenceNumber { get; set; }
			public bool IsEmployee { get; set; }
			public bool IsManualCardEntry { get; set; }
			public bool IsLoyaltyMemberReport { get; set; }
			public bool IsLoyaltyCardVerification { get; set; }
		}

		public class LoyaltyVerificationResult
		{
			public bool VerificationAuthorized { get; set; }
			/// <summary>The member report, or a &lt;message&gt; telling why the card was refused.</summary>
			public string XMLData { get; set; }
			/// <summary>Whether the card goes on the check.</summary>
			public bool PointsFound { get; set; }
		}

		private RemoteInterfaces _verificationInterfaces;

		public LoyaltyVerificationResult VerifyLoyaltyCard(LoyaltyVerificationData data)
		{
			var result = new LoyaltyVerificationResult();
			string cardNumber = Utils.GetCardNumberFromTrack(data.LoyaltyCardTrackData);
			try
			{
				IEnterpriseLoyalty enterpriseLoyalty = (_verificationInterfaces ?? (_verificationInterfaces = new RemoteInterfaces(_deboutObject))).GetEnterpriseLoyalty();
				if (enterpriseLoyalty == null)
				{
					result.XMLData = ValidationMessage("The loyalty server is not available.");
				}
				else if (data.IsLoyaltyMemberReport)
				{
					result.XMLData = enterpriseLoyalty.ReportEFreqMember(cardNumber);
					result.VerificationAuthorized = !string.IsNullOrEmpty(result.XMLData);
				}
				else
				{
					result.VerificationAuthorized = enterpriseLoyalty.IsCardSeriesAndRangeValid(cardNumber);
					result.XMLData = result.VerificationAuthorized ? string.Empty : ValidationMessage("The card is not in a valid card series or range.");
				}
			}
			catch (Exception e)
			{
				_deboutObject.WriteException("VerifyLoyaltyCard", e);
				result.XMLData = ValidationMessage(e.Message);
			}
			result.PointsFound = result.VerificationAuthorized;
			return result;
		}

		/// <summary>The text of the &lt;message&gt; element; data without one is the message itself.</summary>
		public string GetLoyaltyValidationMessage(string xmlData)
		{
			if (string.IsNullOrEmpty(xmlData))
			{
				return string.Empty;
			}
			int start = xmlData.IndexOf("<message>", StringComparison.Ordinal);
			int end = xmlData.IndexOf("</message>", StringComparison.Ordinal);
			if (start < 0 || end < start)
			{
				return xmlData;
			}
			start += "<message>".Length;
			return System.Net.WebUtility.HtmlDecode(xmlData.Substring(start, end - start));
		}

		private static string ValidationMessage(string text)
		{
			return "<message>" + SecurityElement.Escape(text) + "</message>";
		}
	}
}

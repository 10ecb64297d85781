/*
 * Loyalty screen controller for printing a single member's report instead of assigning members.
 * Manual entry, a card swipe and a finished lookup all pass the card number to PrintReport and
 * then close the view. The report is fetched asynchronously and sent as XML to the Connect print
 * call. Timeouts and other failures are logged and reported with a masked card number.
 */
using System;
using System.Windows.Forms;
using TelteBex;

namespace DrariRio
{
  /// <summary>
  /// This controller looks up a member and prints the member report
  /// </summary>
  public class ReportsLoyaltyScreenController : LoyaltyScreenController
  {
    SybeDorConnectProvider AtgConnect { get; set; }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="logWriter"></param>
    /// <param name="presenter"></param>
    /// <param name="settings"></param>
    public ReportsLoyaltyScreenController(ILogWriter logWriter, Presenter presenter, Settings settings,SybeDorConnectProvider atgConnect):base(logWriter, presenter, settings)
    {
      // Restricts the flow to one identified member: multiple members, forgotten-card handling and
      // memberless assignment are switched off.
      AllowMultipleMembers = false;
      AllowForgottenCard = false;
      AllowMemberlessAssignment = false;
      Caption = Settings.TextReportCaption;
      MemberPromptText = Settings.TextReportPrompt;
      AtgConnect = atgConnect;
    }

    // Reports assign nothing; the approval texts are the single-member ones.
    protected override string MessageManagerRequiredCardSeries { get { return Settings.TextManagerApprovalIsRequiredForThisCard; } }
    protected override string MessageManagerRequiredMaxVisits { get { return Settings.TextMemberReachedMaxVisitThreashold; } }

    public override void OnManualEntry(string cardNumber)
    {
      PrintReport(cardNumber);
      // CloseView runs right after the asynchronous request starts, so the view closes before the
      // report comes back.
      CloseView();
    }
    public override void OnMagcardSwipe(string cardNumber, string trackData)
    {
      PrintReport(cardNumber);
      CloseView();
    }
    public override void UpdateConfiguration(AtgSetting storeSettings)
    {
      base.UpdateConfiguration(storeSettings);
      // Reapplies the report prompt after the base update, so the prompt follows the current
      // Settings.
      MemberPromptText = Settings.TextReportPrompt;
    }

    protected override void OnLookupFinished(SelectedMember member)
    {
      PrintReport(member.CardNumber);
      CloseView();
    }

    public void PrintReport(string cardNumber)
    {
      Loyalty.GetReportAsync(cardNumber, delegate(OperationResult<SybeDorEnterpriseLoyaltyClient.LoyaltyReport> result)
      {
        try
        {
          // Get the report object from the async task
          SybeDorEnterpriseLoyaltyClient.LoyaltyReport loyaltyReport = result.GetResult();

          // Write the report to the log
          LogWriter.WriteCustom("DebugEnterpriseLoyaltyUI", LogSeverityLevel.Debug, "Report:\n" + loyaltyReport.ReportText);
          // Print the report via Connect
          AtgConnect.PrintXML(loyaltyReport.ReportText);
        }
        catch (TimeoutException)
        {
          LogWriter.Write(LogSeverityLevel.Error, "GetReport timed out");
          // The card number is masked before it is formatted into the user message.
          Presenter.ShowMessage(String.Format(Settings.TextMemberReportTimedOut, CardMaskService.Mask(cardNumber)));
        }
        catch (Exception e)
        {
          LogWriter.WriteException("ShowReport", e);
          Presenter.ShowMessage(String.Format(Settings.TextMemberReportNotFound, CardMaskService.Mask(cardNumber)));
        }
      });
    }
  }
}

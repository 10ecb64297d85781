/*
 * Holds the plugin's configuration in two parts. The public constructor reads behaviour options
 * from one client section of the host settings, and InitializeLocalizableStrings fills every
 * user-facing text through the inherited Translate and Ignore helpers. Nothing in this class
 * assigns a text before that method runs, so callers must invoke it after construction or the text
 * properties stay null. Setters are protected, and the method is virtual, so derived classes can
 * replace values. The one exception is IsTableService, which anyone can set.
 */
using System;
using TelteBex;

namespace DrariRio
{
	/// <summary>
	/// Summary description for Settings.
	/// </summary>
    public class Settings : TranslatableSettings
    {
        /// <summary>
        /// False unless the client section turns it on. When it is on, the Multimember text
        /// variants with card and name placeholders apply instead of the single-card ones.
        /// </summary>
        public bool MultimemberEnabled { get; protected set; }

        public bool ForgottenCardEnabled { get; protected set; }

        public bool MemberlessAssignmentEnabled { get; protected set; }

        public bool AcceptLoyaltyCardsFromOrderScreen { get; protected set; }

        /// <summary>
        /// Defaults to an empty string rather than null when the key is absent, so callers can use
        /// it without a null check.
        /// </summary>
        public string MemberlessAssignmentPrefix { get; protected set; }

        public string ReturnToPreviousScreenButtonText { get; protected set; }

        /// <summary>
        /// Read from configuration with an empty default; nothing in this class uses it to choose
        /// translations.
        /// </summary>
        public string Language { get; protected set; }
        public string TextAssignMemberCaption { get; protected set; }
        public string TextAssignMemberPrompt { get; protected set; }
        public string TextReportCaption { get; protected set; }
        public string TextReportPrompt { get; protected set; }
        public string TextAssignMultipleMembersCaption { get; protected set; }
        public string TextAssignMultipleMembersPromptFirst { get; protected set; }
        public string TextAssignMultipleMembersPromptNext { get; protected set; }

        /// <summary>
	    /// You must select an item
	    /// </summary>
	    public string TextYouMustSelectAnItemError { get; protected set; }
        /// <summary>
        /// These messages are plain sentences. Their Multimember counterparts below are composite
        /// format strings that need arguments.
        /// </summary>
        public string TextManualCardEntryRequiresManagerApproval { get; protected set; }
        public string TextMemberLookupRequiresManagerApproval { get; protected set; }
        public string TextMemberReachedMaxVisitThreashold { get; protected set; }
        public string TextManagerApprovalIsRequiredForThisCard { get; protected set; }
        public string TextMemberReachedMaxVisitThreasholdMultimember { get; protected set; }
        public string TextManagerApprovalIsRequiredForThisCardMultimember { get; protected set; }
        public string TextNoMembersWereFound { get; protected set; }
        public string TextMultipleAssignmentsError { get; protected set; }
        public string TextMultipleAssignmentsErrorMultimember { get; protected set; }
        public string TextUnknownMemberName { get; protected set; }
        public string TextMemberReportNotFound { get; protected set; }
        public string TextMemberReportTimedOut { get; protected set; }

        /// <summary>
        /// TextZallenixConnectIsNotReadyYet
        /// </summary>
        public string TextZallenixConnectIsNotReadyYet { get; protected set; }

        /// <summary>
        /// TextLoyaltyIsNotInitializedYet
        /// </summary>
        public string TextLoyaltyIsNotInitializedYet { get; protected set; }

        public string TextLoyaltySettingsNotAvailable { get; protected set; }

        /// <summary>
        /// TextInvalidCardNumber
        /// </summary>
        public string TextInvalidCardNumber { get; protected set; }

        public string TextCouponInvalidCode { get; protected set; }
        public string TextCouponUnknown { get; protected set; }
        public string TextCouponDuplicate { get; protected set; }
        public string TextCouponUsed { get; protected set; }
        public string TextCouponNotYetActive { get; protected set; }
        public string TextCouponExpired { get; protected set; }
        public string TextCouponUsedTitle { get; protected set; }
        public string TextCouponNotYetActiveTitle { get; protected set; }
        public string TextCouponExpiredTitle { get; protected set; }
        public string TextCouponInvalidCodeTitle { get; protected set; }
        public string TextLabelValidationCode { get; protected set; }
        public string TextLabelEnterValidationCode { get; protected set; }


        /// <summary>
        /// Null until InitializeLocalizableStrings creates it; each call to that method replaces
        /// the instance.
        /// </summary>
        public DynamicCompTexts DynamicCompTexts { get; protected set; }
        public DialogTexts DialogTexts { get; protected set; }

        /// <summary>
        /// Read as an integer with default 0; its unit is not set here.
        /// </summary>
        public int ButtonEnableDelay { get; protected set; }

        /// <summary>
        /// The only boolean option that defaults to true when its key is absent.
        /// </summary>
        public bool UseWaitScreen { get; protected set; }

        /// <summary>
        /// Not read from configuration and publicly settable, so its value depends entirely on
        /// whoever assigns it after construction.
        /// </summary>
        public bool IsTableService { get; set; }

        /// <summary>
        /// Each dialog gets its own DialogSettings, both built from the same client section but
        /// under a different name.
        /// </summary>
        public DialogSettings MessageBoxSetting { get; protected set; }


        public DialogSettings LoyaltyScreenSetting { get; protected set; }


        /// <summary>
        /// Copied from the top-level settings object rather than the client section.
        /// </summary>
        public DateTime DOB { get; protected set; }

        /// <summary>
        /// Rebuilds every text from scratch. A second call discards any changes made to the
        /// previous DynamicCompTexts and DialogTexts objects and to the text properties.
        /// </summary>
        public virtual void InitializeLocalizableStrings()
        {
            // Created before the string assignments so that both objects exist whenever the texts
            // are in use.
            DynamicCompTexts = new DynamicCompTexts();
            DialogTexts = new DialogTexts();
         
            //common
            TextAssignMemberCaption = Translate("Assign Member");
            TextAssignMemberPrompt = Translate("Swipe Member's Card:");
            TextAssignMultipleMembersCaption = Translate("Assign Multiple Members");
            TextAssignMultipleMembersPromptFirst = Translate("Enter first member number:");
            TextAssignMultipleMembersPromptNext = Translate("Enter next member number or Continue:");
            TextReportCaption = Translate("Enter member number");
            // A single space is passed through Ignore instead of Translate, so this prompt is
            // never sent for translation.
            TextReportPrompt = Ignore(" ");
            TextYouMustSelectAnItemError = Translate("You must select an item");


            ReturnToPreviousScreenButtonText = Translate("Previous Screen");

            TextManualCardEntryRequiresManagerApproval = Translate("Manual entry of this card information requires manager approval.");
            TextMemberLookupRequiresManagerApproval = Translate("Member lookup requires manager approval.");
            // The embedded \n splits the message across lines when shown.
            TextMemberReachedMaxVisitThreashold = Translate("The member has reached the maximum visit per day limit.\nManager approval is required to proceed with this assignment.");
            TextManagerApprovalIsRequiredForThisCard = Translate("Manager approval is required for this card.");
            // Format with card first and name second, as in
            // string.Format(TextMemberReachedMaxVisitThreasholdMultimember, cardNumber,
            // memberName). Swapping the arguments puts the name after "Card:".
            TextMemberReachedMaxVisitThreasholdMultimember = Translate("Card: {0}, Name: {1}\nThe member has reached the maximum visit per day limit.\nManager approval is required to proceed with this assignment.");
            TextManagerApprovalIsRequiredForThisCardMultimember = Translate("Card {0}, Name: {1}\nManager approval is required for this card.");
            TextNoMembersWereFound = Translate("There are no members that match the information entered");
            TextMultipleAssignmentsError = Translate("This card is being used by another check,\nplease contact customer support to clear this to earn rewards on this card");
            // Needs three arguments in order: card, check, member name. Supplying only two makes
            // string.Format throw a FormatException because {2} has no value.
            TextMultipleAssignmentsErrorMultimember = Translate("Card {0} is already being used by check {1},\nplease contact customer support to clear this to earn rewards on this card.\nMember Name: {2}");
            TextUnknownMemberName = Translate("Unknown member");

            // Both report messages expect the card number as the sole {0} argument.
            TextMemberReportNotFound = Translate("Member info not found for the card {0}, unable to print member report.");
            TextMemberReportTimedOut = Translate("Unable to print member report for card {0}. Operation timed out.");
            TextZallenixConnectIsNotReadyYet = Translate("ZallenixConnect is not ready yet.");
            TextLoyaltyIsNotInitializedYet = Translate("Loyalty module has not been initialized yet.");
            TextLoyaltySettingsNotAvailable = Translate("The loyalty settings from the host service have not been loaded on this terminal yet.  There may be a connection problem.");
            TextInvalidCardNumber = Translate("The card number is invalid.");

            // Coupon detail messages pair with the title strings below. For example,
            // TextCouponExpired goes with TextCouponExpiredTitle.
            TextCouponExpired = Translate("The offer has expired and can no longer be applied.");
            TextCouponNotYetActive = Translate("The offer is not yet valid and cannot be applied until its start date.");
            TextCouponUsed = Translate("The code entered has been previously used.");
            // This message has no matching title property, unlike the used, expired,
            // not-yet-active and invalid-code cases.
            TextCouponDuplicate = Translate("There is already a comp on this check");
            TextCouponUnknown = Translate("Unknown error with single use code.");
            TextCouponInvalidCode = Translate("The code entered is not valid for this comp.");

            // Titles are kept separate from the detail texts so a dialog can show them as caption
            // and body.
            TextCouponInvalidCodeTitle = Translate("Invalid Code");
            TextCouponExpiredTitle = Translate("Card/Coupon Has Expired");
            TextCouponNotYetActiveTitle = Translate("Card/Coupon Cannot Be Used");
            TextCouponUsedTitle = Translate("Code Already Used");
            TextLabelValidationCode = Translate("Validation Code:");
            TextLabelEnterValidationCode = Translate("Enter Validation Code");
        }

        /// <summary>
        /// Leaves every option at its type default (false, null, 0, default DateTime). Derived
        /// classes using it must supply their own values.
        /// </summary>
        protected Settings()
        {
        }

        /// <summary>
        /// Reads the plugin's options from the Client section of its loyalty provider ("IxtaRo");
        /// an absent key keeps the default given here. The texts still need
        /// InitializeLocalizableStrings.
        /// </summary>
        public Settings(AtgSettings settings)
        {
            // Fetched once and shared by all the reads below, so every option comes from the same
            // section.
            AtgSetting client = settings.GetClientServiceProviderSetting("IxtaRo");
            // Each bool read passes false as the fallback, so these features are off unless
            // explicitly enabled.
            MultimemberEnabled = client.GetBoolValue("MultimemberEnabled", false);
            ForgottenCardEnabled = client.GetBoolValue("ForgottenCardEnabled", false);
            MemberlessAssignmentEnabled = client.GetBoolValue("MemberlessAssignmentEnabled", false);
            AcceptLoyaltyCardsFromOrderScreen = client.GetBoolValue("AcceptLoyaltyCardsFromOrderScreen", false);
            MemberlessAssignmentPrefix = client.GetStringValue("MemberlessAssignmentPrefix", string.Empty);
            Language = client.GetStringValue("Language", string.Empty);
            ButtonEnableDelay = client.GetIntValue("ButtonEnableDelay", 0);
            // The fallback of true means the wait screen is shown even when the key is missing.
            UseWaitScreen = client.GetBoolValue("UseWaitScreen", true);
            MessageBoxSetting = new DialogSettings(client, "MessageBox");
            LoyaltyScreenSetting = new DialogSettings(client, "LoyaltyScreen");
            // Taken from the outer settings object, not from the client section used above.
            DOB = settings.DOB;
        }
    }
}

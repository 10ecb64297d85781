/*
 * Holds the loyalty prompts, input headers and status messages shown at the point of sale. Each
 * text is read once in the constructor through ReadSettingOrDefault, under a key spelled like its
 * member, with a built-in English default when the setting is null or the value is empty. All
 * setters are private and only the constructor calls them, so every text is fixed for the life of
 * the object. Most texts are properties, while the default and error texts go through Get methods.
 * The member summary is a constant string that never comes from the setting.
 */
using System.Runtime.CompilerServices;
using CheckoutMessages;
using App.Texts;

namespace LoyaltyMessages
{
	internal class PosLoyaltyMessages : MessageTextBase, ITextResources
	{
		/// <summary>
		/// One backing field per text; each is null only until the constructor runs, because
		/// ReadSettingOrDefault falls back to a non-null literal default whenever no value is
		/// found.
		/// </summary>
		private string replaceShortCodeByText;
		private string atgIsNotReady;
		private string enterPhoneNumberText;
		private string enterShortCode;
		private string enterLoyaltyCardNumber;
		private string enterCouponCodeText;
		private string enterPhoneNumberTextHeader;
		private string enterShortCodeHeader;
		private string enterLoyaltyCardNumberHeader;
		private string enterCouponCodeTextHeader;
		private string wouldYouLikeToRegisterLoyaltyCardQuestion;
		/// <summary>
		/// Backs GetDefaultText; it has no property and is written only through SetDefaultText.
		/// </summary>
		private string defaultText;
		private string continueToPayment;
		private string cardIsNotRegisteredToLoyalty;
		private string noOrderModeHasBeenApplied;
		private string couldNotApplyOrderMode;
		private string refundModeIsNotSupported;
		private string mobilePaymentAlreadyAppliedToCheck;
		private string mobilePaymentCheckIsAlreadyTendered;
		/// <summary>
		/// Backs GetErrorText and is written only through SetErrorText; its default carries a {0}
		/// format item.
		/// </summary>
		private string errorText;

		/// <summary>
		/// Each text is read from the setting of its own name, with a default when it is missing.
		/// </summary>
		public PosLoyaltyMessages(TelteBex.AtgSetting setting)
		{
			// Unlike the other texts, this default is empty, so with no setting value the property
			// holds an empty string rather than a built-in message.
			ReplaceShortCodeByText = ReadSettingOrDefault(setting, "ReplaceShortCodeByText", "");
			// Configured values may use the two-character \n for line breaks; defaults are kept as
			// written, because ReadSettingOrDefault applies that replacement only to values read
			// from the setting.
			AtgIsNotReady = ReadSettingOrDefault(setting, "AtgIsNotReady", "AtgConnect is not ready.");
			EnterPhoneNumberText = ReadSettingOrDefault(setting, "EnterPhoneNumberText", "Enter the member's phone number.");
			EnterShortCode = ReadSettingOrDefault(setting, "EnterShortCode", "Enter the short code shown in the mobile app.");
			EnterLoyaltyCardNumber = ReadSettingOrDefault(setting, "EnterLoyaltyCardNumber", "Swipe or enter the loyalty card number.");
			EnterCouponCodeText = ReadSettingOrDefault(setting, "EnterCouponCodeText", "Enter the coupon code.");
			EnterPhoneNumberTextHeader = ReadSettingOrDefault(setting, "EnterPhoneNumberTextHeader", "Phone Number");
			EnterShortCodeHeader = ReadSettingOrDefault(setting, "EnterShortCodeHeader", "Short Code");
			EnterLoyaltyCardNumberHeader = ReadSettingOrDefault(setting, "EnterLoyaltyCardNumberHeader", "Loyalty Card");
			EnterCouponCodeTextHeader = ReadSettingOrDefault(setting, "EnterCouponCodeTextHeader", "Coupon");
			WouldYouLikeToRegisterLoyaltyCardQuestion = ReadSettingOrDefault(setting, "WouldYouLikeToRegisterLoyaltyCardQuestion", "Would you like to register this loyalty card?");
			ContinueToPayment = ReadSettingOrDefault(setting, "ContinueToPayment", "Continue to payment?");
			CardIsNotRegisteredToLoyalty = ReadSettingOrDefault(setting, "CardIsNotRegisteredToLoyalty", "This card is not registered to loyalty.");
			NoOrderModeHasBeenApplied = ReadSettingOrDefault(setting, "NoOrderModeHasBeenApplied", "No order mode has been applied to the check.");
			CouldNotApplyOrderMode = ReadSettingOrDefault(setting, "CouldNotApplyOrderMode", "The order mode could not be applied.");
			RefundModeIsNotSupported = ReadSettingOrDefault(setting, "RefundModeIsNotSupported", "Refund mode is not supported.");
			MobilePaymentAlreadyAppliedToCheck = ReadSettingOrDefault(setting, "MobilePaymentAlreadyAppliedToCheck", "A mobile payment is already applied to this check.");
			MobilePaymentCheckIsAlreadyTendered = ReadSettingOrDefault(setting, "MobilePaymentCheckIsAlreadyTendered", "The check is already tendered.");
			// The default and error texts go through private setter methods instead of properties,
			// but they use the same lookup and fallback as the lines above.
			SetDefaultText(ReadSettingOrDefault(setting, "DefaultText", "Loyalty"));
			// The default keeps a {0} composite-format item, which is stored unformatted; this
			// class never fills it in.
			SetErrorText(ReadSettingOrDefault(setting, "ErrorText", "The accrual limit of {0} has been reached."));
		}

		public string ReplaceShortCodeByText
		{
			// NoInlining, here and on every accessor and method below, keeps the JIT from inlining
			// the call, so each read stays a real method call.
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.replaceShortCodeByText;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				// Called only from the constructor, once per instance.
				this.replaceShortCodeByText = value;
			}
		}

		public string AtgIsNotReady
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.atgIsNotReady;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.atgIsNotReady = value;
			}
		}

		public string EnterPhoneNumberText
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.enterPhoneNumberText;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.enterPhoneNumberText = value;
			}
		}

		public string EnterShortCode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.enterShortCode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.enterShortCode = value;
			}
		}

		public string EnterLoyaltyCardNumber
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.enterLoyaltyCardNumber;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.enterLoyaltyCardNumber = value;
			}
		}

		public string EnterCouponCodeText
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.enterCouponCodeText;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.enterCouponCodeText = value;
			}
		}

		public string EnterPhoneNumberTextHeader
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.enterPhoneNumberTextHeader;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.enterPhoneNumberTextHeader = value;
			}
		}

		public string EnterShortCodeHeader
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.enterShortCodeHeader;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.enterShortCodeHeader = value;
			}
		}

		public string EnterLoyaltyCardNumberHeader
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.enterLoyaltyCardNumberHeader;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.enterLoyaltyCardNumberHeader = value;
			}
		}

		public string EnterCouponCodeTextHeader
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.enterCouponCodeTextHeader;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.enterCouponCodeTextHeader = value;
			}
		}

		public string WouldYouLikeToRegisterLoyaltyCardQuestion
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.wouldYouLikeToRegisterLoyaltyCardQuestion;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.wouldYouLikeToRegisterLoyaltyCardQuestion = value;
			}
		}

		public string ContinueToPayment
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.continueToPayment;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.continueToPayment = value;
			}
		}

		public string CardIsNotRegisteredToLoyalty
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.cardIsNotRegisteredToLoyalty;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.cardIsNotRegisteredToLoyalty = value;
			}
		}

		public string NoOrderModeHasBeenApplied
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.noOrderModeHasBeenApplied;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.noOrderModeHasBeenApplied = value;
			}
		}

		public string CouldNotApplyOrderMode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.couldNotApplyOrderMode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.couldNotApplyOrderMode = value;
			}
		}

		public string RefundModeIsNotSupported
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.refundModeIsNotSupported;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.refundModeIsNotSupported = value;
			}
		}

		public string MobilePaymentAlreadyAppliedToCheck
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.mobilePaymentAlreadyAppliedToCheck;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.mobilePaymentAlreadyAppliedToCheck = value;
			}
		}

		public string MobilePaymentCheckIsAlreadyTendered
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.mobilePaymentCheckIsAlreadyTendered;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set
			{
				this.mobilePaymentCheckIsAlreadyTendered = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetDefaultText()
		{
			// Returns "Loyalty" unless the DefaultText setting has a non-empty value.
			return this.defaultText;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetDefaultText(string value)
		{
			// Called once, from the constructor; nothing outside the class can change the default
			// text.
			this.defaultText = value;
		}

		/// <summary>
		/// Not backed by a field or a setting, so configuration cannot change it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetMemberSummaryText()
		{
			// Returned as is: the %c, %b and %d markers are not substituted here. Its line breaks
			// are single line-feed characters rather than Environment.NewLine, unlike texts read
			// from the setting, and the two trailing breaks end it with a blank line.
			return "Customer: %c\nPoint Balance: %b\nRedemption Option: %d\n\n";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetErrorText()
		{
			// Returns the configured ErrorText, or the accrual-limit default with its {0} still in
			// place.
			return this.errorText;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SetErrorText(string value)
		{
			this.errorText = value;
		}
	}
}

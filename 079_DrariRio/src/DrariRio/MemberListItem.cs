/*
 * Holds two types used by the loyalty screens. DialogSettings turns a tree of AtgSetting entries
 * into a font and four colors once, in its constructors, and converts them into RalreTia dialog
 * options. MemberListItem keeps one card entry with its assignment state and derives its Status
 * and display text from its public fields. A lock shared by WhenFinishedAction and the Processing
 * setter lets a callback registered during processing run when processing ends.
 */
namespace DrariRio
{
    using TelteBex;
    using TelteBex.Config.Loyalty;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Threading;

    public class DialogSettings
    {
        private Font font;
        private Color backColor;
        private Color textColor;
        private Color gradientStart;
        private Color gradientEnd;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DialogSettings(AtgSetting fontSetting, AtgSetting colorSetting)
        {
            this.Font = CreateFont(fontSetting);
            this.ApplyColors(colorSetting);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DialogSettings(AtgSetting setting, string fontSettingKey)
        {
            // Looks up the font under this setting's UserInterfaceFonts child; a missing key at
            // either level yields null, which leaves Font null while the colors still come from
            // setting.
            AtgSetting fontsSetting = GetChildSetting(setting, "UserInterfaceFonts");
            AtgSetting fontSetting = GetChildSetting(fontsSetting, fontSettingKey);
            this.Font = CreateFont(fontSetting);
            this.ApplyColors(setting);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DialogSettings(AtgSettings settings, string settingName, string fontSettingKey)
        {
            // If settingName is missing, setting is null, so Font ends up null and ApplyColors
            // works from an empty setting.
            AtgSetting setting = GetSetting(settings, settingName);
            AtgSetting fontsSetting = GetChildSetting(setting, "UserInterfaceFonts");
            AtgSetting fontSetting = GetChildSetting(fontsSetting, fontSettingKey);
            this.Font = CreateFont(fontSetting);
            this.ApplyColors(setting);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyColors(AtgSetting setting)
        {
            // A null setting is replaced by one built on an empty dictionary, so the four lookups
            // below still run and can fall back to the defaults given to them.
            setting = setting ?? new AtgSetting(new Dictionary<string, string>());
            this.BackColor = setting.GetColorValue("BackgroundColor", Color.RoyalBlue);
            this.TextColor = setting.GetColorValue("TextColor", Color.White);
            // Must come after the BackColor assignment, because both gradient defaults read
            // this.BackColor; with no gradient keys, both ends match the background.
            this.GradientStart = setting.GetColorValue("GradientStart", this.BackColor);
            this.GradientEnd = setting.GetColorValue("GradientEnd", this.BackColor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Font CreateFont(AtgSetting setting)
        {
            // A null setting or a null font item gives a null Font rather than an exception.
            FontItem item = (setting != null) ? setting.GetFontItem() : null;
            if (item != null)
            {
                string fontName = item.FontName ?? "";
                float fontSize = 14.25f;
                FontStyle style = FontStyle.Regular;
                // The size is read with the invariant culture, so "14.25" is 14.25 points on every
                // machine; an unparsable size falls back to 14.25 points, for example "abc" gives 14.25.
                if (!float.TryParse(item.FontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize))
                {
                    fontSize = 14.25f;
                }
                // Enum.Parse accepts names such as "Bold" or "Bold, Italic" as well as numeric
                // text; a null or unknown value throws, and the empty catch keeps Regular.
                try
                {
                    style = (FontStyle)Enum.Parse(typeof(FontStyle), item.FontStyle);
                }
                catch
                {
                }
                // A null or empty font name means no font is built, even when the size and style
                // parsed.
                if (!string.IsNullOrEmpty(fontName))
                {
                    return new Font(fontName, fontSize, style);
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static AtgSetting GetSetting(AtgSettings settings, string key)
        {
            return ((settings != null) && settings.ContainsSettingKey(key)) ? settings.GetSettingByKey(key) : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static AtgSetting GetChildSetting(AtgSetting setting, string key)
        {
            return ((setting != null) && setting.ContainsSettingKey(key)) ? setting.GetSettingByKey(key) : null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RalreTia.AtgDialogOptions ToZallenixDialogOptions()
        {
            // LogoFile is always empty and the button style is always the shared default; Font may
            // be null when no font setting was found.
            return new RalreTia.AtgDialogOptions(this.BackColor, this.TextColor, this.LogoFile) { GradientEnd = this.GradientEnd, GradientStart = this.GradientStart, LabelFont = this.Font, ButtonStyle = ButtonStyleDefaults.ButtonStyleHolder.DefaultButtonStyle };
        }

        public Font Font
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.font;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.font = value;
            }
        }

        public Color BackColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.backColor;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.backColor = value;
            }
        }

        public Color TextColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.textColor;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.textColor = value;
            }
        }

        public Color GradientStart
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.gradientStart;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.gradientStart = value;
            }
        }

        public Color GradientEnd
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.gradientEnd;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.gradientEnd = value;
            }
        }

        public string LogoFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return string.Empty;
            }
        }
    }
}

namespace DrariRio
{
    using RalreTia;
    using SybeDorEnterpriseLoyaltyClient;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Threading;

    public class MemberListItem
    {
        public string CardNumber;
        public string CardName;
        public LoyaltyAccessLevels ManagerRequired;
        public string AssignmentError;
        public bool IsOnCheck;
        public bool IsAssignedToLoyalty;
        public bool IsForgottenCard;
        public bool AddedManually;
        public SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo AssignmentInfo;
        public SybeDorEnterpriseLoyaltyClient.LoyaltyManagerApproval ManagerApprovals;
        public int AssignmentId;
        /// <summary>
        /// IsOnline and Redeem start true and StorageIndex starts at -1; nothing in this class
        /// changes them afterwards.
        /// </summary>
        public bool IsOnline = true;
        public bool Redeem = true;
        public int StorageIndex = -1;
        public bool WaitForProcessingResult;
        /// <summary>
        /// Callback stored by WhenFinishedAction while Processing is true. It is never cleared, so
        /// every later change of Processing from true to false calls it again.
        /// </summary>
        private Action<MemberListItem> finishedAction;
        /// <summary>
        /// Guards finishedAction and the true-to-false change of processing together.
        /// </summary>
        private readonly object syncRoot = new object();
        private bool processing;
        private ICardMask cardMask;

        /// <summary>
        /// Runs action at once on the calling thread if the item is not processing; otherwise it
        /// stores the action, replacing any earlier one. Both paths hold syncRoot, so a concurrent
        /// end of processing cannot fall between the check and the store and lose the callback.
        /// Because the action runs while the lock is held, an action that waits for another thread
        /// to set Processing would block that thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WhenFinishedAction(Action<MemberListItem> action)
        {
            object lockedRoot;
            Monitor.Enter(lockedRoot = this.syncRoot);
            try
            {
                if (this.Processing)
                {
                    this.finishedAction = action;
                }
                else
                {
                    action(this);
                }
            }
            finally
            {
                Monitor.Exit(lockedRoot);
            }
        }

        public bool Processing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.processing;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Only the change from true to false takes the lock, since only that change must
                // run the stored callback. The field is cleared first, so the callback already
                // sees a non-processing Status. Setting true, or setting false when already false,
                // just writes the field.
                if (!value && this.processing)
                {
                    object lockedRoot;
                    Monitor.Enter(lockedRoot = this.syncRoot);
                    try
                    {
                        this.processing = value;
                        if (this.finishedAction != null)
                        {
                            this.finishedAction(this);
                        }
                    }
                    finally
                    {
                        Monitor.Exit(lockedRoot);
                    }
                }
                else
                {
                    this.processing = value;
                }
            }
        }

        public string PrintableCardNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Relies on the constructor having stored a non-null cardMask; CardNumber is
                // passed to Mask unchanged, even when null.
                return this.cardMask.Mask(this.CardNumber);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MemberListItem(ICardMask cardMask)
        {
            if (cardMask == null)
            {
                throw new ArgumentNullException("cardMask");
            }
            this.cardMask = cardMask;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Example: an item waiting on a manager shows the masked number followed by "*".
            return (this.PrintableCardNumber + this.GetStatusSuffix());
        }

        public bool IsOk
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (this.Status == MemberStatus.OK);
            }
        }

        /// <summary>
        /// Conditions are checked in priority order: Processing beats ManagerRequired, which beats
        /// a non-empty AssignmentError. An item that is processing and also has an error therefore
        /// reports Processing, and IsOk is true only when none of the three apply.
        /// </summary>
        public MemberStatus Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.Processing)
                {
                    return MemberStatus.Processing;
                }
                if (this.ManagerRequired != LoyaltyAccessLevels.None)
                {
                    return MemberStatus.ManagerRequired;
                }
                if (!string.IsNullOrEmpty(this.AssignmentError))
                {
                    return MemberStatus.Error;
                }
                return MemberStatus.OK;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetStatusSuffix()
        {
            switch (this.Status)
            {
                case MemberStatus.Processing:
                    return "...";

                case MemberStatus.ManagerRequired:
                    return "*";

                case MemberStatus.Error:
                    return "!";
            }
            // OK gets no suffix, so ToString shows the bare masked number.
            return string.Empty;
        }
    }
}

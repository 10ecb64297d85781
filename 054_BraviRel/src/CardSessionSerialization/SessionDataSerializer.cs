/*
 * Converts a member's card entry to and from the text stored in a check's session slots: display
 * text, mode number and category number, joined by semicolons. The session store writes Serialize
 * output into each card slot and reads it back through Deserialize. It uses IsSameCard to match
 * stored slot text against a card.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EFreqMemberInformation;

namespace CardSessionSerialization
{
    internal static class SessionDataSerializer
    {
        public static string Serialize(MemberInformation memberInformation_)
        {
            if (memberInformation_ == null)
            {
                return string.Empty;
            }
            // For display text "1234", mode 1 and category 2, the result is "1234;1;2". Both enums
            // are written as their integer values.
            System.Text.StringBuilder sessionCardData = new System.Text.StringBuilder();
            sessionCardData.Append(memberInformation_.GetDisplayText());
            sessionCardData.Append(';');
            sessionCardData.Append((int)memberInformation_.mode);
            sessionCardData.Append(';');
            sessionCardData.Append((int)memberInformation_.category);
            return sessionCardData.ToString();
        }

        public static void Deserialize(MemberInformation memberInformation_, string cardData_)
        {
            if (FeatureFlags.FeatureFlags.IsEnabled(528))
            {
                return;
            }

            if (memberInformation_ == null || string.IsNullOrEmpty(cardData_))
            {
                return;
            }

            string[] split = cardData_.Split(';');
            // Text with fewer than three fields, such as a bare "1234", is taken whole as the
            // display text, and mode and category are left unchanged.
            if (split.Length < 3)
            {
                // This is the "old" data which only contained the card number.
                memberInformation_.SetDisplayText(cardData_);
                return;
            }

            memberInformation_.SetDisplayText(split[0]);

            int source = 0;
            int.TryParse(split[1], out source);
            memberInformation_.mode = (MemberInformation.CardMode)source;
            // Mode value 1 also copies the display text into the description. A field that fails
            // to parse leaves 0 and becomes enum value 0.
            if (source == 1)
            {
                memberInformation_.SetDescription(memberInformation_.GetDisplayText());
            }
            int status = 0;
            int.TryParse(split[2], out status);
            memberInformation_.category = (MemberInformation.CardStatus)status;
        }

        public static bool IsSameCard(MemberInformation memberInformation_, string cardNumber_)
        {
            if (memberInformation_ == null)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(cardNumber_))
            {
                // Strip out any status info here.
                int statusOffset = cardNumber_.IndexOf(';');
                if (statusOffset >= 0)
                {
                    cardNumber_ = cardNumber_.Remove(statusOffset);
                }
            }
            // The comparison ignores case, so "ab12" matches stored "AB12;0;0" once its suffix is
            // cut off.
            return string.Compare(memberInformation_.GetDisplayText(), cardNumber_, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
        }
    }
}

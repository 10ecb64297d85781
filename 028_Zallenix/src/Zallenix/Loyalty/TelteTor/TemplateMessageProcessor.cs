/*
 * Fills placeholder tags in a message template with values from a web service response, the
 * current check and the ini settings. With no response the template comes back unchanged.
 * Otherwise each tag is replaced by plain string replacement in a builder, so any tag not listed
 * here stays in the text as written.
 */
using System;
using System.Globalization;
using System.Text;
using TelteBex;
using AtgConnect;
using AlroLix;
using DrasaRix;

namespace Zallenix.Loyalty.TelteTor
{
    public class TemplateMessageProcessor
    {
        public static string GenerateTargetMessage(string messageTemplate, WebServiceResponse response, ICheckOps checkOps)
        {
            if (response == null)
            {
                return messageTemplate;
            }

            var messageBuilder = new StringBuilder(messageTemplate);

            var refs = response.Refs;
            // Refs are numbered from one: refs[0] fills <Ref1> and refs[1] fills <Ref2>, and a
            // null entry becomes an empty string.
            for (var i = 0; i < refs.Length; ++i)
            {
                var _ref = string.Format("<Ref{0}>", i + 1);
                messageBuilder.Replace(_ref, refs[i] ?? string.Empty);
            }

            messageBuilder.Replace("<ResDt>", DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture));
            messageBuilder.Replace("<ResCd>", response.ResponseCode);
            messageBuilder.Replace("<ResMsg>", response.ResponseMessage);
            messageBuilder.Replace("<ApvlCd>", response.ApprovalCode);
            messageBuilder.Replace("<ErrCd>", response.ErrorCode);
            messageBuilder.Replace("<ErrMsgEng>", response.ErrorMessageEng);
            messageBuilder.Replace("<ErrMsgThai>", response.ErrorMessageThai);
            // Turns the two-character text backslash-r written in a template into a real carriage
            // return.
            messageBuilder.Replace(@"\r", "\r");

            if (checkOps != null)
            {
                double balance = 0;
                checkOps.GetCheckBalance(out balance);
                messageBuilder.Replace("<TtlAmt>", balance.ToString(CultureInfo.InvariantCulture));

                // Balance in hundredths: 12.34 becomes 1234, since Convert.ToInt32 rounds rather
                // than truncates.
                var balanceInHundredths = Convert.ToInt32(100.0 * balance);
                messageBuilder.Replace("<Amount00>", balanceInHundredths.ToString(CultureInfo.InvariantCulture));
                messageBuilder.Replace("<CheckNo>", Utils.GetHumanReadableId(checkOps.Id).ToString());
                messageBuilder.Replace("<TableNo>", checkOps.TableDefId.ToString());
            }

            var setting = AtgSettings.Instance.AlohaIniSettings;
            messageBuilder.Replace("<TxID>", setting.GetStringValue(MELLALINConstants.TaxId));
            return messageBuilder.ToString();
        }

        public static string EscapeNewLineCharacters(string input)
        {
            // Encodes line feed and carriage return as the XML numeric character references &#10;
            // and &#13;.
            var xmlData = input.Replace("\n", "&#10;").Replace("\r", "&#13;");
            return xmlData;
        }
    }
}

/*
 * Builds claim codes for checks sent to the Efreq loyalty provider from the store id, the check
 * number and the transaction date. Each number is shifted left by the low two bits of the check
 * number and written in base 24 or base 32, depending on an ini setting. Characters are then
 * substituted and dashes inserted. Settings come from AtgSettings in the constructor, and both
 * setting lookups fall back to a default if they throw. GetClaimId returns the built code, or an
 * empty string on failure.
 */
using System;
using System.Linq;
using System.Text;
using TelteBex ;
using BraviRel;

namespace ClaimCodes
{
    internal class ClaimCodeBuilder
    {
        /// <summary>
        /// Static, so each new instance replaces the writer used by all instances.
        /// </summary>
        public static TelteBex.ILogWriter LogWriter = null;
        private AtgSetting mEfreqIniSettings;
        private TelteBex.Config.Loyalty.LoyaltyProviderItem mEfreqSettings;

        /// <summary>
        /// A null logger is replaced by a writer from DeboutWriter.
        /// </summary>
        public ClaimCodeBuilder(ILogWriter logger)
        {
            mEfreqIniSettings = AtgSettings.Instance.EfreqIniSettings;
            mEfreqSettings = AtgSettings.Instance.GetLoyaltyServiceProvider("Efreq");

            if (null == logger)
            {
                logger = DeboutWriter.ProvideLogWriter("BraviRel", "DEBOUT.BraviRel");
            }
            LogWriter = logger;
        }

        /// <summary>
        /// Calculates the claim ID for the loyalty check that is about
        /// to be sent to the Efrequency loyalty middleware.
        /// </summary>
        /// <param name="_CheckNumber"></param>
        /// <param name="TransactionDate"></param>
        /// <returns></returns>
        public string GetClaimId(int _CheckNumber, DateTime TransactionDate)
        {
            try
            {
                // The built code is passed through WriteFunctionReturning and its result is
                // returned; any exception gives an empty string.
                return LogWriter.WriteFunctionReturning("GetClaimId", BuildClaimCode(_CheckNumber, TransactionDate));
            }
            catch (Exception er)
            {
                LogWriter.WriteException("GetClaimID", er);
            }
            return string.Empty;
        }

        /// <summary>
        /// True is passed as the setting's default and is also used when reading it throws, which
        /// selects the base 24 format.
        /// </summary>
        private bool GetExcludeAdditionalClaimCodeChar()
        {
            bool exclude;
            try
            {
                exclude = LogWriter.WriteFunctionReturning("GetExcludeAdditionalClaimCodeChar", mEfreqIniSettings.GetBoolValue("excludeAdditionalClaimCodeChar", true));
            }
            catch (Exception)
            {
                exclude = LogWriter.WriteFunctionReturning("GetExcludeAdditionalClaimCodeChar", true);
            }

            return exclude;
        }

        /// <summary>
        /// Falls back to 0 if the store id cannot be read.
        /// </summary>
        private int GetStoreId()
        {
            int storeid;
            try
            {
                storeid = LogWriter.WriteFunctionReturning<int>("GetStoreId", mEfreqSettings.StoreId);
            }
            catch (Exception)
            {
                storeid = LogWriter.WriteFunctionReturning<int>("GetStoreId", 0);
            }
            return storeid;
        }

        #region calculate claim id functions
        public string BuildClaimCode(int _CheckNumber, DateTime TransactionDate)
        {
            string claimId = string.Empty;

            int aeid = GetStoreId();
            // Packs the date into one number. For example, 2015-03-20 gives 5*1000 + 3*31 + 20 =
            // 5113. Month*31 plus day stays below 1000, so it never overlaps the year part.
            int _Date = ((TransactionDate.Year - 2010) * 1000) + (TransactionDate.Month * 31) + TransactionDate.Day;

            string aeidString = string.Empty;
            string checkNumberString = string.Empty;
            string dateString = string.Empty;
            // The low two bits of the check number (0 to 3) multiply every part by 1, 2, 4 or 8.
            int shiftCount = _CheckNumber & 0x03;

            // Example: store id 12, check 6 and the date above give a shift of 2, so the values
            // are 48, 24 and 20452. In base 24 these read "20", "10" and "1bc4", so the raw code
            // is "*20101bc4".
            if (GetExcludeAdditionalClaimCodeChar())
            {
                aeidString = ConvertFromBase10((aeid << shiftCount), 24);
                checkNumberString = ConvertFromBase10((_CheckNumber << shiftCount), 24);
                dateString = ConvertFromBase10((_Date << shiftCount), 24);

                claimId =string.Format("*{0}{1}{2}", aeidString, checkNumberString, dateString);

                int length = claimId.Length;
                char[] tmp = new char[length];
                char[] claimIdWithPadding = new char[length + 2];
                int index;
                for (index = 0; index < length; index++)
                {
                    tmp[index] = claimId[index];
                }
                // special handling for character substitution
                for (uint i = 0; i < length; i++)
                {     
                    // Swaps characters one by one; the example becomes "*2pqpqxc4".
                    switch (tmp[i])
                    {
                        case 'O': tmp[i] = 'c';	break;
                        case '0': tmp[i] = 'p';	break;
                        case 'L': tmp[i] = 'd';	break;
                        case 'l': tmp[i] = 'r';	break;
                        case '1': tmp[i] = 'q';	break;
                        case 'S': tmp[i] = 'f';	break;
                        case '5': tmp[i] = 'u';	break;
                        case 'b': tmp[i] = 'x';	break;
                        case 's': tmp[i] = 'e';	break;
                        case 'G': tmp[i] = 'h';	break;
                        case '7': tmp[i] = 't';	break;
                        case 'g': tmp[i] = 'v';	break;
                        case '6': tmp[i] = 'w';	break;
                        case 'B': tmp[i] = 'j';	break;
                        case '9': tmp[i] = 'z';	break;
                        case '8': tmp[i] = 'y';	break;
                        case 'o': tmp[i] = 'a';	break;
                        default: break;
                    }
                }
                index = 0;
                // The output is two characters longer, with dashes at positions 4 and 8 and the
                // other characters copied in order, so the example ends as "*2pq-pqx-c4".
                for (int i = 0; i < (length + 2); i++)
                {
                    if ((i == 4) || (i == 8))
                    {
                        claimIdWithPadding[i] = '-';
                    }
                    else
                    {
                        claimIdWithPadding[i] = tmp[index];
                        index++;
                    }
                }
                claimId = new string(claimIdWithPadding);
                claimId = claimId.Trim();
            }
            else
            {
                // Base 32 digits are 0-9 and a-v, so the replacements w, x, y and z below never
                // clash with a digit. The same numbers give "*1g-o-jv4", which the replacements
                // turn into "*yg-x-jv4".
                aeidString = ConvertFromBase10((aeid << shiftCount), 32);
                checkNumberString = ConvertFromBase10((_CheckNumber << shiftCount), 32);
                dateString = ConvertFromBase10((_Date << shiftCount), 32);

                claimId = string.Format("*{0}-{1}-{2}", aeidString, checkNumberString, dateString);

                claimId = claimId.Replace('0','w');
                claimId = claimId.Replace('o','x');
                claimId = claimId.Replace('1','y');
                claimId = claimId.Replace('l','z');
            }

            return claimId;
        }

        /// <summary>
        /// Emits the least significant digit first and reverses the result at the end. The do-while
        /// makes 0 produce "0". baseValue indexes a 62-character alphabet.
        /// </summary>
        private static string ConvertFromBase10(int value, int baseValue)
        {
            StringBuilder sb = new StringBuilder();
            do
            {
                int val = value % baseValue;
                sb = sb.Append("0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ"[val]);
                value = value / baseValue;
            }
            while (value != 0);

            return StringReverse(sb.ToString());
        }

        /// <summary>
        /// The inverse of ConvertFromBase10: each character's index in the same alphabet is one
        /// digit, most significant first, so "1bc4" in base 24 gives 20452.
        /// </summary>
        private static uint ConvertToBase10(string operand, uint baseValue)
        {
            uint ret = 0;
            for (int loop = 0; loop < operand.Length; loop++)
            {
                ret *= baseValue;
                ret += (uint)"0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(operand[loop]);
            }
            return ret;
        }

        /// <summary>
        /// Reverses the builder in place by swapping characters from both ends toward the middle,
        /// and returns the same instance.
        /// </summary>
        private static StringBuilder ReverseImpl(StringBuilder sb)
        {
            int start = 0;
            int end = sb.Length - 1;
            while (start <= end)
            {
                char ch = sb[start];
                sb[start] = sb[end];
                sb[end] = ch;
                start++;
                end--;
            }

            return sb;
        }

        /// <summary>
        /// A null input is returned as null.
        /// </summary>
        private static string StringReverse(string text)
        {
            if( text == null)
                return null;
            char[] array = text.ToCharArray();
            System.Array.Reverse ( array);
            return new string(array );
        }
        #endregion
    }
}

/*
 * Encrypts and decrypts strings with a fixed key and IV, using the platform's default symmetric
 * algorithm and Base64 text for ciphertext. EncryptSensitiveData first replaces card numbers found
 * by regex, and magnetic-track strings found by scanning, with the playable forms that MagcardData
 * produces, then encrypts the whole string. The card regex and the track scan are public static
 * helpers that can also be called on their own. DecryptString is the inverse of EncryptString
 * only, not of the masking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Aloha.Automation.Integration.Com;

namespace Aloha.Automation.Integration.Encryption
{
    public class EncryptionService : IEncryptionService
    {
        // Must be 16 bytes
        readonly byte[] m_RgbIv = ASCIIEncoding.ASCII.GetBytes("REPLACE_WITH_IV!");

        // Must be 32 bytes
        readonly byte[] m_Key = ASCIIEncoding.ASCII.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");
        
		/// <summary>
		/// Matches whole-word digit runs by card prefix and length, for example 4 followed by 12 or
		/// 15 digits, 5 then 1 to 5 followed by 14 digits, or 34 and 37 followed by 13 digits.
		/// </summary>
		static readonly Regex CreditCardRegex = new Regex(
													@"\b(?:4[0-9]{12}(?:[0-9]{3})?|5[12345][0-9]{14}" +
													@"|3[47][0-9]{13}|3(?:0[012345]|[68][0-9])[0-9]{11}" +
													@"|6(?:011|5[0-9]{2})[0-9]{12}|(?:2131|1800|35[0-9]{3})[0-9]{11})\b");

        public string EncryptString(string text)
        {
            var inputByteArray = Encoding.UTF8.GetBytes(text);

            SymmetricAlgorithm tdes = SymmetricAlgorithm.Create();
            
            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cs = new CryptoStream(ms, tdes.CreateEncryptor(m_Key, m_RgbIv),
                                                      CryptoStreamMode.Write))
            {
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // Closing the crypto stream writes the final padded block, and reading the memory
                // stream before this would lose it. ToArray still works after the memory stream is
                // closed.
                cs.Close();

                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public string DecryptString(string encryptedText)
        {
            // Null or empty input is returned unchanged. Any other text must be valid Base64, or
            // Convert.FromBase64String throws FormatException.
            if (String.IsNullOrEmpty(encryptedText)) { return encryptedText; }
            
            byte[] inputByteArray = Convert.FromBase64String(encryptedText);
            SymmetricAlgorithm tdes = SymmetricAlgorithm.Create();
            
            using (MemoryStream ms = new MemoryStream())
            using (CryptoStream cs = new CryptoStream(ms, tdes.CreateDecryptor(m_Key, m_RgbIv),
                                                      CryptoStreamMode.Write))
            {
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.Close();

                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static string EncryptSensitiveData(string suspectString)
        {
            if (String.IsNullOrEmpty(suspectString))
            {
                return suspectString;
            }

            MatchCollection ccns = ExtractCreditCardNumberFromString(suspectString);
            if (ccns != null)
            {
                foreach (var ccn in ccns)
                {
                    MagcardData magData = MagcardData.ParseFromCardNumber(ccn.ToString());
                    string playableCardNumber = magData.PlayableCardNumber();
                    // Replace swaps every occurrence of the matched number, so repeats of the same
                    // number are handled on the first pass.
                    suspectString = suspectString.Replace(ccn.ToString(), playableCardNumber);
                }
            }

            List<string> tracks = ExtractTrackInfoFromStringStartingAtIndex(suspectString);
            if (tracks != null)
            {
                foreach (var track in tracks)
                {
                    string error;
                    MagcardData magDataObj = MagcardData.Parse(track, out error);
                    string playableTrack = magDataObj.PlayableTrack();
                    suspectString = suspectString.Replace(track.ToString(), playableTrack);
                }
            }
            // Encryption runs even when nothing was masked, so the result is always Base64
            // ciphertext for non-empty input.
            EncryptionService encrypter = new EncryptionService();
            return encrypter.EncryptString(suspectString);
        }

        public static MatchCollection ExtractCreditCardNumberFromString(string suspectString)
        {
            if (CreditCardRegex.IsMatch(suspectString))
            {
                MatchCollection matches = CreditCardRegex.Matches(suspectString);
                return matches;
            }

            return null;
        }

        public static List<string> ExtractTrackInfoFromStringStartingAtIndex(string suspectString)
        {
            MagcardData result = null;
            int startIndex = 0;
			List<string> results=new List<string>();
            do
            {
                // Each pass looks for a '%' start, two '^' separators, then two '?' marks, and
                // takes the span from '%' through the second '?'. In "x%B1^N^2?;3?y" that is index
                // 1 to 11, length 11, giving "%B1^N^2?;3?".
                int startTrackIndex = suspectString.IndexOf('%', startIndex);
                if (startTrackIndex == -1) { break; }
                int startSentinelEndIndex = suspectString.IndexOf('^', startTrackIndex+1);
                if (startSentinelEndIndex == -1) { break; }
                int endSentinelStartIndex = suspectString.IndexOf('^', startSentinelEndIndex+1);
                if (endSentinelStartIndex == -1) { break; }
                int endTrackIndex = suspectString.IndexOf('?', endSentinelStartIndex);
                if (endTrackIndex == -1) { break; }
                int nextEnd = suspectString.IndexOf('?', endTrackIndex+1);
                if (nextEnd == -1) { break; }
                int trackLength = nextEnd - startTrackIndex + 1;
                string trackString = suspectString.Substring(startTrackIndex, trackLength);
                string error;
				result = MagcardData.Parse(trackString, out error);
				if (result != null)
				{
					results.Add(trackString);
				}
				startIndex = nextEnd + 1;
            } while (result != null);
            return results;
        }
    }
}

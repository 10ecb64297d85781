/*
 * Reads the check number out of a receipt's XML print stream and saves that stream to a file named
 * after a transaction id. Neither helper throws: a missing or unparsable check id yields 0, and
 * write errors are only logged.
 */
namespace TelvaFen
{
    using TelteBex;
    using VelroTec;
	using System;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.IO;

	class XmlUtils
	{	
		private static readonly String CheckIdXmlPattern = "<CHECKID>([0-9]+)</CHECKID>";

		public static Int32 RetrieveCheckIdFromReceipt(String xmlIn)
		{
			var checkId = 0;

			// Matching ignores case and accepts only digits, so a blank, negative or
			// Int32-overflowing id leaves checkId at 0.
			var m = Regex.Match(xmlIn, CheckIdXmlPattern, RegexOptions.IgnoreCase);
			if (m.Success)
			{
				Int32.TryParse(m.Groups[1].Value, out checkId);
			}
			return checkId;
		}

        public static void PersistReceipt(String xmlIn, String smartFuelTxnId, String destinationDir)
        {
            try
            {
                String fileName = String.Format("{0}.{1}", smartFuelTxnId, SmartFuelConstants.ReceiptFileSuffix);
                Directory.CreateDirectory(destinationDir);

                string pathToXmlReceipt = Path.Combine(destinationDir, fileName);

                // FileMode.Create overwrites an earlier receipt with the same transaction id, so
                // the latest stream wins.
                using (Stream fs = File.Open(pathToXmlReceipt, FileMode.Create))
                {
                    UTF8Encoding utf  = new UTF8Encoding();
                    Byte[] xml = utf.GetBytes(xmlIn);

                    fs.Write(xml, 0, xml.Length);
                    fs.Close();
                }                
            }
            catch (Exception e)
            {
                Debout.Log.WriteException("PersistReceipt", e);
            }
        }
	}
}

/*
 * Builds the form-encoded body for a SmartFuel accumulation request and turns the service's XML
 * reply into a response whose ReceiptMessage is receipt markup. ParseSmartFuelWSResponse hands off
 * to the success parser as soon as it meets an accumulationresult element. Otherwise it gathers
 * errorCode and errorMessage and builds a declined receipt. Both result paths set Checksum to the
 * MD5 hash of the finished ReceiptMessage, so the message must not change after that. Every member
 * is static and the private constructor stops instantiation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using TelteBex;
using VelroTec;

namespace ObdaTra
{
    internal class SmartFuelWebServiceHelper
    {
        /// <summary>
        /// Separator used by BreakMessageToLines to split an error message into words.
        /// </summary>
        private static readonly char[] SPACE = { ' ' };

        private SmartFuelWebServiceHelper()
        {
        }

        /// <summary>
        /// Fields are appended in a fixed order, each followed by '&amp;', so the result always
        /// ends with '&amp;'.
        /// </summary>
        public static string ToWebRequestString(SmartFuelAccumulationRequest request)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("partner=").Append(request.PartnerId).Append("&");
            sb.Append("terminalId=").Append(request.SfTerminalId).Append("&");
            sb.Append("sfTransactionId=").Append(request.SfTransactionId).Append("&");
            sb.Append("siteDate=").Append(request.SiteDate).Append("&");
            sb.Append("siteTime=").Append(request.SiteTime).Append("&");
            sb.Append("cardNumber=").Append(request.CardNumber).Append("&");
            sb.Append("saleAmount=").Append(request.SaleAmount).Append("&");


            // Only the first MaxDiscountItemCount items are sent, and any further items are
            // dropped.
            int count = Math.Min(request.ItemInfos.Length, SmartFuelConstants.MaxDiscountItemCount);
            for(int i=0; i<count; i++)
            {
                SFItemInfo item = request.ItemInfos[i];
                // Item keys are numbered from 1 and padded to two digits, so the first item gives
                // itemCode01=, itemAmount01= and so on, and the unit code is always EA.
                int fuelNumber = i + 1;
                sb.Append("itemCode").Append(string.Format("{0:00}=", fuelNumber)).Append(item.CatalogId).Append("&");
                sb.Append("itemAmount").Append(string.Format("{0:00}=", fuelNumber)).Append(item.TotalPriceCents).Append("&");
                sb.Append("itemQuantity").Append(string.Format("{0:00}=", fuelNumber)).Append(item.ItemCount).Append("&");
                sb.Append("itemUnitCode").Append(string.Format("{0:00}=", fuelNumber)).Append("EA").Append("&");
            }

            return sb.ToString();
        }

        public static SmartFuelAccumulationResponse ParseSmartFuelWSResponse(string response)
        {
            int errorCode = 0;
            string errorMessage = string.Empty;
            // The first accumulationresult element returns at once, even if errorCode or
            // errorMessage were read before it.
            using(XmlReader reader = XmlReader.Create(new StringReader(response)))
            {
                while(reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if ("accumulationresult".Equals(reader.Name))
                        {
                            return ParseSmartFuelWsSuccessResponse(reader);
                        }
                    
                        else if ("errorCode".Equals(reader.Name))
                        {
                            // Steps onto the element's text node to read its value, and int.Parse
                            // throws if that text is not an integer.
                            reader.Read();
                            errorCode = int.Parse(reader.Value);
                        }
                        else if("errorMessage".Equals(reader.Name))
                        {
                            reader.Read();
                            errorMessage = reader.Value;
                        }
                    }
                }
            }

            // No accumulationresult element was found, so the reply counts as declined, with code
            // 0 and empty text if those elements were absent.
            SmartFuelAccumulationResponse result = new SmartFuelAccumulationResponse();
            result.ReceiptMessage = BuildErrorMessage(errorCode, errorMessage);
            result.Result = SmartFuelTxnResult.Declined;
            result.Checksum = MD5ChecksumUtils.ComputeMd5Hash(result.ReceiptMessage);
            return result;
        }

        private static SmartFuelAccumulationResponse ParseSmartFuelWsSuccessResponse(XmlReader reader)
        {
            SmartFuelAccumulationResponse result = new SmartFuelAccumulationResponse();

            int discount = 0;
            int balance = 0;
            long cardNumber = 0;
            // Reads on to the end of the whole document, so a field that never appears stays 0 and
            // a repeated one keeps its last value.
            while(reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch(reader.Name)
                    {
                        case "discount":
                            reader.Read();
                            discount = int.Parse(reader.Value);
                            break;
                        case "balance":
                            reader.Read();
                            balance = int.Parse(reader.Value);
                            break;
                        case "cardNumber":
                            reader.Read();
                            cardNumber=long.Parse(reader.Value);
                            break;
                    }
                }
            }

            result.ReceiptMessage = BuildSuccessMessage(discount, balance, cardNumber);
            result.Result = SmartFuelTxnResult.Success;
            result.Checksum = MD5ChecksumUtils.ComputeMd5Hash(result.ReceiptMessage);
            return result;
        }

        private static string BuildSuccessMessage(int discount, int balance, long cardNumber)
        {
            // Amounts arrive in hundredths and are shown with two decimals, so discount 250
            // becomes 2.50 and balance 5 becomes 0.05.
            string discountString = string.Format("{0:0.00}", new decimal(discount)/ new decimal(100));
            string balanceString = string.Format("{0:0.00}", new decimal(balance)/ new decimal(100));
            // Groups the digits in fours, so 1234567890123456 prints as 1234 5678 9012 3456.
            string cardNumberString = string.Format("{0:#### #### #### ####}", cardNumber);

            StringBuilder sb = new StringBuilder();
            sb.Append("<PRINTCENTERED>Smart Fuel Discount: ").Append(discountString).Append("c/L</PRINTCENTERED>");
            sb.Append("<PRINTCENTERED>Accumulated Balance: ").Append(balanceString).Append("c/L</PRINTCENTERED>");
            sb.Append("<PRINTCENTERED>Card No.: ").Append(cardNumberString).Append(".</PRINTCENTERED>");
            return sb.ToString();
        }

        /// <summary>
        /// Three fixed header lines, then the wrapped error text one centred line per chunk, then
        /// the numeric code.
        /// </summary>
        private static string BuildErrorMessage(int errorCode, string errorMessage)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<PRINTCENTERED>Smart Fuel: Your discount was </PRINTCENTERED>");
            sb.Append("<PRINTCENTERED>not able to be processed.</PRINTCENTERED>");
            sb.Append("<PRINTCENTERED>Error:</PRINTCENTERED>");

            string[] messages = BreakMessageToLines(errorMessage);
            foreach (string line in messages)
            {
                sb.Append("<PRINTCENTERED>");
                sb.Append(line);
                sb.Append("</PRINTCENTERED>");
            }

            sb.Append("<PRINTCENTERED>(error code ").Append(errorCode).Append(").</PRINTCENTERED>");
            return sb.ToString();
        }

        private static string[] BreakMessageToLines(string message)
        {
            // Text under 38 characters comes back unsplit as a single line, and anything longer is
            // wrapped by words.
            if (message.Length < 38)
            {
                return new string[]{message};
            }

            List<string> lines = new List<string>();
            StringBuilder line = new StringBuilder();
            // Greedy wrap: a word joins the current line only if line, space and word fit in 38
            // characters, and a single longer word still gets its own line. Consecutive spaces
            // yield empty words that add extra spaces.
            foreach (string word in message.Split(SPACE))
            {
                if (line.Length == 0)
                {
                    line.Append(word);
                }
                else if (line.Length + 1 + word.Length <= 38)
                {
                    line.Append(' ').Append(word);
                }
                else
                {
                    lines.Add(line.ToString());
                    line.Length = 0;
                    line.Append(word);
                }
            }

            // Adds the last partly filled line, which the loop never flushes.
            if (line.Length > 0)
            {
                lines.Add(line.ToString());
            }
            return lines.ToArray();
        }
    }
}

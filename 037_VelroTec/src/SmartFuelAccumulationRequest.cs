/*
 * Holds one fuel-loyalty accumulation request as a set of string fields plus a capped array of
 * item records. The request can be reduced to an MD5 checksum, and it can be read from or written
 * to an XML file. SetItemInfos bounds the item array. ComputeChecksum hashes the fields in a fixed
 * order. Serialize and Deserialize pass SFItemInfo as an extra known type, so the item array
 * survives a round trip through XmlPersist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TelteBex;

namespace VelroTec
{
    /// <summary>
    /// One discounted item line: a catalog id, a count and a total price in cents.
    /// </summary>
    [Serializable]
    public class SFItemInfo : MarshalByRefObject
    {
        public SFItemInfo(int catalogId, int itemCount, int totalPriceCents) {
            CatalogId = catalogId;
            ItemCount = itemCount;
            TotalPriceCents = totalPriceCents;
        }

        public SFItemInfo() {
            CatalogId = -1;
            ItemCount = 0;
            TotalPriceCents = 0;
        }

        public int CatalogId { get; set; }

        public int ItemCount { get; set; }

        /// <summary>
        /// Prefix always reads empty and ignores writes, yet it still takes a slot in the checksum
        /// text. Catalog id 12, count 2 and price 350 therefore contribute "12;;2;350".
        /// </summary>
        public string Prefix { get { return string.Empty; } set { } }

        public int TotalPriceCents { get; set; }
    }


    [Serializable]
    public class SmartFuelAccumulationRequest : MarshalByRefObject
    {
        /// <summary>
        /// Every string starts empty and the item array starts with no entries, so a fresh request
        /// hashes without nulls. Checksum alone is left null.
        /// </summary>
        public SmartFuelAccumulationRequest() {
            PartnerId = string.Empty;
            SfTerminalId = string.Empty;
            TerminalId = string.Empty;
            SfTransactionId = string.Empty;
            SiteDate = string.Empty;
            SiteTime = string.Empty;
            CardNumber = string.Empty;
            SaleAmount = string.Empty;
            ItemInfos = new SFItemInfo[0];
        }

        public string PartnerId { get; set; }

        public string SfTerminalId { get; set; }
        
        public string TerminalId { get; set; }

        public string SfTransactionId { get; set; }

        public string SiteDate { get; set; }

        public string SiteTime { get; set; }

        public string CardNumber { get; set; }

        public string SaleAmount { get; set; }

        /// <summary>
        /// Checksum is not part of ComputeChecksum's input, so storing a computed value here leaves
        /// the hash unchanged.
        /// </summary>
        public string Checksum { get; set; }

        public SFItemInfo[] ItemInfos { get; set; }

        /// <summary>
        /// Copies at most MaxDiscountItemCount (99) items, in the collection's enumeration order. A
        /// collection of 120 yields an array of 99 and the last 21 are dropped. An empty collection
        /// yields an empty array.
        /// </summary>
        public void SetItemInfos(ICollection<SFItemInfo> itemInfos)
        {
            int newSize = Math.Min(itemInfos.Count, SmartFuelConstants.MaxDiscountItemCount);
            ItemInfos = new SFItemInfo[newSize];
            int i = 0;
            foreach (SFItemInfo itemInfo in itemInfos)
            {
                ItemInfos[i++] = itemInfo;
                // Stops once the array is full, so a 100th element never indexes past the end.
                if (i >= ItemInfos.Length)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Concatenates the fields with no separators and passes the text to MD5ChecksumUtils,
        /// which returns 32 lowercase hex characters. Because there are no separators, moving a
        /// character from one field into the next gives the same hash.
        /// </summary>
        public string ComputeChecksum()
        {
            StringBuilder chsumBuffer = new StringBuilder();
            chsumBuffer.Append(PartnerId);
            chsumBuffer.Append(SfTerminalId);
            chsumBuffer.Append(TerminalId);
            chsumBuffer.Append(SfTransactionId);
            chsumBuffer.Append(SiteDate);
            chsumBuffer.Append(SiteTime);
            chsumBuffer.Append(CardNumber);
            chsumBuffer.Append(SaleAmount);
            // Null entries add nothing, so an array containing nulls hashes the same as one
            // without them.
            foreach (SFItemInfo itemInfo in ItemInfos)
            {
                if (itemInfo != null)
                {
                    chsumBuffer.Append(itemInfo.CatalogId).Append(";")
                        .Append(itemInfo.Prefix).Append(";")
                        .Append(itemInfo.ItemCount).Append(";")
                        .Append(itemInfo.TotalPriceCents);
                }
            }

            return MD5ChecksumUtils.ComputeMd5Hash(chsumBuffer.ToString());
        }

        /// <summary>
        /// Reads the whole file as text and hands it to XmlPersist, with debout passed along for
        /// its logging. File errors from StreamReader propagate to the caller.
        /// </summary>
        public static SmartFuelAccumulationRequest Deserialize(string pathToFile, ILogWriter debout)
        {
            SmartFuelAccumulationRequest result = null;
            using (StreamReader sr = new StreamReader(pathToFile))
            {
                string xml = sr.ReadToEnd();
                result = XmlPersist.XmlDeserialize<SmartFuelAccumulationRequest>(xml, debout, new Type[] { typeof(SFItemInfo) });
            }
            return result;
        }

        /// <summary>
        /// XML is produced before the file is opened, so a serialization failure leaves any
        /// existing file untouched. A successful write overwrites the file rather than appending.
        /// </summary>
        public static void Serialize(string pathToFile, SmartFuelAccumulationRequest request)
        {
            string serialized = XmlPersist.Serialize(request, false, new Type[] { typeof(SFItemInfo) });
            using (StreamWriter writer = new StreamWriter(pathToFile, false))
            {
                writer.Write(serialized);
                writer.Close();
            }
        }
    }
}

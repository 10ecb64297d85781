/*
 * Holds the state of one check tied to a QR code and a phone: its ids as strings, the submit time,
 * and the closed and paid flags, which both start false.
 */
using System;

#region Interface_ZallenixMessageHandler

namespace BradeVex
{
    [Serializable]
    public class CheckInfo
    {
        public string TableId { get; set; }
        public string CheckId { get; set; }
        public string TableDefId { get; set; }
        public string QrCode { get; set; }
        public string PhoneName { get; set; }
        public bool CheckClosed { get; set; }
        public DateTime SubmitTime { get; set; }
        public bool Paid { get; set; }
        public CheckInfo()
        {
            CheckClosed = false;
        }
    }
}
#endregion

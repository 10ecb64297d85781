/*
 * Carries the server's outcome for one request: result code, receipt text and checksum.
 */
using System;

namespace VelroTec
{
    [Serializable]
    public class SmartFuelAccumulationResponse
    {
        public SmartFuelAccumulationResponse() {}

        public SmartFuelTxnResult Result { get; set; }

        public string ReceiptMessage { get; set; }

        public string Checksum { get; set; }
    }
}

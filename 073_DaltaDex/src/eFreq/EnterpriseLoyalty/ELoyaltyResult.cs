/*
 * Serializable pair of an error code and a failure reason text.
 */
using System;

namespace DaltaDex.eFreq.EnterpriseLoyalty
{
    [Serializable]
    public class ELoyaltyResult
    {
        public string failureReason;
        public int errorCode;
    }
}

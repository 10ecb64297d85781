/*
 * Serializable pair of an activation ID and its reason text.
 */
using System;

namespace DaltaDex
{
    [Serializable]
    public class CompReason
    {
        public int ActivationId;
        public string ActivationReason;
    }
}

/*
 * Serializable record of one other-wage entry; Hours is a DateTime, not a number.
 */
using System;

namespace SybeDorBohFunctions
{
    [Serializable]
    public class OtherWageInfo
    {
        public int OtherWageId;
        public int WageTypeId;
        public DateTime Hours;
        public double Amount;
    }
}

/*
 * Defines a serializable discount kind enum and a delegate mapping CompType data to an int.
 */
using System;

namespace IxtaRo
{
    [Serializable]
    public enum DiscountType
    {
        NONE,
        COMP,
        PROMO,
    }

    public delegate int GetCompSerialNumberValid(AtgConnect.CompType data);
}

/*
 * Carries an order mode's settings as a serializable record of independent auto-properties: header
 * and trailer text, routing and tax ids, charge options and print flags. It has no methods, so any
 * consistency between related values, such as Charge and AddedCharge, is left to the code that
 * fills and reads it.
 */
using System;

namespace AtgConnect
{
    /// <summary>
    /// A serializable order mode; ids, routing and charge fields are stored as given with no range
    /// checks.
    /// </summary>
    [Serializable]
    public class OrderMode
    {
        public int Id { get; set;  }
        public long Ownerid { get; set;  }
        public long Usernumber { get; set;  }
        /// <summary>
        /// Name, Indicator, Header and Trailer are null until assigned, as is Chrglntxt, so calling
        /// a member such as Length on an unset one throws.
        /// </summary>
        public string Name { get; set;  }
        public string Indicator { get; set;  }
        public string Header { get; set;  }
        public string Trailer { get; set;  }
        public int Routing { get; set;  }
        /// <summary>
        /// TaxOverrideId, TaxId2, TaxCategory and Chargtaxid are separate ints; nothing here
        /// relates one to another, and an unset one holds zero.
        /// </summary>
        public int TaxOverrideId { get; set;  }
        public int TaxId2 { get; set;  }
        public bool Active { get; set;  }
        public bool AllItems { get; set;  }
        public bool PromoTaxOverride { get; set;  }
        public bool CompTaxOverride { get; set;  }
        public bool Include { get; set;  }
        public int Items { get; set;  }
        public bool Tippable { get; set;  }
        /// <summary>
        /// Charge is a double, so sums of charges can carry binary rounding error.
        /// </summary>
        public double Charge { get; set;  }
        public bool AddedCharge { get; set;  }
        public bool Delivery { get; set;  }
        public int VideoRouting { get; set;  }
        public bool IsNontaxable { get; set;  }
        public int TaxCategory { get; set;  }
        public bool Round5 { get; set;  }
        public bool Incintot { get; set;  }
        public bool PrintName { get; set;  }
        /// <summary>
        /// The print flags from here through Printuser2 are independent bools that all start false.
        /// </summary>
        public bool PrintPhoneNum { get; set;  }
        public bool PrintShortAddress { get; set;  }
        public bool PrintLongAddress { get; set;  }
        public bool PrintDirection { get; set;  }
        public bool Printuser1 { get; set;  }
        public bool Printuser2 { get; set;  }
        public int Infolocat { get; set;  }
        public int Vouchprtid { get; set;  }
        public int Ovexpprtid { get; set;  }
        public int RevenueCenterId { get; set;  }
        public int Chargtaxid { get; set;  }
        public string Chrglntxt { get; set;  }
        public bool EnableServiceCharge { get; set;  }
        public bool ExcludeAdditionalCharge { get; set;  }
        public bool Xpobarcode { get; set;  }
        public bool Orderedtms { get; set;  }
        public bool Exrmenucat { get; set;  }
    }
}

/*
 * Stores one promotion's configuration as a serializable record: general and tax settings, flags
 * for combining with other promos and comps, parameter groups marked by prefixes such as Bogo,
 * Combo, Cp, Np and Rx, and a run of unprefixed fields near the end. Two setter methods map a
 * one-based slot number onto the numbered Combo and Np properties with a switch, since the slots
 * are separate properties rather than arrays; ToString gives a one-line summary. Everything else
 * is read and written directly, with no validation and no link between fields.
 */
using System;

namespace AtgConnect
{
    /// <summary>
    /// A serializable promotion; the numbered Combo and Np fields form fixed ten-slot tables filled
    /// through SetComboData and SetNewPriceData.
    /// </summary>
    [Serializable]
    public class PromoType
    {
        /// <summary>
        /// Id is an int, while Ownerid and Usernumber are longs; only Id appears in ToString.
        /// </summary>
        public int Id { get; set; }
        public long Ownerid { get; set; }
        public long Usernumber { get; set; }
        /// <summary>
        /// Storeacc and Parentacc are ints here, whereas ModifierGroup declares properties of the
        /// same names as long, so copying values across needs an explicit narrowing cast.
        /// </summary>
        public int Storeacc { get; set; }
        public int Parentacc { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// Start and end dates are kept as strings, so their format is up to the producer and
        /// consumer.
        /// </summary>
        public string Startdate { get; set; }
        /// <summary>
        /// Nothing here checks that Enddate comes after Startdate, or that either is set; both are
        /// null on a new instance.
        /// </summary>
        public string Enddate { get; set; }
        public string Name { get; set; }
        public int Kind { get; set; }
        public bool Mgrneeded { get; set; }
        public bool Printcheck { get; set; }
        public int ButtonPosition { get; set; }
        public int ReportAsCompId { get; set; }
        public bool TaxCompAmount { get; set; }
        public int TaxOverrideId { get; set; }
        public bool Gstpaystax { get; set; }
        public bool Gstnpyincl { get; set; }
        public bool TaxFoodCostOnly { get; set; }
        /// <summary>
        /// TaxFoodPercent and TaxFoodVendorPercent are plain doubles with no bounds check, so any
        /// value, negative included, is stored.
        /// </summary>
        public double TaxFoodPercent { get; set; }
        public bool TaxCompAmountVendor { get; set; }
        public bool TaxFoodCostOnlyVendor { get; set; }
        public double TaxFoodVendorPercent { get; set; }
        public bool Promoitems { get; set; }
        public bool Compitems { get; set; }
        public int Percheck { get; set; }
        public int Pertable { get; set; }
        /// <summary>
        /// The eight Allow flags below are independent bools that start false; setting the check
        /// variant of one leaves its table variant unchanged.
        /// </summary>
        public bool AllowPriorPromoOnCheck { get; set; }
        public bool AllowPriorPromoOnTable { get; set; }
        public bool AllowSubsequentPromoOnCheck { get; set; }
        public bool AllowSubsequentPromoOnTable { get; set; }
        public bool AllowPriorCompOnCheck { get; set; }
        public bool AllowPriorCompOnTable { get; set; }
        public bool AllowSubsequentCompOnCheck { get; set; }
        public bool AllowSubsequentCompOnTable { get; set; }
        public bool Surcharge { get; set; }
        public bool FirstAvailablePosition { get; set; }
        public bool Noshowlist { get; set; }
        public bool ApplyAutoGratuity { get; set; }
        /// <summary>
        /// Bogoitms, Bogomods, Bogonumitm and the other Bogo ints are stored as given; Bogofixpri
        /// and Bogopercnt are separate doubles, so nothing here stops both from being set at once.
        /// </summary>
        public int Bogoitms { get; set; }
        public int Bogomods { get; set; }
        public bool Bogoaa { get; set; }
        public bool Bogoqaa { get; set; }
        public int Bogonumitm { get; set; }
        public int Bogodiscat { get; set; }
        public double Bogofixpri { get; set; }
        public double Bogopercnt { get; set; }
        public int Bogomethod { get; set; }
        public bool Bogoaaotim { get; set; }
        public int Bogodisrst { get; set; }
        public string Comboname { get; set; }
        /// <summary>
        /// Comboprice is a double, so sums built from it can carry binary rounding error, e.g. 0.1
        /// + 0.2 gives 0.30000000000000004.
        /// </summary>
        public double Comboprice { get; set; }
        public int Combotaxid { get; set; }
        public int Combotax2 { get; set; }
        public int Combomods { get; set; }
        /// <summary>
        /// Slots 01 to 10 pair with Combomax and Combocat of the same number; SetComboData writes
        /// all three together.
        /// </summary>
        public int Combomin01 { get; set; }
        public int Combomin02 { get; set; }
        public int Combomin03 { get; set; }
        public int Combomin04 { get; set; }
        public int Combomin05 { get; set; }
        public int Combomin06 { get; set; }
        public int Combomin07 { get; set; }
        public int Combomin08 { get; set; }
        public int Combomin09 { get; set; }
        public int Combomin10 { get; set; }
        /// <summary>
        /// SetComboData writes each Combomax slot alongside its Combomin slot without comparing
        /// them, so a maximum below the minimum is kept.
        /// </summary>
        public int Combomax01 { get; set; }
        public int Combomax02 { get; set; }
        public int Combomax03 { get; set; }
        public int Combomax04 { get; set; }
        public int Combomax05 { get; set; }
        public int Combomax06 { get; set; }
        public int Combomax07 { get; set; }
        public int Combomax08 { get; set; }
        public int Combomax09 { get; set; }
        public int Combomax10 { get; set; }
        /// <summary>
        /// A slot never passed to SetComboData keeps a category, minimum and maximum of zero, which
        /// looks the same as a slot explicitly set to zeros.
        /// </summary>
        public int Combocat01 { get; set; }
        public int Combocat02 { get; set; }
        public int Combocat03 { get; set; }
        public int Combocat04 { get; set; }
        public int Combocat05 { get; set; }
        public int Combocat06 { get; set; }
        public int Combocat07 { get; set; }
        public int Combocat08 { get; set; }
        public int Combocat09 { get; set; }
        public int Combocat10 { get; set; }
        public int Cpitms { get; set; }
        public int Cpmods { get; set; }
        public int Cpmustitms { get; set; }
        public int Cpmustcnt { get; set; }
        public bool Cppercent { get; set; }
        /// <summary>
        /// Cpamount is one double; Cppercent is a separate flag and nothing in this class reads the
        /// two together.
        /// </summary>
        public double Cpamount { get; set; }
        public int Cplimit { get; set; }
        public int Cpselitms { get; set; }
        public bool Cpdistamt { get; set; }
        public bool Auditcnt { get; set; }
        public int Auditvar { get; set; }
        public int Npmustitms { get; set; }
        public int Npmustcnt { get; set; }
        public int Npfreemods { get; set; }
        public int Nplimit { get; set; }
        /// <summary>
        /// Slot N of Npitem pairs with Npprice of the same number and is written through
        /// SetNewPriceData.
        /// </summary>
        public long Npitem01 { get; set; }
        /// <summary>
        /// Unused Npitem slots stay 0 and their Npprice slots stay 0.0; no count of filled slots is
        /// kept, so a reader cannot tell an empty slot from one set to item 0 at price 0.
        /// </summary>
        public long Npitem02 { get; set; }
        public long Npitem03 { get; set; }
        public long Npitem04 { get; set; }
        public long Npitem05 { get; set; }
        public long Npitem06 { get; set; }
        public long Npitem07 { get; set; }
        public long Npitem08 { get; set; }
        public long Npitem09 { get; set; }
        public long Npitem10 { get; set; }
        /// <summary>
        /// Npprice slots are doubles stored exactly as passed, so negative, NaN or infinite prices
        /// are accepted.
        /// </summary>
        public double Npprice01 { get; set; }
        public double Npprice02 { get; set; }
        public double Npprice03 { get; set; }
        public double Npprice04 { get; set; }
        public double Npprice05 { get; set; }
        public double Npprice06 { get; set; }
        public double Npprice07 { get; set; }
        public double Npprice08 { get; set; }
        public double Npprice09 { get; set; }
        public double Npprice10 { get; set; }
        public bool Npautoappy { get; set; }
        public int Rxitems { get; set; }
        public bool Rxqualify { get; set; }
        public int Rxqualitms { get; set; }
        /// <summary>
        /// Rxmintotal and Rxamount are doubles with no bounds check, and Rxpercent is a separate
        /// flag alongside them.
        /// </summary>
        public double Rxmintotal { get; set; }
        public bool Rxpercent { get; set; }
        public double Rxamount { get; set; }
        public bool Rxautoappy { get; set; }
        public bool TaxCompAmountSecondary { get; set; }
        public int Area { get; set; }
        public int Region { get; set; }
        public int Store { get; set; }
        /// <summary>
        /// Lowcode and Highcode are strings that nothing here compares, so no ordering between them
        /// is enforced.
        /// </summary>
        public string Lowcode { get; set; }
        public string Highcode { get; set; }
        /// <summary>
        /// User1 to User5 are free strings, null until assigned.
        /// </summary>
        public string User1 { get; set; }
        public string User2 { get; set; }
        public string User3 { get; set; }
        public string User4 { get; set; }
        public string User5 { get; set; }
        public bool Tippable { get; set; }
        public bool Tokenover { get; set; }
        /// <summary>
        /// Tokenqty is a signed int, so a negative quantity can be stored.
        /// </summary>
        public int Tokenqty { get; set; }
        public bool Tokenguest { get; set; }
        public bool Tokenpause { get; set; }
        /// <summary>
        /// IdRequired, IdNumeric and Idlength only record settings; this class checks no id against
        /// them.
        /// </summary>
        public bool IdRequired { get; set; }
        public bool IdNumeric { get; set; }
        public int Idlength { get; set; }
        public bool ValidateThroughEfrequency { get; set; }
        public bool Memreqd { get; set; }
        public bool Efreqpromo { get; set; }
        public bool Autoitems { get; set; }
        /// <summary>
        /// Bogoitm and Bogomod are distinct from Bogoitms and Bogomods above, and the unprefixed
        /// fields that follow are likewise separate from prefixed ones with similar names; writing
        /// one leaves the other unchanged.
        /// </summary>
        public int Bogoitm { get; set; }
        public int Bogomod { get; set; }
        public int Proid { get; set; }
        public double Price { get; set; }
        public int Tax1 { get; set; }
        public int Tax2 { get; set; }
        public int Modifier { get; set; }
        public int Order { get; set; }
        public double Maximum { get; set; }
        public int Category { get; set; }
        public int Mustcount { get; set; }
        public int Limit { get; set; }
        public int Freemod { get; set; }
        public int Mustitem { get; set; }
        public bool Npaa { get; set; }
        /// <summary>
        /// Item is an int while the Npitem slots are longs, so an id above int.MaxValue fits only
        /// in the slots.
        /// </summary>
        public int Item { get; set; }
        public bool Qualify { get; set; }
        public double Mintotal { get; set; }
        public bool Percent { get; set; }
        public double Amount { get; set; }
        public int Qitem { get; set; }

        public override string ToString()
        {
            // Active prints as True or False, e.g. "PromoType Id: 7, Name: Combo, Active: True"; a
            // null Name prints as an empty string.
            return string.Format("PromoType Id: {0}, Name: {1}, Active: {2}", Id, Name, Active);
        }

        /// <summary>
        /// Index is one-based, 1 to 10; any other value throws. Each call overwrites the category,
        /// minimum and maximum of that slot together.
        /// </summary>
        public void SetComboData(int index, uint categoryId, uint minItems, uint maxItems)
        {
            // Each case writes only its own slot, so filling slot 3 leaves slots 1, 2 and 4 to 10
            // as they were.
            switch (index)
            {
                case 1:
                    // Casting a uint above int.MaxValue wraps to a negative int in unchecked
                    // context, e.g. 4294967295 becomes -1.
                    Combocat01 = (int) categoryId;
                    Combomin01 = (int) minItems;
                    // Minimum and maximum are copied without comparison, so SetComboData(2, 5, 4,
                    // 1) leaves Combomin02 = 4 and Combomax02 = 1.
                    Combomax01 = (int) maxItems;
                    break;
                case 2:
                    Combocat02 = (int) categoryId;
                    Combomin02 = (int) minItems;
                    Combomax02 = (int) maxItems;
                    break;
                case 3:
                    Combocat03 = (int) categoryId;
                    Combomin03 = (int) minItems;
                    Combomax03 = (int) maxItems;
                    break;
                case 4:
                    Combocat04 = (int) categoryId;
                    Combomin04 = (int) minItems;
                    Combomax04 = (int) maxItems;
                    break;
                case 5:
                    Combocat05 = (int) categoryId;
                    Combomin05 = (int) minItems;
                    Combomax05 = (int) maxItems;
                    break;
                case 6:
                    Combocat06 = (int) categoryId;
                    Combomin06 = (int) minItems;
                    Combomax06 = (int) maxItems;
                    break;
                case 7:
                    Combocat07 = (int) categoryId;
                    Combomin07 = (int) minItems;
                    Combomax07 = (int) maxItems;
                    break;
                case 8:
                    Combocat08 = (int) categoryId;
                    Combomin08 = (int) minItems;
                    Combomax08 = (int) maxItems;
                    break;
                case 9:
                    Combocat09 = (int) categoryId;
                    Combomin09 = (int) minItems;
                    Combomax09 = (int) maxItems;
                    break;
                case 10:
                    Combocat10 = (int) categoryId;
                    Combomin10 = (int) minItems;
                    Combomax10 = (int) maxItems;
                    break;
                // Index 0 or 11 fall through to here, so callers converting from a zero-based loop
                // must add 1.
                default:
                    // The throw happens before any assignment, so an invalid index changes no
                    // slot; it throws System.Exception itself, so a catch for ArgumentException
                    // will not see it.
                    throw new Exception(string.Format("Combo index {0} is invalid!", index));
            }
        }

        /// <summary>
        /// Index is one-based, 1 to 10; other values throw. Sets the item id and new price of that
        /// slot as a pair.
        /// </summary>
        public void SetNewPriceData(int index, uint itemId, double newPrice)
        {
            // Arguments map to the slot as itemId to Npitem and newPrice to Npprice; each call
            // replaces both, so an earlier price in that slot is lost.
            switch (index)
            {
                case 1:
                    // The uint widens to long without loss, so every itemId value is kept exactly.
                    Npitem01 = itemId;
                    Npprice01 = newPrice;
                    break;
                case 2:
                    Npitem02 = itemId;
                    Npprice02 = newPrice;
                    break;
                case 3:
                    Npitem03 = itemId;
                    Npprice03 = newPrice;
                    break;
                case 4:
                    Npitem04 = itemId;
                    Npprice04 = newPrice;
                    break;
                case 5:
                    Npitem05 = itemId;
                    Npprice05 = newPrice;
                    break;
                case 6:
                    Npitem06 = itemId;
                    Npprice06 = newPrice;
                    break;
                case 7:
                    Npitem07 = itemId;
                    Npprice07 = newPrice;
                    break;
                case 8:
                    Npitem08 = itemId;
                    Npprice08 = newPrice;
                    break;
                case 9:
                    Npitem09 = itemId;
                    Npprice09 = newPrice;
                    break;
                case 10:
                    Npitem10 = itemId;
                    Npprice10 = newPrice;
                    break;
                default:
                    // For example index 11 throws with the message "New Price index 11 is
                    // invalid!" and leaves all ten slots unchanged.
                    throw new Exception(string.Format("New Price index {0} is invalid!", index));
            }
        }
    }
}

/*
 * Holds one promotion record as a flat set of public read-write properties, with no behavior,
 * validation or links between them. Callers create it with the empty constructor and fill in
 * whatever fields they need. Each property is stored on its own, so any mix of values, including
 * ones that contradict each other, is kept exactly as given. Any property left unset keeps its
 * type's default.
 */
using System;
using TelteBex;

namespace WelnoTix
{
    /// <summary>
    /// Marks the class for .NET runtime serialization, which writes every field, including the
    /// hidden backing fields of the auto-properties, whose names come from the property names.
    /// Renaming, retyping or removing a property changes the stored shape, so data written before
    /// such a change may fail to load after it.
    /// </summary>
    [Serializable()]
    public class Promos
    {
        /// <summary>
        /// Id is an int (maximum 2,147,483,647), while Ownerid and Usernumber below are longs (up
        /// to about 9.2 quintillion). Moving a long value into an int field needs an explicit cast,
        /// and in an unchecked context it wraps: 2,147,483,648 becomes -2,147,483,648.
        /// </summary>
        public int Id { get; set; }
        public long Ownerid { get; set; }
        public long Usernumber { get; set; }
        public int Storeacc { get; set; }
        public int Parentacc { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// Startdate and Enddate are plain strings that nothing here parses or checks. An empty
        /// value, an unknown format, or an end earlier than the start is stored as is, and any
        /// meaning depends on how callers read the text.
        /// </summary>
        public string Startdate { get; set; }
        public string Enddate { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Kind holds its type's default value until it is assigned.
        /// </summary>
        public PromoTypes Kind { get; set; }
        public bool Mgrneeded { get; set; }
        public bool Printcheck { get; set; }
        public int Buttonpos { get; set; }
        public int Reportas { get; set; }
        public bool Taxable { get; set; }
        public int Taxid { get; set; }
        public bool Gstpaystax { get; set; }
        public bool Gstnpyincl { get; set; }
        public bool Taxfoodcst { get; set; }
        /// <summary>
        /// The double properties have no range limit, so a negative or very large value is stored
        /// unchanged.
        /// </summary>
        public double Foodcstpct { get; set; }
        public bool Vtaxable { get; set; }
        public bool Vtxfoodcst { get; set; }
        public double Vtxfoodpct { get; set; }
        public bool Promoitems { get; set; }
        public bool Compitems { get; set; }
        public int Percheck { get; set; }
        public int Pertable { get; set; }
        public bool Allowppoc { get; set; }
        public bool Allowppot { get; set; }
        public bool Allowspoc { get; set; }
        public bool Allowspot { get; set; }
        public bool Allowpcoc { get; set; }
        public bool Allowpcot { get; set; }
        public bool Allowscoc { get; set; }
        public bool Allowscot { get; set; }
        public bool Surcharge { get; set; }
        public bool Firstpos { get; set; }
        public bool Noshowlist { get; set; }
        public bool Applygrat { get; set; }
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
        public double Comboprice { get; set; }
        public int Combotaxid { get; set; }
        public int Combotax2 { get; set; }
        public int Combomods { get; set; }
        /// <summary>
        /// These are ten fixed numbered slots rather than a collection. Combomin03, Combomax03 and
        /// Combocat03 are tied together only by their shared suffix. No code here links them or
        /// checks that a minimum does not exceed its maximum. Adding an eleventh slot needs a new
        /// property in each set, which also changes the serialized shape.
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
        /// Npitem values are longs and the matching Npprice values are doubles. As with the combo
        /// slots, only the suffix pairs an item with a price.
        /// </summary>
        public long Npitem01 { get; set; }
        public long Npitem02 { get; set; }
        public long Npitem03 { get; set; }
        public long Npitem04 { get; set; }
        public long Npitem05 { get; set; }
        public long Npitem06 { get; set; }
        public long Npitem07 { get; set; }
        public long Npitem08 { get; set; }
        public long Npitem09 { get; set; }
        public long Npitem10 { get; set; }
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
        public double Rxmintotal { get; set; }
        public bool Rxpercent { get; set; }
        public double Rxamount { get; set; }
        public bool Rxautoappy { get; set; }
        public bool Taxable2 { get; set; }
        public int Area { get; set; }
        public int Region { get; set; }
        public int Store { get; set; }
        /// <summary>
        /// Lowcode, Highcode and User1 to User5 are free text with no ordering or length rule. They
        /// are null until assigned.
        /// </summary>
        public string Lowcode { get; set; }
        public string Highcode { get; set; }
        public string User1 { get; set; }
        public string User2 { get; set; }
        public string User3 { get; set; }
        public string User4 { get; set; }
        public string User5 { get; set; }
        public bool Tippable { get; set; }
        public bool Tokenover { get; set; }
        public int Tokenqty { get; set; }
        public bool Tokenguest { get; set; }
        public bool Tokenpause { get; set; }
        public bool Idrequired { get; set; }
        public bool Idnumeric { get; set; }
        public int Idlength { get; set; }
        public bool Thruefreq { get; set; }
        public bool Memreqd { get; set; }
        public bool Efreqpromo { get; set; }
        public bool Autoitems { get; set; }
        /// <summary>
        /// Bogoitm and Bogomod are separate storage from Bogoitms and Bogomods above, so writing
        /// one leaves the other unchanged. The same holds for the unprefixed Price, Limit, Percent
        /// and Amount below versus their prefixed counterparts.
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
        public int Item { get; set; }
        public bool Qualify { get; set; }
        public double Mintotal { get; set; }
        public bool Percent { get; set; }
        public double Amount { get; set; }
        public int Qitem { get; set; }

        /// <summary>
        /// Sets nothing, so ints and longs start at 0, doubles at 0.0, bools at false and strings
        /// at null. Because no other constructor is declared, removing this one would leave the
        /// compiler's parameterless constructor in place, and new Promos() would still compile.
        /// </summary>
        public Promos()
        {
        }
    }
}

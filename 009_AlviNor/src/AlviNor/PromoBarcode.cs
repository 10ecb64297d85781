/*
 * Plain data holder for one promotional barcode rule, with public get/set properties and no
 * validation or behaviour of its own. Start and end dates and the low and high codes are kept as
 * strings, so how they are parsed or compared is decided by whatever code reads them.
 */
namespace AlviNor
{
    public class PromoBarcode
    {
        public int Id { get; set; }
        public long Ownerid { get; set; }
        public long Usernumber { get; set; }
        public bool Active { get; set; }
        public string Startdate { get; set; }
        public string Enddate { get; set; }
        public string Name { get; set; }
        public int Kind { get; set; }
        public bool Mgrneeded { get; set; }
        public bool Promoitems { get; set; }
        public bool Allowppoc { get; set; }
        public bool Allowppot { get; set; }
        public bool Allowspoc { get; set; }
        public bool Allowspot { get; set; }
        public bool Compitems { get; set; }
        public bool Allowpcoc { get; set; }
        public bool Allowpcot { get; set; }
        public bool Allowscoc { get; set; }
        public bool Allowscot { get; set; }
        public string Lowcode { get; set; }
        public string Highcode { get; set; }
        public bool Idrequired { get; set; }
        public bool Idnumeric { get; set; }
        public int Idlength { get; set; }
    }
}

// Message members of the PosServices loyalty web service (from its WSDL, as "Add Web Reference"
// generates them): transaction header and details of the requests, and the items, promos and
// comps the service returns, with only the members this code uses. The 03 types add the
// service-side MinorID (and for promos and comps the check entry id).
namespace AlroLix.WebReference
{
    using System;
    using System.Xml.Serialization;

    public partial class RequestHeader
    {
        /// <summary>
        /// ReqDt, like DOB and TrnDt in TransactionHeader, is a long rather than a DateTime, so
        /// whatever fills these members has to convert the date itself.
        /// </summary>
        public long ReqDt { get; set; }
        public string TxID { get; set; }
    }

    public partial class ReqMsg01 { public TransactionHeader TrnHdr { get; set; } }

    public partial class ReqMsg02
    {
        /// <summary>
        /// ReqMsg02 carries TransactionDetail, while ReqMsg03 carries TransactionDetail03, whose
        /// arrays hold the subclasses that add MinorID.
        /// </summary>
        public TransactionHeader TrnHdr { get; set; }
        public TransactionDetail TrnDtl { get; set; }
    }

    public partial class ReqMsg03
    {
        public TransactionHeader TrnHdr { get; set; }
        public TransactionDetail03 TrnDtl { get; set; }
    }

    public partial class RemMsg03
    {
        public TransactionHeader TrnHdr { get; set; }
        /// <summary>
        /// The remove message puts its entries under RemDtl. RemoveDetail03 has the same three
        /// arrays as TransactionDetail03 but is a separate type, so it serializes under its own
        /// type name.
        /// </summary>
        public RemoveDetail03 RemDtl { get; set; }
    }

    public partial class PosMsg03
    {
        public TransactionHeader TrnHdr { get; set; }
        /// <summary>
        /// PosDetail03 inherits Items, Promos and Comps from TransactionDetail03 and adds the
        /// MsgDtls array.
        /// </summary>
        public PosDetail03 TrnDtl { get; set; }
    }

    public partial class ResMsg02
    {
        /// <summary>
        /// When a reply has no matching element, XmlSerializer leaves the array null, so callers
        /// must check it before iterating.
        /// </summary>
        public ResItem[] ResItems { get; set; }
        public ResPromo[] ResPromos { get; set; }
        public ResComp[] ResComps { get; set; }
    }

    public partial class ResMsg03
    {
        /// <summary>
        /// ResMsg03 mirrors ResMsg02 member for member, with each array's element type swapped for
        /// its 03 subclass.
        /// </summary>
        public ResItem03[] ResItems { get; set; }
        public ResPromo03[] ResPromos { get; set; }
        public ResComp03[] ResComps { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class TransactionHeader
    {
        public string TerID { get; set; }
        public string StfID { get; set; }
        public string StrCd { get; set; }
        public long DOB { get; set; }
        public long TrnDt { get; set; }
        public string ChkNo { get; set; }
        public string TrnMd { get; set; }
        /// <summary>
        /// The amounts are decimal, so they are written as exact decimal text with no
        /// floating-point rounding.
        /// </summary>
        public decimal TtlAmt { get; set; }
        public decimal DueAmt { get; set; }
        public decimal DisAmt { get; set; }
        /// <summary>
        /// The ten Ref members are separate string properties rather than an array, so each one
        /// appears as its own element.
        /// </summary>
        public string Ref1 { get; set; }
        public string Ref2 { get; set; }
        public string Ref3 { get; set; }
        public string Ref4 { get; set; }
        public string Ref5 { get; set; }
        public string Ref6 { get; set; }
        public string Ref7 { get; set; }
        public string Ref8 { get; set; }
        public string Ref9 { get; set; }
        public string Ref10 { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class TransactionDetail
    {
        public Item[] Items { get; set; }
        public Promo[] Promos { get; set; }
        public Comp[] Comps { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class TransactionDetail03
    {
        public Item03[] Items { get; set; }
        public Promo03[] Promos { get; set; }
        public Comp03[] Comps { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class RemoveDetail03
    {
        public Item03[] Items { get; set; }
        public Promo03[] Promos { get; set; }
        public Comp03[] Comps { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class PosDetail03 : TransactionDetail03
    {
        public MsgDetail[] MsgDtls { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class MsgDetail
    {
        /// <summary>
        /// Each MsgDetail holds a MinorID and an EntID, together with an Applied flag that defaults
        /// to false when the element is absent, and a Reason string.
        /// </summary>
        public int MinorID { get; set; }
        public int EntID { get; set; }
        public bool Applied { get; set; }
        public string Reason { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class Item
    {
        public string ItmID { get; set; }
        public string ItmName { get; set; }
        /// <summary>
        /// ItmQTY is an int, so a fractional quantity cannot be sent.
        /// </summary>
        public int ItmQTY { get; set; }
        public decimal ItmAmt { get; set; }
        public decimal ItmDist { get; set; }
        /// <summary>
        /// ItmEntID is the same int member that ItmEntry, ReqEnt and DiscEnt carry.
        /// </summary>
        public int ItmEntID { get; set; }
        public string PntID { get; set; }
        public string PntName { get; set; }
        public string ItmCatID { get; set; }
        public string ItmCatName { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class Item03 : Item { public int MinorID { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ItmEntry { public int ItmEntID { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class Promo
    {
        public string ProID { get; set; }
        public string ProNme { get; set; }
        /// <summary>
        /// The ids in ProEntIDs are ints wrapped in ItmEntry objects, and each wrapper is
        /// serialized as its own element, whereas Promo03.ProEntID is a plain string.
        /// </summary>
        public ItmEntry[] ProEntIDs { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class Promo03 : Promo
    {
        public string ProEntID { get; set; }
        public int MinorID { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class Comp
    {
        public string ComID { get; set; }
        public string ComNme { get; set; }
        public ItmEntry[] ComEntIDs { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class Comp03 : Comp
    {
        /// <summary>
        /// ComEntID is a string like ProEntID, and Comp03 adds MinorID just as Promo03 does.
        /// </summary>
        public string ComEntID { get; set; }
        public int MinorID { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ReqEnt { public int ItmEntID { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class DiscEnt { public int ItmEntID { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ResItem
    {
        public string ItmID { get; set; }
        public string ItmName { get; set; }
        /// <summary>
        /// ResItem has no entry id; only its ItmID, ItmName and ItmAmt come back.
        /// </summary>
        public decimal ItmAmt { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ResItem03 : ResItem { public int MinorID { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ResPromo
    {
        public string ProID { get; set; }
        /// <summary>
        /// ReqEnts and DiscEnts have identical members but distinct types, so each keeps its own
        /// XML type name. ResComp has only DiscEnts.
        /// </summary>
        public ReqEnt[] ReqEnts { get; set; }
        public DiscEnt[] DiscEnts { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ResPromo03 : ResPromo { public int MinorID { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ResComp
    {
        public string ComID { get; set; }
        public DiscEnt[] DiscEnts { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ResComp03 : ResComp { public int MinorID { get; set; } }
}

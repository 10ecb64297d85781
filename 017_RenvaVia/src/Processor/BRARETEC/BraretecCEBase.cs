using System;
using System.Runtime.InteropServices;
using TelteBex;
using System.Xml.Serialization;

namespace RenvaVia.Processor.BRARETEC
{
	/// <summary>
	/// BraretecCEBase.cs - Corrections Engine base message class
	/// </summary>

  [ComVisible(false)]
	public class CEBaseMessage
	{
		/// <summary>
		/// Parameterless constructor needed by XmlSerializer.
		/// </summary>
		public CEBaseMessage() { }
		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="message"></param>
		public CEBaseMessage(CEBaseMessage message)
		{
			BusinessDate = message.BusinessDate;
			TransactionDateTime = message.TransactionDateTime;
			TerminalID = message.TerminalID;
			POSStationID = message.POSStationID;
			RequestID = message.RequestID;
			POSType = message.POSType;
			POSTransactionID = message.POSTransactionID;
			SerialNumber = message.SerialNumber;
			TrackData = message.TrackData;
			EntryMethod = message.EntryMethod;
			EmployeeID = message.EmployeeID;
			EmployeeName = message.EmployeeName;
			Offline = message.Offline;
			ApprovalStatus = message.ApprovalStatus;
			ResponseText = message.ResponseText;
			CheckId = message.CheckId;
			CheckEntryId = message.CheckEntryId;
			// StatusBits carries every flag, so copying it also copies Approved, Confirmed, Voided
			// and their offline and fake variants.
			StatusBits = message.StatusBits;
		}

		/// <summary>
		/// 0..1 See Common Class POSIdentifier for further information
		/// </summary>
		public string BusinessDate { get; set; }

		/// <summary>
		/// MANDATORY: See Common Class POSIdentifier for further information
		/// </summary>
		public string TransactionDateTime { get; set; }

		/// <summary>
		/// MANDATORY: See Common Class POSIdentifier for further information
		/// </summary>
		public string TerminalID { get; set; }

		/// <summary>
		/// MANDATORY: See Common Class POSIdentifier for further information
		/// </summary>
		public string POSStationID { get; set; }

		/// <summary>
		/// MANDATORY: See Message and Error Handling section for a complete discussion
		/// </summary>
		public string RequestID { get; set; }

		/// <summary>
		/// MANDATORY: See Enumeration Tables for Type Identification values. Enumeration Table may be expanded by local host/POS espond to process
		/// </summary>
		public string POSType { get; set; }

		/// <summary>
		/// 0..1 - See Common Class POSIdentifier for further information
		/// </summary>
		public string POSTransactionID { get; set; }

		/// <summary>
		/// 0..1 - Credit Card/Check/ or other media representation
		/// </summary>
		public string SerialNumber { get; set; }

		/// <summary>
		/// 0..1 - Credit Card/Check/ or other media representation
		/// </summary>
		public string TrackData { get; set; }

		/// <summary>
		/// 0..1 - Credit Card/Check/ or other media representation. See Common Class EntryMethodType for further information
		/// </summary>
		public string EntryMethod { get; set; }

		/// <summary>
		/// 0..1 - Operator Number representing the cashier/associate who started the transaction. See Common Class EmployeeIdentifierType for further information
		/// </summary>
		public string EmployeeID { get; set; }

		/// <summary>
		/// 0..1 - Name (if available) of the Opearator Number representing the cashier/associate who started the transaction. See Common Class NameType for further information
		/// </summary>
		public string EmployeeName { get; set; }

		/// <summary>
		/// 0..1 - Flag indicating offline access, manual override or force post
		/// </summary>
		public string Offline { get; set; }

		/// <summary>
		/// 0..1 - Type of approval if approved
		/// </summary>
		public string ApprovalStatus { get; set; }

		/// <summary>
		/// 0..1 - Any Message returned from back office
		/// </summary>
		public string ResponseText { get; set; }

    /// <summary>
    /// CheckId, CheckEntryId and all status flags are local only and never travel in the XML
    /// message.
    /// </summary>
    [XmlIgnore]
    public int CheckId { get; set; }

    [XmlIgnore]
    public int CheckEntryId { get; set; }

    [XmlIgnore]
    public bool Approved
    {
      get { return (IsBitSet(EnumStatusBit.Approved)); }
      set
      {
        // Clearing Approved also clears ApprovedOffline so no offline flag is left without its
        // base flag; FakeApproved is not touched here.
        if (!value) SetBit(EnumStatusBit.ApprovedOffline, value);
        SetBit(EnumStatusBit.Approved, value);
      }
    }

    [XmlIgnore]
    public bool Confirmed
    {
      get { return (IsBitSet(EnumStatusBit.Confirmed)); }
      set
      {
        if (!value) SetBit(EnumStatusBit.ConfirmedOffline, value);
        SetBit(EnumStatusBit.Confirmed, value);
      }
    }

    [XmlIgnore]
    public bool Voided
    {
      get { return (IsBitSet(EnumStatusBit.Voided)); }
      set
      {
        if (!value) SetBit(EnumStatusBit.VoidedOffline, value);
        SetBit(EnumStatusBit.Voided, value);
      }
    }

    [XmlIgnore]
    public bool ApprovedOffline
    {
      get { return (IsBitSet(EnumStatusBit.ApprovedOffline)); }
      set
      {
        // Setting an offline flag also sets its base flag, and the online, offline and fake
        // approval kinds are kept exclusive: setting or clearing ApprovedOffline always clears
        // FakeApproved.
        if (value) SetBit(EnumStatusBit.Approved, value);
        SetBit(EnumStatusBit.FakeApproved, false);
        SetBit(EnumStatusBit.ApprovedOffline, value);
      }
    }

    [XmlIgnore]
    public bool FakeApproved
    {
      get { return (IsBitSet(EnumStatusBit.FakeApproved)); }
      set
      {
        // FakeApproved implies Approved and always clears ApprovedOffline, mirroring the
        // ApprovedOffline setter.
        if (value) SetBit(EnumStatusBit.Approved, value);
        SetBit(EnumStatusBit.ApprovedOffline, false);
        SetBit(EnumStatusBit.FakeApproved, value);
      }
    }

    [XmlIgnore]
    public bool ConfirmedOffline
    {
      get { return (IsBitSet(EnumStatusBit.ConfirmedOffline)); }
      set
      {
        if (value) SetBit(EnumStatusBit.Confirmed, value);
        SetBit(EnumStatusBit.ConfirmedOffline, value);
      }
    }

    [XmlIgnore]
    public bool VoidedOffline
    {
      get { return (IsBitSet(EnumStatusBit.VoidedOffline)); }
      set
      {
        if (value) SetBit(EnumStatusBit.Voided, value);
        SetBit(EnumStatusBit.VoidedOffline, value);
      }
    }

    public enum EnumPosType
    {
      /// <summary>
      /// XmlEnum makes these serialize as the single letters R and T, the same strings GetPOSType
      /// returns.
      /// </summary>
      [XmlEnum("R")]
      Restaurant = 0,
      [XmlEnum("T")]
      Theater = 1
    }

    [XmlIgnore]
    private uint _StatusBits = 0;

    [XmlIgnore]
    public uint StatusBits
    {
      get { return _StatusBits; }
      set { _StatusBits = value; }
    }

    /// <summary>
    /// Each flag is its own bit, so several can be held at once; for example Approved plus
    /// ApprovedOffline is 0x01 | 0x08 = 0x09.
    /// </summary>
    [Flags]
    public enum EnumStatusBit
    {
      EmptyMask = 0x00,          //No bits are set

      Approved = 0x01,       //Approved bit is set
      Confirmed = 0x02,    //Confirmed bit is set
      Voided = 0x04,       //Voided bit is set

      ApprovedOffline = 0x08,      //ApprovedOffline bit is set
      ConfirmedOffline = 0x10,      //ConfirmedOffline bit is set
      VoidedOffline = 0x20,      //VoidedOffline bit is set

      FakeApproved = 0x40        //FakeApproved bit is set
    }

    public static string GetPOSType(EnumPosType posType)
    {
      switch (posType)
      {
        case EnumPosType.Restaurant:
          return "R";
        case EnumPosType.Theater:
          return "T";
      }
      // Reached only for values outside the enum, such as a cast integer.
      return null;
    }

    public static string GetFormatedDate(DateTime dt)
    {
      return dt.ToString("yyyy-MM-dd");
    }

    public static string GetFormatedDateTime(DateTime dt)
    {
      // Millisecond precision with a literal T separator, for example 2020-01-02T13:04:05.006;
      // hour is 24-hour.
      return dt.ToString("yyyy-MM-ddTHH:mm:ss.fff");
    }

    /// <summary>
    /// Lets callers test a raw bit value, such as a stored StatusBits, without building a message.
    /// </summary>
    public static bool IsStatusBitSet(uint bits, EnumStatusBit bit)
    {
      return ((bits & (uint)bit) != 0); //0x00000000 mask
    }

    private bool IsBitSet(EnumStatusBit bit)
    {
      return ((_StatusBits & (uint)bit) != 0); //0x00000000 mask
    }

    private void SetBit(EnumStatusBit bit, bool on)
    {
      //turn bit on or off
      if (on)
        _StatusBits |= (uint)bit; //turn bit on
      else
        _StatusBits &= ~((uint)bit); //turn bit off
    }
  }
}

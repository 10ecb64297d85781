/*
 * Defines XML request and response messages built on a shared base that holds string fields and a
 * packed word of status flags. Confirm, Lock and VoidLock variants derive from the base, and each
 * has a Request and a Response wrapper. Every message type writes and parses itself through
 * XmlPersist, and the derived types clone by writing themselves to XML and reading the result
 * back. The flag properties keep paired bits in step, so setting an offline or fake flag through
 * its property also sets the main flag.
 */
#region Includes
using System;
using System.Xml.Serialization;
using TelteBex;
#endregion

namespace LorroVel.CEMessages
{
    #region BaseMessage

    [System.Runtime.InteropServices.ComVisible(false)]
    public class CEBaseMessage
    {
        #region C & D

        /// <summary>
        /// Parameterless, so the derived messages can be created empty and filled in; their
        /// implicit constructors chain here.
        /// </summary>
        public CEBaseMessage()
        {
        }

        /// <summary>
        /// Copies all values, including the status bits, from another message.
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
            // Copies the raw flag word, so the coupled flags arrive exactly as they are in the
            // source, without passing through the property setters.
            StatusBits = message.StatusBits;
        }

        #endregion

        #region public vars

        /// <summary>
        /// Properties
        /// </summary>
        public string BusinessDate { get; set; }
        public string TransactionDateTime { get; set; }
        public string TerminalID { get; set; }
        public string POSStationID { get; set; }
        public string RequestID { get; set; }
        public string POSType { get; set; }
        public string POSTransactionID { get; set; }
        public string SerialNumber { get; set; }
        public string TrackData { get; set; }
        public string EntryMethod { get; set; }
        public string EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        /// <summary>
        /// A string sent in the XML; nothing here links it to the ApprovedOffline, ConfirmedOffline
        /// or VoidedOffline bits.
        /// </summary>
        public string Offline { get; set; }
        public string ApprovalStatus { get; set; }
        public string ResponseText { get; set; }

        /// <summary>
        /// Fields are required by the Application Request Service but aren't required to be transmitted
        /// to the coupon Engine. Xml serialization is set to treat the field as if it were empty
        /// </summary>
        [XmlIgnore()]
        public int CheckId { get; set; }

        /// <summary>
        /// Like CheckId, kept out of the XML; only the copy constructor carries it to another
        /// message.
        /// </summary>
        [XmlIgnore()]
        public int CheckEntryId { get; set; }

        /// <summary>
        /// Property to get and set the Approved status.
        /// </summary>
        [XmlIgnore()]
        public bool Approved { get { return IsBitSet(EnumStatusBit.Approved); }
                               // False clears ApprovedOffline and then Approved, leaving
                               // FakeApproved untouched; true sets only the Approved bit. Example:
                               // bits 0x09 (Approved plus ApprovedOffline) with Approved = false
                               // become 0x00.
                               set { 
                                     if (value == false)
                                         SetBit(EnumStatusBit.ApprovedOffline, value);
                                     SetBit(EnumStatusBit.Approved, value);
                                   }
                              }
        [XmlIgnore()]
        public bool Confirmed { get { return IsBitSet(EnumStatusBit.Confirmed); }
                                // Same pairing as Approved: false clears ConfirmedOffline and
                                // Confirmed, so 0x12 becomes 0x00; true sets only 0x02.
                                set  { 
                                       if (value == false) 
                                           SetBit(EnumStatusBit.ConfirmedOffline, value);
                                       SetBit(EnumStatusBit.Confirmed, value);
                                     }
                              }
        [XmlIgnore()]
        public bool Voided    { get { return IsBitSet(EnumStatusBit.Voided); }
                                // Same pairing for the void flags: false turns 0x24 into 0x00, and
                                // true sets only 0x04.
                                set  { 
                                       if (value == false)
                                           SetBit(EnumStatusBit.VoidedOffline, value);
                                       SetBit(EnumStatusBit.Voided, value);
                                     }
                              }
        [XmlIgnore()]
        public bool ApprovedOffline {get {return IsBitSet(EnumStatusBit.ApprovedOffline);}
                                     // Always clears FakeApproved, so these two setters never
                                     // leave the offline and fake approval bits set together; true
                                     // also sets Approved. Example: from 0x41, ApprovedOffline =
                                     // true gives 0x09. False clears ApprovedOffline but leaves
                                     // Approved set.
                                     set { 
                                           if (value == true)
                                               SetBit(EnumStatusBit.Approved, value);
                                           SetBit(EnumStatusBit.FakeApproved, false);
                                           SetBit(EnumStatusBit.ApprovedOffline, value);
                                         } 
                                    }
        [XmlIgnore()]
        public bool FakeApproved {get {return IsBitSet(EnumStatusBit.FakeApproved);}
                                  // Mirror of ApprovedOffline: always clears ApprovedOffline, and
                                  // true also sets Approved. Example: from 0x09, FakeApproved =
                                  // true gives 0x41; setting it false then gives 0x01.
                                  set { 
                                        if (value == true)
                                            SetBit(EnumStatusBit.Approved, value);
                                        SetBit(EnumStatusBit.ApprovedOffline, false);
                                        SetBit(EnumStatusBit.FakeApproved, value);
                                      } 
                                 }
        [XmlIgnore()]
        public bool ConfirmedOffline{get {return IsBitSet(EnumStatusBit.ConfirmedOffline);}
                                     // True sets Confirmed as well, so 0x00 becomes 0x12; false
                                     // clears only ConfirmedOffline.
                                     set { 
                                           if (value == true)
                                               SetBit(EnumStatusBit.Confirmed, value);
                                           SetBit(EnumStatusBit.ConfirmedOffline, value);
                                         } 
                                    }
        [XmlIgnore()]
        public bool VoidedOffline  {get {return IsBitSet(EnumStatusBit.VoidedOffline);}
                                    // True sets Voided as well, so 0x00 becomes 0x24; false clears
                                    // only VoidedOffline.
                                    set { 
                                          if (value == true)
                                              SetBit(EnumStatusBit.Voided, value);
                                          SetBit(EnumStatusBit.VoidedOffline, value);
                                        } 
                                   }

        /// <summary>
        /// Property to help with future expansion.
        /// </summary>
        [XmlIgnore()]
        public uint StatusBits { get { return _StatusBits;}
                                // Writes the word as given and bypasses the pairing the flag
                                // setters keep; writing 0x08 here leaves ApprovedOffline set
                                // without Approved.
                                set { _StatusBits = value;}
                              } 
        #endregion

        #region extra methods

        /// <summary>
        /// Helper function to return the string representation of the type.
        /// </summary>
        /// <param name="posType"></param>
        /// <returns></returns>
        public static string GetPOSType(EnumPosType posType)
        {
            // Returns the same letters as the XmlEnum attributes; any value outside the two
            // members, reachable through an integer cast, yields null.
            switch(posType)
            {
                case EnumPosType.Restaurant:
                    return "R";
                case EnumPosType.Theater:
                    return "T";
                default:
                    return null;
            }
        }

        public static string GetFormatedDate(DateTime dt)
        {
            // Gives a four-digit year, two-digit month and two-digit day joined by literal
            // hyphens; no culture is passed, so the current culture's calendar applies.
            return dt.ToString("yyyy-MM-dd");
        }

        public static string GetFormatedDateTime(DateTime dt)
        {
            // Adds a literal T, a 24-hour time and three-digit milliseconds; in a custom format
            // ':' is the current culture's time separator, and no culture is passed here.
            return dt.ToString("yyyy-MM-ddTHH:mm:ss.fff");
        }

        /// <summary>
        /// Helper function to check if a bitfield is set.
        /// </summary>
        /// <param name="bits"></param>
        /// <param name="bit"></param>
        /// <returns></returns>
        public static bool IsStatusBitSet(uint bits, EnumStatusBit bit)
        {
            // Works on any flag word, such as one held outside a message: bits 0x12 tested against
            // Confirmed (0x02) give true. Testing EmptyMask always gives false, since any value
            // ANDed with 0 is 0.
            return ((bits & (uint)bit) != 0);
        }
          
        bool IsBitSet(EnumStatusBit bit)
        {
            return ((_StatusBits & (uint)bit) != 0);
        }
        /// <summary>
        /// OR sets the bit and AND with its complement clears only that bit; clearing Approved from
        /// 0x09 leaves 0x08.
        /// </summary>
        void SetBit(EnumStatusBit bit, bool flag)
        {
            if(flag)
                _StatusBits |= (uint)bit;
            else
                _StatusBits &= ~(uint)bit;
        }
                    
        #endregion

        #region Member Helpers

        /// <summary>
        /// Backing word for all status flags; it starts at 0, so every flag reads false on a new
        /// message.
        /// </summary>
        uint _StatusBits;

        public enum EnumPosType
        {
            /// <summary>
            /// Restaurant is 0, so it is the value of an uninitialized EnumPosType.
            /// </summary>
            [XmlEnum("R")]
            Restaurant=0,

            [XmlEnum("T")]
            Theater
        }

        /// <summary>
        /// Each member is a distinct single bit, so flags combine with OR in one word; EmptyMask is
        /// the word with no flag set.
        /// </summary>
        public enum EnumStatusBit
        {
            EmptyMask = 0x00000000,
            Approved = 0x00000001,
            Confirmed = 0x00000002,
            Voided = 0x00000004,
            ApprovedOffline = 0x00000008,
            ConfirmedOffline = 0x00000010,
            VoidedOffline = 0x00000020,
            FakeApproved = 0x00000040
        }
        #endregion

    }

    #endregion

    #region ConfirmCode

    [System.Runtime.InteropServices.ComVisible(false)]
    public class ConfirmCode : CEBaseMessage
    { 
        public string ToXmlString()
        {
            return XmlPersist.Serialize(this,true);
        }

        public static ConfirmCode FromXmlString(string xmlIn, ILogWriter debout)
        {
            return XmlPersist.XmlDeserialize<ConfirmCode>(xmlIn, debout);
        }

        public ConfirmCode Clone()
        {
            // Round-trips through XmlPersist rather than copying fields, so the clone holds only
            // what the XML carries; the copy constructor is the route that also keeps CheckId,
            // CheckEntryId and StatusBits.
            return ConfirmCode.FromXmlString(this.ToXmlString(), new NullLogWriter());
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    [XmlRoot("Request")]
    public class ConfirmCodeRequest
    {
        /// <summary>
        /// XmlElement on the array writes each code as a repeated ConfirmCode element directly
        /// under Request, with no enclosing array element.
        /// </summary>
        [XmlElement("ConfirmCode")]
        public ConfirmCode[] ConfirmCodes { get; set; }

        public string ToXmlString()
        {
            return XmlPersist.Serialize(this, true);
        }

        public static ConfirmCodeRequest FromXmlString(string xmlIn, ILogWriter debout)
        {
            return XmlPersist.XmlDeserialize<ConfirmCodeRequest>(xmlIn, debout);
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    [XmlRoot("Response")]
    public class ConfirmCodeResponse
    {
        /// <summary>
        /// Same element layout as the request, under a Response root.
        /// </summary>
        [XmlElement("ConfirmCode")]
        public ConfirmCode[] ConfirmCodes { get; set; }

        public string ToXmlString()
        {
            return XmlPersist.Serialize(this, true);
        }

        public static ConfirmCodeResponse FromXmlString(string xmlIn, ILogWriter debout)
        {
            return XmlPersist.XmlDeserialize<ConfirmCodeResponse>(xmlIn, debout);
        }
    }

    #endregion

    #region LockCode

    [System.Runtime.InteropServices.ComVisible(false)]
    public class LockCode : CEBaseMessage
    {
        public string ToXmlString()
        {
            return XmlPersist.Serialize(this, true);
        }

        public static LockCode FromXmlString(string xmlIn, ILogWriter debout)
        {
            return XmlPersist.XmlDeserialize<LockCode>(xmlIn, debout);
        }

        public LockCode Clone()
        {
            return LockCode.FromXmlString(this.ToXmlString(), new NullLogWriter());
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    [XmlRoot("Request")]
    public class LockCodeRequest
    {
        /// <summary>
        /// Unlike the confirm and void wrappers, a lock request holds a single LockCode rather than
        /// an array.
        /// </summary>
        [XmlElement("LockCode")]
        public LockCode LockCode { get; set; }

        public string ToXmlString()
        {
            return XmlPersist.Serialize(this, true);
        }

        public static LockCodeRequest FromXmlString(string xmlIn, ILogWriter debout)
        {
            return XmlPersist.XmlDeserialize<LockCodeRequest>(xmlIn, debout);
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    [XmlRoot("Response")]
    public class LockCodeResponse
    {
        [XmlElement("LockCode")]
        public LockCode LockCode { get; set; }

        public string ToXmlString()
        {
            return XmlPersist.Serialize(this, true);
        }

        public static LockCodeResponse FromXmlString(string xmlIn, ILogWriter debout)
        {
            return XmlPersist.XmlDeserialize<LockCodeResponse>(xmlIn, debout);
        }
    }

    #endregion

    #region VoidLock

    [System.Runtime.InteropServices.ComVisible(false)]
    public class VoidLock : CEBaseMessage
    {
        public string ToXmlString()
        {
            return XmlPersist.Serialize(this, true);
        }

        public static VoidLock FromXmlString(string xmlIn, ILogWriter debout)
        {
            return XmlPersist.XmlDeserialize<VoidLock>(xmlIn, debout);
        }

        public VoidLock Clone()
        {
            return VoidLock.FromXmlString(this.ToXmlString(), new NullLogWriter());
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    [XmlRoot("Request")]
    public class VoidLockRequest
    {
        /// <summary>
        /// An array like ConfirmCodes, so several void locks travel as sibling VoidLock elements in
        /// one request.
        /// </summary>
        [XmlElement("VoidLock")]
        public VoidLock[] VoidLocks { get; set; }

        public string ToXmlString()
        {
            return XmlPersist.Serialize(this, true);
        }

        public static VoidLockRequest FromXmlString(string xmlIn, ILogWriter debout)
        {
            return XmlPersist.XmlDeserialize<VoidLockRequest>(xmlIn, debout);
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    [XmlRoot("Response")]
    public class VoidLockResponse
    {
        [XmlElement("VoidLock")]
        public VoidLock[] VoidLocks { get; set; }

        public string ToXmlString()
        {
            return XmlPersist.Serialize(this, true);
        }

        public static VoidLockResponse FromXmlString(string xmlIn, ILogWriter debout)
        {
            return XmlPersist.XmlDeserialize<VoidLockResponse>(xmlIn, debout);
        }
    }

    #endregion
}

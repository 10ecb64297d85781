/*
 * Carries one job code's settings as a serializable bag of public auto-properties whose only
 * behaviour is a ToString summary. A newly constructed JobCode has every bool false, every number
 * zero and both names null until a caller assigns them.
 */
using System;

namespace AtgConnect
{
    /// <summary>
    /// A serializable job code; all flags are plain values with no validation, so any combination
    /// can be set.
    /// </summary>
    [Serializable]
    public class JobCode
    {
        /// <summary>
        /// Id is the number ToString prints; Usernumber is a separate long that appears nowhere in
        /// that text, so two codes can share a Usernumber yet print differently.
        /// </summary>
        public int Id { get; set; }
        public long Usernumber { get; set;  }
        public string ShortName { get; set;  }
        public string LongName { get; set;  }
        public bool OrderEntry { get; set;  }
        public bool DeclareWages { get; set;  }
        public bool PayTipShare { get; set;  }
        public bool ShiftRequired { get; set;  }
        public bool Bartender { get; set;  }
        /// <summary>
        /// Tabs is a byte, so it holds only 0 to 255; assigning a larger int needs an explicit
        /// cast, which wraps in an unchecked context, e.g. 300 becomes 44.
        /// </summary>
        public byte Tabs { get; set;  }
        public bool Training { get; set;  }
        public bool Password { get; set;  }
        public bool OrderTaker { get; set;  }
        public bool Cashier { get; set;  }
        public bool NoClose { get; set;  }
        public bool GetCheck { get; set;  }
        public bool Cashdrawer { get; set;  }
        public bool DeclareCash { get; set;  }
        public bool SendLocal { get; set;  }
        public bool SendBar { get; set;  }
        public bool Blind { get; set;  }
        public bool SelfVoid { get; set;  }
        public bool NoPrint { get; set;  }
        public bool NoSched { get; set;  }
        public bool NoCash { get; set;  }
        /// <summary>
        /// Defscrn is an int setting rather than a flag, as are OrderQueue, RevenueCenter,
        /// TeamLabor and DefScrnTs further down; none of them is range-checked.
        /// </summary>
        public int Defscrn { get; set;  }
        public bool Indrtip { get; set;  }
        public bool PaidBreak { get; set;  }
        public bool UnpaidBreak { get; set;  }
        public bool ManagerCheckout { get; set;  }
        public bool Driver { get; set;  }
        public bool Selfbank { get; set;  }
        public bool SelfDrawer { get; set;  }
        public bool AutoReturn { get; set;  }
        public bool NoTips { get; set;  }
        public int OrderQueue { get; set;  }
        public bool Tipout { get; set;  }
        public bool PivotSeat { get; set;  }
        public bool NoFlash { get; set;  }
        public bool ReprintCheck { get; set;  }
        public bool BreakWithOpenTables { get; set;  }
        public bool Itemlook { get; set;  }
        public bool GoToClose { get; set;  }
        public bool Nodefscr { get; set;  }
        public bool DriverSelfAssign { get; set;  }
        public bool TrackDriverMileage { get; set;  }
        public bool Dispatcher { get; set;  }
        public bool DeliveryOrderTaker { get; set;  }
        public bool RequireTabName { get; set;  }
        public int RevenueCenter { get; set;  }
        public bool MustDeclare { get; set;  }
        public bool Enterbank { get; set;  }
        public bool TeamCheck { get; set;  }
        public int TeamLabor { get; set;  }
        public bool NoClockInJIT { get; set;  }
        public bool EnableFPI { get; set; }
        public int DefScrnTs { get; set;  }

        /// <summary>
        /// Produces text like "JobCode: 3, Server"; a null ShortName prints as an empty string.
        /// </summary>
        public override string ToString()
        {
            // LongName is left out, so two codes with equal Id and ShortName produce identical
            // text.
            return string.Format("JobCode: {0}, {1}", Id, ShortName);
        }
    }
}

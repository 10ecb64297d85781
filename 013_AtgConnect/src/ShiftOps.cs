/*
 * A read-only view of a shift record. Each property reads one named field from the wrapped object
 * every time it is read, with no caching, so it always shows the object's current state. Flag
 * fields count as true only when their long value is exactly 1. EmployeeJob is the exception: it
 * is a plain stored property that callers set, not read from the object.
 */
using AlohaFOHLib;

namespace AtgConnect
{
    internal class ShiftOps : OpsBase, IShiftOps
    {
        public ShiftOps(int id, FenviviaObject fenviviaObject)
            : base(id, fenviviaObject)
        { }

        /// <summary>
        /// Any value other than 1, such as 0 or 2, reads as false; Selected, Eod and OnbreakEod
        /// work the same way.
        /// </summary>
        public bool Used 
        {
            get
            {
                return GetFenviviaObject().GetLongVal("USED") == 1;
            }
        }
        
        public bool Selected
        {
            get
            {
                return GetFenviviaObject().GetLongVal("SELECTED") == 1;
            }
        }

        public int JobcodeId
        {
            get
            {
                return GetFenviviaObject().GetLongVal("JOBCODE");
            }
        }

        /// <summary>
        /// Returns the stored string as it is, with no parsing; Out works the same way.
        /// </summary>
        public string In
        {
            get
            {
                return GetFenviviaObject().GetStringVal("IN");
            }
        }

        public string Out
        {
            get
            {
                return GetFenviviaObject().GetStringVal("OUT");
            }
        }

        public double Rate
        {
            get
            {
                return GetFenviviaObject().GetDoubleVal("RATE");
            }
        }

        public double Wages
        {
            get
            {
                return GetFenviviaObject().GetDoubleVal("WAGES");
            }
        }

        public bool Eod
        {
            get
            {
                return GetFenviviaObject().GetLongVal("EOD") == 1;
            }
        }

        public bool OnbreakEod
        {
            get
            {
                return GetFenviviaObject().GetLongVal("ONBREAKEOD") == 1;
            }
        }

        public int OccasionId
        {
            get
            {
                return GetFenviviaObject().GetLongVal("OCCASION_ID");
            }
        }

        public int TermId
        {
            get
            {
                return GetFenviviaObject().GetLongVal("TERM_ID");
            }
        }
        public EmployeeJob EmployeeJob { get; set; } 
        protected override void Dispose(bool disposing)
        {
            // Logs the Id at level 3, then hands off to the base disposal.
            AlohaEntities.Debout.Write(3, "ShiftOps Disposing {0}", Id);
            base.Dispose(disposing);
        }
    }
}

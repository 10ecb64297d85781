/*
 * A plain container for one set of values: dates, ids, money amounts and flags, each read and
 * written through a matching property. It has no methods beyond the constructor and the accessors,
 * so it keeps no invariant between fields. Every setter stores the value unchanged, with no range
 * or null check. The constructor sets the unset markers that readers can test for.
 */
namespace ITelraTia {
    using System;

    public class EditPunchFields {

        #region Fields

        private DateTime _mDayOfBusiness;
        private string _mModifiedBy;
        /// <summary>
        /// The id fields use -1 as their unset marker. Zero therefore counts as a real value for
        /// them.
        /// </summary>
        private int _mBreakID;
        private int _mEmployeeID;
        private int _mStoreID;
        private int _mShiftID;
        private DateTime _mTimeIn;
        private DateTime _mTimeOut;
        private bool _mIsPaid;
        private int _mReasonId;
        /// <summary>
        /// BreakType, unlike the other int fields, gets no -1 default. It starts at 0, so an unset
        /// break type reads the same as type 0.
        /// </summary>
        private int _mBreakType;
        private int _mJobcodeId;
        private double _mPayRate;
        private double _mTips;
        /// <summary>
        /// This flag and IsPaid start as false. PayRate, Tips and Amount start at 0.0, so zero
        /// can't be told apart from unset for these.
        /// </summary>
        private bool _mFailOnOverlappingShifts;
        private int _mOtherWageId;
        private int _mWageTypeId;
        /// <summary>
        /// Hours is a DateTime rather than a number or TimeSpan. Its unset value is
        /// DateTime.MinValue, the same marker used for the time fields.
        /// </summary>
        private DateTime _mHours;
        private double _mAmount;

        #endregion

        /// <summary>
        /// Sets the sentinel defaults: -1 for ten of the eleven ints, DateTime.MinValue for all
        /// four DateTime fields, and an empty string for ModifiedBy. The remaining fields keep the
        /// language defaults.
        /// </summary>
        public EditPunchFields() {

            _mDayOfBusiness = DateTime.MinValue;
            // Starting as empty rather than null lets readers use string methods on it. The setter
            // still accepts null.
            _mModifiedBy = string.Empty;
            _mBreakID = -1;
            _mEmployeeID = -1;
            _mStoreID = -1;
            _mShiftID = -1;
            _mTimeIn = DateTime.MinValue;
            _mTimeOut = DateTime.MinValue;
            _mReasonId = -1;
            _mJobcodeId = -1;
            _mOtherWageId = -1;
            _mWageTypeId = -1;
            _mHours = DateTime.MinValue;
        }


        #region Properties

        public DateTime DayOfBusiness {
            get {
                return _mDayOfBusiness;
            }
            set {
                _mDayOfBusiness = value;
            }
        }

        public string ModifiedBy {
            get {
                return _mModifiedBy;
            }
            set {
                _mModifiedBy = value;
            }
        }

        public int BreakId {
            get {
                return _mBreakID;
            }
            set {
                _mBreakID = value;
            }
        }

        public int EmployeeId {
            get {
                return _mEmployeeID;
            }
            set {
                _mEmployeeID = value;
            }
        }

        public int StoreId {
            get {
                return _mStoreID;
            }
            set {
                _mStoreID = value;
            }
        }

        public int ShiftId {
            get {
                return _mShiftID;
            }
            set {
                _mShiftID = value;
            }
        }

        /// <summary>
        /// No check ties TimeIn to TimeOut. A TimeOut earlier than TimeIn is stored as given.
        /// </summary>
        public DateTime TimeIn {
            get {
                return _mTimeIn;
            }
            set {
                _mTimeIn = value;
            }
        }

        public DateTime TimeOut {
            get {
                return _mTimeOut;
            }
            set {
                _mTimeOut = value;
            }
        }

        public bool IsPaid {
            get {
                return _mIsPaid;
            }
            set {
                _mIsPaid = value;
            }
        }

        public int ReasonId {
            get {
                return _mReasonId;
            }
            set {
                _mReasonId = value;
            }
        }

        /// <summary>
        /// Returns 0 on a fresh instance, not -1 like the other ids.
        /// </summary>
        public int BreakType {
            get {
                return _mBreakType;
            }
            set {
                _mBreakType = value;
            }
        }

        public int JobcodeId {
            get {
                return _mJobcodeId;
            }
            set {
                _mJobcodeId = value;
            }
        }

        public double PayRate {
            get {
                return _mPayRate;
            }
            set {
                _mPayRate = value;
            }
        }

        public double Tips {
            get {
                return _mTips;
            }
            set {
                _mTips = value;
            }
        }

        /// <summary>
        /// False by default. Nothing in this class reads it; it is only carried along with the
        /// other values.
        /// </summary>
        public bool FailOnOverlappingShifts {
            get {
                return _mFailOnOverlappingShifts;
            }
            set {
                _mFailOnOverlappingShifts = value;
            }
        }

        public int OtherWageId {
            get {
                return _mOtherWageId;
            }
            set {
                _mOtherWageId = value;
            }
        }

        public int WageTypeId {
            get {
                return _mWageTypeId;
            }
            set {
                _mWageTypeId = value;
            }
        }
        public DateTime Hours
        {
            get
            {
                return _mHours;
            }
            set
            {
                _mHours = value;
            }
        }

        /// <summary>
        /// Plain double with a default of 0.0. Negative values and NaN are stored as given.
        /// </summary>
        public double Amount
        {
            get
            {
                return _mAmount;
            }
            set
            {
                _mAmount = value;
            }
        }

        #endregion
    }
}

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TelteBex;
using AtgConnect;
using RalreTia.POS.UI;

namespace BraviRel
{
    /// <summary>
    /// State information for check verification. Used as a parameter for IStateVerifier.Verify()
    /// </summary>
    [ComVisible(false)]
    public class LoyaltyVerificationState
    {
        public bool IsManualCardEntry
        {
            get;
            set;
        }

        /// <summary>
        /// The AlohaEntities check id, if > 0
        /// </summary>
        public int CheckId
        {
            get;
            set;
        }

        /// <summary>
        /// Set this to true if you want to attempt a redeem after this verification.
        /// </summary>
        public bool Redeem
        {
            get;
            set;
        }

        /// <summary>
        /// The current employee.
        /// </summary>
        public IEmployeeOps CurrentEmployee
        {
            get;
            set;
        }

        /// <summary>
        /// The manager employee ops object for manual card entry.
        /// </summary>
        public IEmployeeOps ManagerForManualCardEntry
        {
            get;
            set;
        }

        /// <summary>
        /// The manager employee ops object for max visit override.
        /// </summary>
        public IEmployeeOps ManagerForMaxVisits
        {
            get;
            set;
        }

        /// <summary>
        /// The manager employee ops object for series card override.
        /// </summary>
        public IEmployeeOps ManagerForSeriesCardUse
        {
            get;
            set;
        }

        /// <summary>
        /// This is the card identifier.
        /// </summary>
        public string LoyaltyCardNumber
        {
            get;
            set;
        }

        public string LoyaltyCardTrackData
        {
            get;
            set;
        }

        /// <summary>
        /// Assign failed because of manual card entry, the manager needs to override it!
        /// </summary>
        public bool AssignFailedBecauseManualCardEntry
        {
            get;
            set;
        }

        /// <summary>
        /// Assign failed because of max visits, the manager needs to override it!
        /// </summary>
        public bool AssignFailedBecauseMaxVisits
        {
            get;
            set;
        }

        /// <summary>
        /// The card's use needs approval (series card use): the current employee's access level or a manager.
        /// </summary>
        public bool CardUseNeedsApproval
        {
            get;
            set;
        }

        public bool IsStoredValueGC
        {
            get;
            set;
        }

        /// <summary>
        /// The member a lookup found while the state went through its verifiers; not successful
        /// until a lookup fills it.
        /// </summary>
        public MemberLookupOutcome Extra
        {
            get { return extra ?? (extra = new MemberLookupOutcome()); }
            set { extra = value; }
        }
        private MemberLookupOutcome extra;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown when connection is not ready.</exception>
        public LoyaltyVerificationState(Connection connection, int currentEmployee)
        {
            // Checked first because getEmployeeOps reads AlohaEntities and LocalTerminal from the
            // connection.
            if (!connection.IsReady)
            {
                throw new InvalidOperationException("AtgConnect is not ready, cannot create instance of LoyaltyVerificationState");
            }
            CurrentEmployee = getEmployeeOps(currentEmployee, connection);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public LoyaltyVerificationState(Connection connection, int currentEmployee,
            int mgrManualCardEntry, int mgrMaxVisits, int mgrCardUse, bool isSVGC)
            : this(connection, currentEmployee)
        {
            // Chained to the two-argument constructor, so the readiness check runs and
            // CurrentEmployee is set before any manager lookup.
            ManagerForMaxVisits = getEmployeeOps(mgrMaxVisits, connection);
            ManagerForManualCardEntry = getEmployeeOps(mgrManualCardEntry, connection);
            ManagerForSeriesCardUse = getEmployeeOps(mgrCardUse, connection);
            IsStoredValueGC = isSVGC;
        }

        private IEmployeeOps getEmployeeOps(int aEmpilee, Connection connection)
        {
            // An id of 0 means no employee, so the matching property stays null. For example,
            // passing mgrMaxVisits = 0 leaves ManagerForMaxVisits null, and
            // LoyaltyAssignmentVerifier then ignores AssignFailedBecauseMaxVisits.
            if (aEmpilee == 0)
            {
                return null;
            }
            IEmployeeOps mngr;
            Employee emp = connection.AlohaEntities.FindEmployee(aEmpilee);
            // The returned object is whatever GetEmployeeOps writes to the out parameter. This
            // method never throws for an unknown id; it returns that value.
            connection.LocalTerminal.GetEmployeeOps(emp, out mngr);
            return mngr;
        }
    }

    /// <summary>The result of a member lookup: whether it found a member, the member and the account number to put on the check.</summary>
    public class MemberLookupOutcome
    {
        public bool Success { get; set; }
        public string AccountNumber { get; set; }
        public MemberLookupInfo MemberInfo { get; set; }
    }

    /// <summary>A member found by a lookup; Mid is the loyalty server's member id (0: none).</summary>
    public class MemberLookupInfo
    {
        public int Mid { get; set; }
        public string CardNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}

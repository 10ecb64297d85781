using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using TelteBex;
using System;

namespace MemberCheck
{
    /// <summary>
    /// Associates a loyalty member with a POS check.
    /// </summary>
    internal partial class MemberCheckInfo
    {
        /// <summary>Gets or sets the POS check Id.</summary>
        public int GetCheckId()
        {
            return checkId;
        }

        public void SetCheckId(int value)
        {
            checkId = value;
        }

        /// <summary>Gets or sets the POS employee Id.</summary>
        public int GetEmployeeId()
        {
            return employeeId;
        }

        public void SetEmployeeId(int value)
        {
            employeeId = value;
        }

        /// <summary>Gets the employee Id.</summary>
        public int GetEmployeeIdAlias()
        {
            // Reads through GetEmployeeId, so it always returns the same value and changes with
            // SetEmployeeId.
            return GetEmployeeId();
        }

        /// <summary>Gets or sets the POS table Id.</summary>
        public int GetTableId()
        {
            return tableId;
        }

        public void SetTableId(int value)
        {
            tableId = value;
        }

        /// <summary>Gets or sets the member number.</summary>
        public string GetMemberNumber()
        {
            return memberNumber;
        }

        public void SetMemberNumber(string value)
        {
            memberNumber = value;
        }

        /// <summary>Gets or sets the kind of member number.</summary>
        public MemberNumberKind GetNumberKind()
        {
            return numberKind;
        }

        public void SetNumberKind(MemberNumberKind value)
        {
            numberKind = value;
        }

        /// <summary>Gets or sets the check's current state.</summary>
        public CheckState GetState()
        {
            return state;
        }

        public void SetState(CheckState value)
        {
            state = value;
        }

        /// <summary>Gets a value indicating whether the check is open.</summary>
        public bool IsOpen()
        {
            // Compares with CheckState.Open only, so every other state reads as not open.
            return GetState() == CheckState.Open;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="MemberCheckInfo"/>.
        /// </summary>
        /// 
        /// <param name="checkId">The POS check Id.</param>
        /// <param name="empId">The POS employee Id.</param>
        public MemberCheckInfo(int checkId, int empId)
        {
            // Sets only the check and employee Ids. Until they are set, the table Id stays 0, the
            // member number is null, and the number kind and state keep their enum defaults.
            SetCheckId(checkId);
            SetEmployeeId(empId);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="MemberCheckInfo"/>.
        /// </summary>
        /// 
        /// <param name="other">A <see cref="MemberCheckInfo"/> to copy.</param>
        public MemberCheckInfo(MemberCheckInfo other)
        {
            // Copies field by field through the accessors, and the member number string is shared.
            // A null other throws NullReferenceException.
            SetCheckId(other.GetCheckId());
            SetEmployeeId(other.GetEmployeeId());
            SetTableId(other.GetTableId());
            SetMemberNumber(other.GetMemberNumber());
            SetNumberKind(other.GetNumberKind());
            SetState(other.GetState());
        }

        /// <summary>Overrides the Object.ToString() method.</summary>
        /// 
        /// <returns>A text representation of this instance.</returns>
        public override string ToString()
        {
            // The braces are passed as arguments {0} and {1}, because literal braces in a format
            // string would have to be doubled. The member number goes through
            // Utils.MaskCreditCardNumber instead of being written raw.
            return String.Format(
                "{0}CheckId={2},EmpId={3},Number={4},TableId={5}{1}",
                new object[] {
                    "{",
                    "}",
                    GetCheckId(),
                    GetEmployeeId(),
                    Utils.MaskCreditCardNumber(GetMemberNumber()),
                    GetTableId()
                }
            );
        }

        // Fields
        /// <summary>The POS check Id.</summary>
        private int checkId;

        /// <summary>The POS employee Id.</summary>
        private int employeeId;

        /// <summary>The POS table Id.</summary>
        private int tableId;

        /// <summary>The member number.</summary>
        private string memberNumber;

        /// <summary>The kind of member number.</summary>
        private MemberNumberKind numberKind;

        /// <summary>The check's current state.</summary>
        private CheckState state;
    }
}

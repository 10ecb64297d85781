/*
 * Holds one approval check's inputs and result: the requesting employee, the comp id, whether that
 * comp needs a manager, and the approver that the verifier fills in. The constructor requires a
 * ready connector and a comp that can be found, and throws InvalidOperationException otherwise.
 * isReady, managerId, checkOps, title and description are not set by the constructor, so they keep
 * their defaults until their setters are called.
 */
namespace VerificationStates {
    using AtgConnect;
    using Dalrorex.AlohaConnection;
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    internal class VerificationState {
        private bool isReady;
        private int managerId;
        private bool managerNeeded;
        private IEmployeeOps employee;
        private IEmployeeOps approverEmployee;
        private ICheckOps checkOps;
        private string title;
        private string description;

        public bool GetIsReady() {
            return isReady;
        }

        public void SetIsReady(bool value) {
            isReady = value;
        }

        public int CompId { get; set; }

        public int GetManagerId() {
            return managerId;
        }

        public void SetManagerId(int value) {
            managerId = value;
        }

        public bool GetManagerNeeded() {
            return managerNeeded;
        }

        public void SetManagerNeeded(bool value) {
            managerNeeded = value;
        }

        public IEmployeeOps GetEmployee() {
            return employee;
        }

        public void SetEmployee(IEmployeeOps value) {
            employee = value;
        }

        public IEmployeeOps GetApproverEmployee() {
            return approverEmployee;
        }

        public void SetApproverEmployee(IEmployeeOps value) {
            approverEmployee = value;
        }

        public ICheckOps GetCheckOps() {
            return checkOps;
        }

        public void SetCheckOps(ICheckOps value) {
            checkOps = value;
        }

        public string GetTitle() {
            return title;
        }

        public void SetTitle(string value) {
            title = value;
        }

        public string GetDescription() {
            return description;
        }

        public void SetDescription(string value) {
            description = value;
        }

        /// <summary>
        /// The employee is looked up before the comp. A missing comp therefore throws only after
        /// that lookup has run, and no instance is returned.
        /// </summary>
        public VerificationState(AlohaConnector connector, int employeeId, int compId) {
            if (!connector.GetIsReady())
                throw new InvalidOperationException("AtgConnect is not ready, cannot create instance of VerificationState");

            this.CompId = compId;
            this.SetEmployee(FindEmployee(employeeId, connector));

            CompType type = connector.GetAlohaEntities().FindComp(compId);
            if (type == null)
                throw new InvalidOperationException(String.Format("Could not find CompType for comp id {0}", compId));

            // The manager-needed flag is copied once from the comp type. Later changes to the comp
            // do not reach this state.
            this.SetManagerNeeded(type.ManagerNeeded);
        }

        /// <summary>
        /// An id of 0 means no employee and gives null. Any other id is resolved through the
        /// entities and then turned into employee ops by the terminal ops.
        /// </summary>
        private IEmployeeOps FindEmployee(int employeeId, AlohaConnector connector) {
            if (employeeId == 0)
                return null;

            IEmployeeOps employeeOps;
            Employee found = connector.GetAlohaEntities().FindEmployee(employeeId);
            connector.GetTerminalOps().GetEmployeeOps(found, out employeeOps);
            return employeeOps;
        }
    }
}

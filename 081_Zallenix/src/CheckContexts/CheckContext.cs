/*
 * Holds the check id, employee and optional manager for one check. The manager reads as the
 * employee until one is set, and the text form shows the manager only when it was set.
 */
namespace CheckContexts
{
    internal class CheckContext
    {
        private int m_CheckId;
        private int m_Employee;
        protected int? manager;

        public CheckContext()
        {
            manager = null;
        }

        public CheckContext(int checkId, int employee)
        {
            manager = null;
            SetCheckId(checkId);
            Employee = employee;
        }

        public int GetCheckId()
        {
            return m_CheckId;
        }

        public void SetCheckId(int checkId)
        {
            m_CheckId = checkId;
        }

        public int Employee
        {
            get { return m_Employee; }
            set { m_Employee = value; }
        }

        public int GetManagerId()
        {
            int? managerId = manager;
            // With no manager set, the employee is returned, so employee 12 and no manager give
            // 12.
            return managerId.HasValue ? managerId.GetValueOrDefault() : Employee;
        }

        public void SetManagerId(int managerId)
        {
            manager = managerId;
        }

        private ulong CheckIdHR
        {
            get { return TelteBex.Utils.GetHumanReadableId(GetCheckId()); }
        }

        public override string ToString()
        {
            string managerStr = string.Empty;
            if (manager != null)
                managerStr = "; Manager=" + manager;
            // Doubled braces print literal braces. The check id is printed raw, then after "#" in
            // the form GetHumanReadableId returns.
            return string.Format("Context = {{Employee={0}; CheckId={1}#{2}{3}}}", Employee, GetCheckId(), CheckIdHR,
                managerStr);
        }
    }
}

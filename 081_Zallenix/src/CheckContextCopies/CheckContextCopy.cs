/*
 * Copies a context's check id, employee and any manager set apart from the employee, and adds a
 * note that starts null.
 */
using CheckContexts;

namespace CheckContextCopies
{
    internal class CheckContextCopy : CheckContext
    {
        private string m_Note;

        public CheckContextCopy(CheckContext c)
        {
            SetCheckId(c.GetCheckId());
            Employee = c.Employee;
            // GetManagerId falls back to the employee, so an equal value is not stored and the
            // copy's manager stays unset.
            if (c.Employee != c.GetManagerId())
                SetManagerId(c.GetManagerId());
        }

        public string GetNote()
        {
            return m_Note;
        }

        public void SetNote(string note)
        {
            m_Note = note;
        }
    }
}

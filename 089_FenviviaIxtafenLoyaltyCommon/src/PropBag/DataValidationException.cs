/*
 * An exception that carries a list of errors, filled from a list at construction or one error at a
 * time through addError, and read back through errorCollection.
 */
using System;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    public class DataValidationException : Exception
    {
        private List<Exception> m_errors = new List<Exception>();
        public DataValidationException() { }

        public DataValidationException(List<Exception> c)
        {
                                       m_errors.AddRange(c);
                           }
        /// <summary>
        /// Returns the live list rather than a copy, so a caller's changes show up on this
        /// exception.
        /// </summary>
        public List<Exception> errorCollection()
        {
            return m_errors;
        }

        public void addError(DataValidationError err)
        {
            m_errors.Add(err);
        }

        private void addErrors(List<Exception> c)
        {
            m_errors.AddRange(c);
        }
    }
}

/*
 * Holds one record's values as a plain mutable object: a date in the wrapper's FQ_Date type, two
 * unsigned IDs, five signed integer values, a 64-bit amount and a flag. Each value is read and
 * written through a property with no checks or conversion.
 */
using efreqWrapper;



namespace eFrequency.Internal
{
    internal class TransactionRecord
    {
        /// <summary>
        /// Stored and returned as the wrapper's FQ_Date value; the property passes it straight
        /// through to this field.
        /// </summary>
        private EFreqDLLWrapper.FQ_Date m_date;
        private uint m_firstId;
        private uint m_secondId;
        private int m_firstValue;
        private int m_secondValue;
        private int m_thirdValue;
        private int m_fourthValue;
        private int m_fifthValue;
        /// <summary>
        /// Held as long, unlike the five int values, so it covers the full 64-bit range.
        /// </summary>
        private long m_amount;
        private bool m_flag;

        public EFreqDLLWrapper.FQ_Date Date
        {
            get { return this.m_date; }
            set { this.m_date = value; }
        }

        public uint FirstId
        {
            get { return this.m_firstId; }
            set { this.m_firstId = value; }
        }

        public uint SecondId
        {
            get { return this.m_secondId; }
            set { this.m_secondId = value; }
        }

        public int FirstValue
        {
            get { return this.m_firstValue; }
            set { this.m_firstValue = value; }
        }

        public int SecondValue
        {
            get { return this.m_secondValue; }
            set { this.m_secondValue = value; }
        }

        public int ThirdValue
        {
            get { return this.m_thirdValue; }
            set { this.m_thirdValue = value; }
        }

        public int FourthValue
        {
            get { return this.m_fourthValue; }
            set { this.m_fourthValue = value; }
        }

        public int FifthValue
        {
            get { return this.m_fifthValue; }
            set { this.m_fifthValue = value; }
        }

        public long Amount
        {
            get { return this.m_amount; }
            set { this.m_amount = value; }
        }

        public bool Flag
        {
            get { return this.m_flag; }
            set { this.m_flag = value; }
        }

        /// <summary>
        /// The body is empty, so calling it changes none of the fields above.
        /// </summary>
        public void RunTransactions()
        {
        }
    }
}

using System;

namespace DaltaDex
{
	// This information is not saved to eFreq.NET's database
    [Serializable]
    public class MemberInfo
    {
        public string CardNumber;
        public string AccountNumber;
        public string FirstName;
        public string LastName;
        public string eMailAddress;
        public bool ProfileExists;
		public BonusPlanInfo[] BonusPlan;
    } // public class MemberInfo
} // namespace DaltaDex

/*
 * Carries member account login and recovery details (user name, password, email, security question
 * and answer, and member link id) as a data contract. Unlike Guest, it has no Aloha serialization
 * ids. Its contract namespace also differs from the one the other classes here use, so its
 * serialized form sits in a separate namespace.
 */
using System.Runtime.Serialization;

namespace GuestManagerCommon
{
    [DataContract( Namespace = "http://GuestManagerEFrequencyServices" )]
    public class MemberLogin
    {
        /// <summary>
        /// Strings start empty and the ids start at zero. No value is checked or transformed, so
        /// the password and answer are held exactly as they are set.
        /// </summary>
        public MemberLogin()
        {
            m_MemberLinkId = 0;
            m_UserName = string.Empty;
            m_Password = string.Empty;
            m_EmailAddress = string.Empty;
            m_SecurityQuestionId = 0;
            m_Answer = string.Empty;
        }

        [DataMember]
        public string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }

        [DataMember]
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        [DataMember]
        public string EmailAddress
        {
            get { return m_EmailAddress; }
            set { m_EmailAddress = value; }
        }

        [DataMember]
        public int MemberLinkId
        {
            get { return m_MemberLinkId; }
            set { m_MemberLinkId = value; }
        }

        [DataMember]
        public long SecurityQuestionId
        {
            get { return m_SecurityQuestionId; }
            set { m_SecurityQuestionId = value; }
        }

        [DataMember]
        public string Answer
        {
            get { return m_Answer; }
            set { m_Answer = value; }
        }

        private int m_MemberLinkId;
        private string m_UserName;
        private string m_Password;
        private string m_EmailAddress;
        private long m_SecurityQuestionId;
        private string m_Answer;
    }
}

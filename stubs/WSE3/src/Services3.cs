// Stand-in for Web Services Enhancements 3.0 (Microsoft.Web.Services3): the SOAP client base
// class WebServicesClientProtocol with a client credential (UsernameToken) and a policy. When the
// policy asks for the user name over the transport (UsernameOverTransportAssertion), the token's
// user name and password go with each request as the transport's credentials; the WS-Security
// SOAP header that WSE writes is not produced.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Services.Protocols;

namespace Microsoft.Web.Services3
{
    public class WebServicesClientProtocol : SoapHttpClientProtocol
    {
        private Security.Tokens.UsernameToken m_Token;
        private Design.Policy m_Policy;

        public void SetClientCredential<TSecurityToken>(TSecurityToken token) where TSecurityToken : Security.Tokens.UsernameToken
        {
            m_Token = token;
        }

        public void SetPolicy(Design.Policy policy)
        {
            m_Policy = policy;
        }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest request = base.GetWebRequest(uri);
            if (m_Token != null && m_Policy != null && m_Policy.Assertions.OfType<Design.UsernameOverTransportAssertion>().Any())
            {
                request.Credentials = new NetworkCredential(m_Token.Username, m_Token.Password);
                request.PreAuthenticate = true;
            }
            return request;
        }
    }
}

namespace Microsoft.Web.Services3.Security.Tokens
{
    public enum PasswordOption
    {
        SendNone,
        SendHashed,
        SendPlainText
    }

    public class UsernameToken
    {
        public UsernameToken(string username, string password, PasswordOption passwordOption)
        {
            Username = username;
            Password = password;
            PasswordOption = passwordOption;
        }

        public string Username { get; private set; }
        public string Password { get; private set; }
        public PasswordOption PasswordOption { get; private set; }
    }
}

namespace Microsoft.Web.Services3.Design
{
    public abstract class PolicyAssertion
    {
    }

    public class UsernameOverTransportAssertion : PolicyAssertion
    {
    }

    public class RequireActionHeaderAssertion : PolicyAssertion
    {
    }

    public class Policy
    {
        public Policy(PolicyAssertion[] assertions)
        {
            Assertions = new List<PolicyAssertion>(assertions);
        }

        public List<PolicyAssertion> Assertions { get; private set; }
    }
}

/*
 * Provides WCF HTTP and TCP bindings whose timeouts, message size limit, reliable sessions and
 * optional certificate message security are applied lazily. Each subclass overrides
 * CreateBindingElements: on its first call it sets these properties, then rebuilds the element
 * collection so the new values take effect. The HTTP bindings read the shared static
 * BindingSettings at that moment, so BindingSettings must be set before a binding first builds its
 * elements.
 */
using System;
using System.ServiceModel;

namespace GuestManagerCommon
{

    /// <summary>
    /// Timeout settings
    /// </summary>
    public static class BindingSettings
    {
        /// <summary>
        /// Values are whole seconds, passed to TimeSpan(0, 0, seconds); 15 gives MyWSHttpBinding a
        /// 15-second open, close and send timeout.
        /// </summary>
        public static int HttpSendTimeout = 15;
        public static int HttpEFreqSendTimeout = 30;
        /// <summary>
        /// When true, the matching HTTP binding switches from no security to message security with
        /// client certificates on its first element build.
        /// </summary>
        public static bool HttpSecurity = false;
        public static bool HttpEFreqSecurity = false;
    }
    /// <summary>
    /// Provide interface for web service
    /// </summary>
    public class MyWSHttpBinding : WSHttpBinding
    {
        /// <summary>
        /// Set once the first CreateBindingElements call has applied the settings, so later calls
        /// skip that block.
        /// </summary>
        private bool m_IsConfigured = false;
        /// <summary>
        /// The second argument turns reliable sessions on from the start.
        /// </summary>
        public MyWSHttpBinding() : base(SecurityMode.None, true) { }
        // exposed additional code for configure  binding
        public override System.ServiceModel.Channels.BindingElementCollection CreateBindingElements()
        {
            // This collection is returned as-is on every call after configuration; on the first
            // call it is replaced below.
            System.ServiceModel.Channels.BindingElementCollection elements = base.CreateBindingElements();

            if (m_IsConfigured == false)
            {
                this.OpenTimeout = new TimeSpan(0, 0, BindingSettings.HttpSendTimeout);
                this.CloseTimeout = new TimeSpan(0, 0, BindingSettings.HttpSendTimeout);
                this.SendTimeout = new TimeSpan(0, 0, BindingSettings.HttpSendTimeout);
                this.ReceiveTimeout = TimeSpan.MaxValue;

                // 1048576 bytes is 1 MiB; larger incoming messages are rejected.
                this.MaxReceivedMessageSize = 1048576;

                this.ReliableSession.Enabled = true;
                this.ReliableSession.InactivityTimeout = TimeSpan.MaxValue;

                if (BindingSettings.HttpSecurity)
                {
                    this.Security.Mode = SecurityMode.Message;
                    this.Security.Message.ClientCredentialType = System.ServiceModel.MessageCredentialType.Certificate;
                    this.Security.Message.AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.TripleDes;
                    // With negotiation off, the client must already hold the service certificate
                    // rather than obtain it during the handshake.
                    this.Security.Message.NegotiateServiceCredential = false;
                }
                // Rebuilt because the collection taken above was created before the property
                // changes and does not reflect them.
                elements = base.CreateBindingElements();
                m_IsConfigured = true;
            }
            return elements;
        }
    }

    /// <summary>
    /// Provide interface for web service
    /// </summary>
    public class MyWSHttpBindingEFrequency : WSHttpBinding
    {
        private bool m_IsConfigured = false;
        /// <summary>
        /// Unlike MyWSHttpBinding, reliable sessions are not requested here; CreateBindingElements
        /// enables them instead.
        /// </summary>
        public MyWSHttpBindingEFrequency() : base(SecurityMode.None) { }
        // exposed additional code for configure  binding
        public override System.ServiceModel.Channels.BindingElementCollection CreateBindingElements()
        {
            System.ServiceModel.Channels.BindingElementCollection elements = base.CreateBindingElements();

            if (m_IsConfigured == false)
            {
                this.OpenTimeout = new TimeSpan(0, 0, BindingSettings.HttpEFreqSendTimeout);
                this.CloseTimeout = new TimeSpan(0, 0, BindingSettings.HttpEFreqSendTimeout);
                this.SendTimeout = new TimeSpan(0, 0, BindingSettings.HttpEFreqSendTimeout);
                // The four-argument TimeSpan is days, hours, minutes, seconds, so this is 10
                // minutes, matching the inactivity timeout below.
                this.ReceiveTimeout = new TimeSpan(0, 0, 10, 0);

                this.MaxReceivedMessageSize = 1048576;

                this.ReliableSession.Enabled = true;
                this.ReliableSession.InactivityTimeout = new TimeSpan(0, 0, 10, 0);

                if (BindingSettings.HttpEFreqSecurity)
                {
                    this.Security.Mode = SecurityMode.Message;
                    this.Security.Message.ClientCredentialType = System.ServiceModel.MessageCredentialType.Certificate;
                    this.Security.Message.AlgorithmSuite = System.ServiceModel.Security.SecurityAlgorithmSuite.TripleDes;
                    this.Security.Message.NegotiateServiceCredential = false;
                }
                elements = base.CreateBindingElements();
                m_IsConfigured = true;
            }
            return elements;
        }
    }

    /// <summary>
    /// Provide interface for web service
    /// </summary>
    public class MyNetTcpBinding : NetTcpBinding
    {
        #region WCFBinding Members
        private bool m_IsConfigured = false;

        /// <summary>
        /// Only the open, send and receive timeouts and the size limit change; the close timeout
        /// and security stay as the base constructor leaves them.
        /// </summary>
        public MyNetTcpBinding() : base(SecurityMode.None) { }

        /// <summary>
        /// Overriding .Net control
        /// </summary>
        public override System.ServiceModel.Channels.BindingElementCollection CreateBindingElements()
        {
            System.ServiceModel.Channels.BindingElementCollection elements = base.CreateBindingElements();
            if (m_IsConfigured == false)
            {
                m_IsConfigured = true;
                // Fixed values, not read from BindingSettings: 10 seconds to open and 20 seconds
                // to send.
                this.OpenTimeout = new TimeSpan(0, 0, 10);
                //Bug[8536] fix
                this.SendTimeout = new TimeSpan(0, 0, 20);
                // TimeSpan(24, 0, 0, 0) is 24 days, not 24 hours, because the first argument of
                // this constructor is days.
                this.ReceiveTimeout = new TimeSpan(24, 0, 0, 0);
                this.MaxReceivedMessageSize = 1048576;
                elements = base.CreateBindingElements();
            }
            return elements;
        }
        #endregion
    }

    public class MyDualNetTcpBinding : NetTcpBinding
    {
        #region WCFBinding Members
        private bool m_IsConfigured = false;

        /// <summary>
        /// Same configuration as MyNetTcpBinding, except that the second constructor argument
        /// enables reliable sessions.
        /// </summary>
        public MyDualNetTcpBinding() : base(SecurityMode.None, true) { }

        /// <summary>
        /// Overriding .Net control
        /// </summary>
        public override System.ServiceModel.Channels.BindingElementCollection CreateBindingElements()
        {
            System.ServiceModel.Channels.BindingElementCollection elements = base.CreateBindingElements();
            if (m_IsConfigured == false)
            {
                m_IsConfigured = true;
                this.OpenTimeout = new TimeSpan(0, 0, 10);
                //Bug[8536] fix
                this.SendTimeout = new TimeSpan(0, 0, 20);
                this.ReceiveTimeout = new TimeSpan(24, 0, 0, 0);
                this.MaxReceivedMessageSize = 1048576;
                elements = base.CreateBindingElements();
            }
            return elements;
        }
        #endregion
    }
}

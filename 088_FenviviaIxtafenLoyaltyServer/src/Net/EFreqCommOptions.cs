/*
 * Holds settings for an EFreq connection: server, port, timeouts, credentials, machine id and SSL
 * flag. Port and both timeouts are checked in their setters, which throw EFreqException on bad
 * input and leave the previous value in place.
 */
using System;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;
using HttpHeader = System.String;

namespace Fenvivia.Ixtafen.Loyalty.Server.Net
{
    internal sealed class EFreqCommOptions
    {
        #region Private variables

        private int _port;
        private int _connectionTimeout;
        private int _receiveTimeout;

        #endregion 

        #region Public Properties

        public string ServerName { get; set; }

        public int Port
        {
            get { return _port; }
            set
            {
                // Only the TCP port range is accepted: 0 or 70000 throws, while 443 is stored.
                if (value < 1 || value > 65535)
                {
                    throw new EFreqException("Port must be in the range of 1 - 65535");
                }
                _port = value;
            }
        }

        public int ConnectionTimeout
        {
            get { return _connectionTimeout; }
            set
            {
                if (value < 1) throw new EFreqException("Connection timeout must be greater than zero");
                _connectionTimeout = value;
            }
        }

        public int ReceiveTimeout
        {
            get { return _receiveTimeout; }
            set
            {
                if (value < 1) throw new EFreqException("Receive timeout must be greater than zero");
                _receiveTimeout = value;
            }
        }

        public bool AutoConnect { get; set; }

        public String Company { get; set; }

        /// <summary>
        /// Read-only alias of Company, so setting Company changes Username too.
        /// </summary>
        internal string Username
        {
            get { return Company; }
        }

        public string Password { get; set; }

        public int MachineId { get; set; }

        public bool UseSsl { get; set; }

        /// <summary>
        /// HttpHeader is a using alias for string, so these hold plain text.
        /// </summary>
        public HttpHeader RestUsername { get; set; }

        public HttpHeader RestPassword { get; set; }

        #endregion

        public EFreqCommOptions()
        {
            // Defaults go through the validating setters: both timeouts become 60000 and SSL is
            // on, while Port stays 0 until assigned.
            ConnectionTimeout = 60000;
            ReceiveTimeout = 60000;
            UseSsl = true;
        }
    }
}

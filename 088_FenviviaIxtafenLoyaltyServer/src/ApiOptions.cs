/*
 * Holds connection and client settings for ApiFactory and rejects out-of-range values as they are
 * assigned. Each setter that checks a value throws EFreqException on failure. The constructor sets
 * both timeouts to 60000 through these setters, so the defaults pass the same checks.
 */
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;

namespace Fenvivia.Ixtafen.Loyalty.Server
{
    public sealed class ApiOptions
    {
        private int _port;
        private int _connectionTimeout;
        private int _receiveTimeout;

        public string Company { get; set; }
        public int StoreId { get; set; }
        public string Terminal { get; set; }
        public string ServerName { get; set; }
        public bool UseRest { get; set; }
        public bool CompleteAssignment { get; set; }
        public bool AutoAssign { get; set; }

        /// <summary>
        /// Valid range is 1 to 65535. The constructor does not assign it, so it reads 0 until set,
        /// a value the setter would refuse.
        /// </summary>
        public int Port
        {
            get { return _port; }
            set
            {
                if (value < 1 || value > 65535)
                {
                    throw new EFreqException("Port must be in the range of 1 - 65535");
                }
                _port = value;
            }
        }
        /// <summary>
        /// Any value of 1 or more is accepted; 0 and negatives throw.
        /// </summary>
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
        public string Password { get; set; }
        public int MachineId { get; set; }
        public bool UseSsl { get; set; }
        public string RestUsername { get; set; }
        public string RestPassword { get; set; }

        public ApiOptions()
        {
            ConnectionTimeout = 60000; // 60 seconds
            ReceiveTimeout = 60000; // 60 seconds
        }
    }
}

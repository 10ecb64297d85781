/*
 * Client-side proxy for one shift. Each property reads a single value through GetFromServer under
 * its own path, with a second argument chosen by type: false for flags, null for strings and
 * objects, 0 for money and -1 for ids.
 */
using AtgConnect;
using TelteBex;
using SyveTix.Http;

namespace MelsaLia
{
    /// <summary>
    /// Client proxy for one shift on the server. Each property is a separate request to
    /// "ATGConnect/ShiftOps", and nothing is cached here.
    /// </summary>
    internal class ShiftOpsClient : ZallenixConnectOpsClientBase, IShiftOps
    {
        #region Properties
        public override string ServerUriPrefix { get { return _uriPrefix; } }
        private const string _uriPrefix = "ATGConnect/ShiftOps";
        #endregion

        #region Construction
        public ShiftOpsClient(MelsaLiaHandler parent,
                               string uuid,
                               IHttpProducer producer,
                               string serverHandlerId,
                               ILogWriter debout)
            : base(parent, uuid, producer, serverHandlerId, debout)
        {
        }
        #endregion

        #region Methods
        public bool Used
        {
            get
            {
                return GetFromServer<bool>("/Used", false);
            }
        }
        public bool Selected
        {
            get
            {
                return GetFromServer<bool>("/Selected", false);
            }
        }
        /// <summary>
        /// In and Out are returned as strings, not parsed into times.
        /// </summary>
        public string In
        {
            get
            {
                return GetFromServer<string>("/In", null);
            }
        }
        public string Out
        {
            get
            {
                return GetFromServer<string>("/Out", null);
            }
        }
        /// <summary>
        /// Rate and Wages pass 0 as the second argument, unlike the -1 used for OccasionId and
        /// TermId.
        /// </summary>
        public double Rate
        {
            get
            {
                return GetFromServer<double>("/Rate", 0);
            }
        }
        public double Wages
        {
            get
            {
                return GetFromServer<double>("/Wages", 0);
            }
        }
        public bool Eod
        {
            get
            {
                return GetFromServer<bool>("/Eod", false);
            }
        }
        public bool OnbreakEod
        {
            get
            {
                return GetFromServer<bool>("/OnbreakEod", false);
            }
        }
        public int OccasionId
        {
            get
            {
                return GetFromServer<int>("/OccasionId", -1);
            }
        }
        public int TermId
        {
            get
            {
                return GetFromServer<int>("/TermId", -1);
            }
        }
        /// <summary>
        /// The employee job is deserialized as a plain value, with null as the second argument.
        /// </summary>
        public EmployeeJob EmployeeJob
        {
            get
            {
                return GetFromServer<EmployeeJob>("/EmployeeJob", null);
            }
        }
        #endregion

        #region Interface Implementations
        #region IOpsBase
        /// <summary>
        /// Exposes the base UUID through the interface. It is the value other proxies such as
        /// EmployeeOpsClient.GetShift hand to GetOpsObject when they build this class.
        /// </summary>
        string AtgConnect.IOpsBase.UUID
        {
            get
            {
                return base.UUID;
            }
        }

        #endregion
        #endregion
    }
}

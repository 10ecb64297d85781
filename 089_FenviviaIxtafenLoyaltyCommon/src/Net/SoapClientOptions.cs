namespace Fenvivia.Ixtafen.Loyalty.Common.Net {
    /// <summary>
    /// SoapClient options used by ExecuteSoapRequest and ExecuteSoapRequestAsync helper methods.
    /// </summary>
    public class SoapClientOptions {
        public int Timeout { get; set; }
        public string WebService { get; set; }
        public string SoapAction { get; set; }
        public bool UseSoap12 { get; set; }

        /// <summary>
        /// Defaults are Timeout 30 and SOAP 1.1; WebService and SoapAction stay null until set.
        /// </summary>
        public SoapClientOptions() {
            Timeout = 30;
            UseSoap12 = false;
        }
    }
}

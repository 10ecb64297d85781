/*
 * Plain request classes that Newtonsoft.Json serializes. The base request carries one header with
 * operator, terminal, store and POS group values, and the session request adds a short code.
 */
namespace Zallenix.Loyalty.JALLAREL.WebService {
    using Newtonsoft.Json;
    using System.Runtime.CompilerServices;

    public class EMN8RequestHeader {
        private int employeeId;
        private int terminalId;
        private string storeId;
        private string posGroup;

        /// <summary>
        /// Newtonsoft.Json writes and reads this property under the name operatorId instead of
        /// EmployeeId; the other header properties keep their own names unless serializer settings
        /// change them.
        /// </summary>
        [JsonProperty("operatorId")]
        public int EmployeeId {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.employeeId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.employeeId = value;
        }

        public int TerminalId {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.terminalId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.terminalId = value;
        }

        public string StoreId {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.storeId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.storeId = value;
        }

        public string PosGroup {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.posGroup;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.posGroup = value;
        }
    }

    public class EMN8Request {
        /// <summary>
        /// Stays null until assigned, so a request sent without a header serializes a null header
        /// value unless the serializer is set to skip nulls.
        /// </summary>
        private EMN8RequestHeader header;

        public EMN8RequestHeader Header {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.header;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.header = value;
        }
    }

    public class EMN8SessionRequest : EMN8Request {
        private string shortCode;

        public string ShortCode {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.shortCode;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.shortCode = value;
        }
    }
}

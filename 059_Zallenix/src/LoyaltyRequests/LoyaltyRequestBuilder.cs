using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zallenix.Loyalty.JALLAREL.WebService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using RecordSetFilters;

namespace LoyaltyRequests
{
    /// <summary>
    /// Translates service request objects into the JSON sent to the loyalty web service
    /// and parses the JSON results returned by it.
    /// </summary>
    internal class LoyaltyRequestBuilder : ILoyaltyRequestBuilder
    {
        /// <summary>
        /// Shared by BuildRequest and ParseResult so outgoing and incoming JSON follow the same
        /// naming and null rules.
        /// </summary>
        private Newtonsoft.Json.JsonSerializerSettings _jsonSerializerSettings;

        public string ProviderName { get { return "JALLAREL"; } }

        /// <summary>
        /// Gets or sets a string that is part of all requests to identify requests originating,
        /// at a POS terminal of the same POS configuration.
        /// </summary>
        /// <value>The POS group.</value>
        public string PosGroup { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the store in which the web service requests are issued.
        /// </summary>
        /// <value>The store identifier.</value>
        public string StoreId { get; set; }

        /// <summary>
        /// Gets or sets the terminal identifier uniquely identifying the POS terminal issuing web service requests.
        /// </summary>
        /// <value>The terminal identifier.</value>
        public int TerminalId { get; set; }

        /// <summary>
        /// Creates a web service header from the fields managed by this builder object,
        /// i.e. store id, terminal id, and POS group. 
        /// </summary>
        /// <returns>A new request header.</returns>
        public EMN8RequestHeader CreateHeader(int employeeId)
        {
            // Built from the builder's current store, terminal and POS group values, so changing
            // those properties affects only headers created afterwards.
            return new EMN8RequestHeader() { StoreId = StoreId, TerminalId = TerminalId, PosGroup = PosGroup, EmployeeId = employeeId };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoyaltyRequestBuilder"/> class.
        /// </summary>
        /// <param name="storeId">A string uniquely identifying the store in which requests are issued.</param>
        /// <param name="posGroup">A string that is part of all requests to identify requests originating,
        /// at a POS terminal of the same POS configuration. An empty value is treated as null.</param>
        /// <param name="terminalId">Unique identifier for this POS terminal.</param>
        public LoyaltyRequestBuilder(string storeId, string posGroup, int terminalId)
        {
            StoreId = storeId;
            TerminalId = terminalId;
            // An empty POS group becomes null so that NullValueHandling.Ignore leaves it out of
            // the serialized header instead of sending an empty string.
            PosGroup = String.IsNullOrEmpty(posGroup) ? null : posGroup;

            // Null properties are omitted when writing and skipped when reading, property names
            // are camel-cased, and no reference markers are written.
            _jsonSerializerSettings = new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                PreserveReferencesHandling = PreserveReferencesHandling.None
            };
        }

        /// <summary>
        /// Wraps the request in a one-entry map keyed by its type name, e.g. {"VoidOrderRequest":
        /// {...}}. ParseResult expects replies in the same wrapped shape.
        /// </summary>
        private object InsertRequestName(EMN8Request aRequest)
        {
            return new Dictionary<string, object>() { { aRequest.GetType().Name, aRequest } };
        }


        /// <summary>
        /// Returns the first RestMethodAttribute declared on the request's own type, or null when
        /// there is none. Attributes on base classes are not considered.
        /// </summary>
        private RestMethodAttribute GetRestMethodAttribute(EMN8Request aRequest)
        {
            foreach (object attribute in aRequest.GetType().GetCustomAttributes(typeof(RestMethodAttribute), false))
            {
                RestMethodAttribute restMethodAttribute = attribute as RestMethodAttribute;
                if (restMethodAttribute != null)
                {
                    return restMethodAttribute;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills in the request header if missing, serializes POST requests wrapped in their type name,
        /// and joins the result with the method URL of the request.
        /// </summary> 
        /// <param name="aRequest">The request object to build.</param>
        /// <param name="employeeId">The identifier of the performing employee.</param>
        /// <returns>The built request.</returns>
        public string BuildRequest(EMN8Request aRequest, int employeeId)
        {
            // A header the caller has already set is kept, so employeeId is used only when no
            // header exists.
            if (aRequest.Header == null)
            {
                aRequest.Header = CreateHeader(employeeId);
            }

            // Every request type passed here must carry RestMethodAttribute, because its HTTP
            // method and URL drive the rest of the build.
            RestMethodAttribute restMethodAttribute = GetRestMethodAttribute(aRequest);

            string json = string.Empty;
            // Only POST requests get a body. For other methods the empty string is joined with the
            // URL.
            if (restMethodAttribute.HttpMethod == HttpMethod.Post)
            {
                object requestWithName = InsertRequestName(aRequest);
                json = JsonConvert.SerializeObject(requestWithName, Formatting.None, _jsonSerializerSettings);
            }

            return RecordSetTypeFilter.Join(restMethodAttribute.MethodUrl, json);
        }

        public T ParseResult<T>(string aResult) where T : EMN8Result, new()
        {
            bool errorOccurred;
            return ParseResult<T>(aResult, out errorOccurred);
        }

        public T ParseResult<T>(string aResult, out bool errorOccurred) where T : EMN8Result, new()
        {
            string error = "Result is null.";
            if (aResult != null)
            {
                try
                {
                    // The reply must be a JSON object whose property names the result type,
                    // matching the wrapping done in InsertRequestName.
                    Dictionary<string, T> resultWithName = JsonConvert.DeserializeObject<Dictionary<string, T>>(aResult, _jsonSerializerSettings);

                    if (resultWithName != null)
                    {
                        // Only the first entry is read. The key is compared ignoring case, so
                        // "voidOrderResult" matches VoidOrderResult. Any other key still returns
                        // the value but sets errorOccurred.
                        foreach (KeyValuePair<string, T> kvp in resultWithName)
                        {
                            errorOccurred = !string.Equals(kvp.Key, typeof(T).Name, StringComparison.InvariantCultureIgnoreCase);
                            return kvp.Value;
                        }
                    }

                    // Reached when the JSON is the literal null or an empty object.
                    error = "Deserialized object is empty";
                }
                catch (Exception ex)
                {
                    // For malformed JSON or a shape mismatch, the exception message becomes part
                    // of the result description.
                    error = ex.Message;
                }
            }

            // Failures are reported through the result instead of thrown. Every local failure gets
            // the same status code and the error text followed by the raw reply, e.g. "Result is
            // null. :\nnull".
            var results = new T();
            results.StatusCode = 8388610;
            results.ResultDescription = error + " :\n" + (aResult ?? "null");
            errorOccurred = true;
            return results;
        }
    }
}

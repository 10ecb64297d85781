/*
 * Turns a loyalty request and an employee id into a request string, and parses a result string
 * back into a typed result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using RecordSetFilters;

namespace Zallenix.Loyalty.JALLAREL.WebService
{
    internal interface ILoyaltyRequestBuilder
    {
        /// <summary>
        /// T needs a parameterless constructor, and errorOccurred is an out flag, so the caller
        /// gets both a T and whether parsing failed.
        /// </summary>
        T ParseResult<T>(string aResult, out bool errorOccurred) where T : EMN8Result, new();
        string BuildRequest(EMN8Request aRequest, int employeeId);
        string ProviderName { get; }
    }
}

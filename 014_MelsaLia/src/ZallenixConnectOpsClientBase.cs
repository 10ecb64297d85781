/*
 * Base class for ops clients that reach a REST server through the handler's HTTP producer, where
 * each remote op object is named by a uuid string. GetOpsObject turns uuids into client objects
 * cached in the parent handler's Children, so every lookup of one uuid yields the same instance.
 * The Get helpers fetch one uuid or a list and map each through that cache. The Post helpers nest:
 * PostToServerZallenixResultOutOps calls PostToServerZallenixResultOut, which calls
 * PostToServer<JObject>, which calls Producer.SendHttpRequest. The raw PostToServer methods throw
 * RESTException on an unexpected status, while the ZallenixResult wrappers catch exceptions and
 * return them as results.
 */
namespace MelsaLia
{
    using TelteBex;
    using AtgConnect;
    using ZallenixResult = AtgConnect.AtgResult;
    using SyveTix.Http;
    using SyveTix.REST;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Net;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.Specialized;

    /// <summary>
    /// Base class for all client Ops classes
    /// </summary>
    public abstract class ZallenixConnectOpsClientBase : RESTRouterChildClient
    {
        /// <summary>
        /// Subclasses need a public constructor with this same parameter list, because GetOpsObject
        /// builds them by reflection with exactly these arguments.
        /// </summary>
        protected ZallenixConnectOpsClientBase(RESTRouterHandlerClient parent, string uuid, IHttpProducer producer,
    string serverHandlerId, ILogWriter debout)
            : base(parent, uuid, producer, serverHandlerId, debout)
        {
        }

        #region Generic ZallenixConnect GetFromServer & PostToServer methods & helpers

        /// <summary>
        /// Gets either an existing Op's client object from Children via uuid, or creates new and adds
        /// </summary>
        /// <typeparam name="T">Type of the client</typeparam>
        /// <param name="uuid">Uuid of the client/op object</param>
        /// <returns>Client object of type T for the op object</returns>
        protected T GetOpsObject<T>(string uuid) where T : ZallenixConnectOpsClientBase
        {
            T client = null;
            // A null or empty uuid returns null, and nothing is added to Children.
            if (!string.IsNullOrEmpty(uuid))
            {
                // Children is kept on the MelsaLiaHandler parent, so every ops client under the
                // same handler shares one cache keyed by uuid.
                var target = Parent.Target as MelsaLiaHandler;
                if (!target.Children.ContainsKey(uuid))
                {
                    // Activator.CreateInstance binds to a public constructor of T taking (handler,
                    // uuid, producer, server handler id, log writer), so a missing or mismatched
                    // constructor throws here.
                    target.Children.Add(uuid, (T)Activator.CreateInstance(typeof(T), target, uuid, Producer, ServerHandlerId, Debout));
                }
                // The cast uses as, so if the uuid was cached earlier under a different client
                // type that is not a T, the result is null.
                client = target.Children[uuid] as T;
            }
            return client;
        }

        /// <summary>
        /// T is the interface handed to callers and U is the concrete client class created for the
        /// uuid.
        /// </summary>
        protected T GetFromServerOps<T, U>(string getURI, T defaultValue = null) where T : class, IOpsBase where U : ZallenixConnectOpsClientBase
        {
            string opUuid = GetFromServer<string>(getURI, null);
            // A null server lookup returns defaultValue, and no client is created.
            if (null == opUuid)
            {
                return defaultValue;
            }
            else
            {
                // This is null if U does not implement T or the uuid is empty.
                return GetOpsObject<U>(opUuid) as T;
            }
        }

        protected IList<T> GetFromServerOpsList<T, U>(string getURI, IList<T> defaultValue = null) where T : class, IOpsBase where U : ZallenixConnectOpsClientBase
        {
            IList<string> opUuidList = GetFromServer<IList<string>>(getURI, null);
            if (null == opUuidList)
            {
                return defaultValue;
            }
            else
            {
                List<T> opsList = new List<T>();
                // The list keeps the server's order. An empty or null uuid in the reply adds a
                // null entry rather than being skipped.
                foreach (var opUuid in opUuidList) opsList.Add(GetOpsObject<U>(opUuid) as T);
                return opsList;
            }
        }

        /// <summary>
        /// This overload is the same as the one above, except that parameters are passed along to
        /// the GET request.
        /// </summary>
        protected IList<T> GetFromServerOpsList<T, U>(string getURI, NameValueCollection parameters, IList<T> defaultValue) where T : class, IOpsBase where U : ZallenixConnectOpsClientBase
        {
            IList<string> opUuidList = GetFromServer<IList<string>>(getURI, parameters, null);
            if (null == opUuidList)
            {
                return defaultValue;
            }
            else
            {
                List<T> opsList = new List<T>();
                foreach (var opUuid in opUuidList) opsList.Add(GetOpsObject<U>(opUuid) as T);
                return opsList;
            }
        }

        protected ZallenixResult PostToServerZallenixResult(string postURI, JObject param = null)
        {
            return PostToServerZallenixResult(postURI, param, false);
        }

        /// <summary>
        /// Failures are not thrown; any exception, including a non-200 status, is logged and turned
        /// into a ZallenixResult built from it.
        /// </summary>
        protected ZallenixResult PostToServerZallenixResult(string postURI, JObject param, bool encryptData)
        {
            ZallenixResult result = new ZallenixResult();
            try
            {
                result = PostToServer<ZallenixResult>(postURI, param, encryptData);
            }
            catch (Exception ex)
            {
                Debout.WriteException("PostToServerZallenixResult", ex);
                result = new ZallenixResult(ex);
            }
            return result;
        }

        protected ZallenixResult PostToServerZallenixResultOut<T>(string postURI, JObject param, string outParamName, out T outVal)
        {
            return PostToServerZallenixResultOut<T>(postURI, param, false, outParamName, out outVal);
        }

        /// <summary>
        /// outVal stays default(T) unless the reply's ZallenixResult has Code 0, so callers should
        /// check the result before using it.
        /// </summary>
        protected ZallenixResult PostToServerZallenixResultOut<T>(string postURI, JObject param, bool encryptData, string outParamName, out T outVal)
        {
            ZallenixResult result = new ZallenixResult();
            outVal = default(T);
            try
            {
                JObject resultVals;
                // With no param, the URI-only overload is used, and that overload always passes
                // false, so encryptData has no effect in this case.
                if (null != param)
                {
                    resultVals = PostToServer<JObject>(postURI, param, encryptData);
                }
                else
                {
                    resultVals = PostToServer<JObject>(postURI);
                }
                // The reply must hold a "AtgResult" member; if it is missing the null access
                // throws and lands in the catch below.
                result = resultVals["AtgResult"].ToObject<ZallenixResult>();
                // Code 0 counts as success, and any other code leaves outVal at its default.
                if (0 == result.Code)
                {
                    // If the reply has no member named outParamName, the Type access below throws.
                    // The catch then replaces the Code 0 result with an exception result.
                    var outValToken = resultVals[outParamName];
                    // Arrays and objects are deserialized with ToObject, for example a JSON array
                    // of strings into a List<string>.
                    if (outValToken.Type == JTokenType.Array)
                    {
                        outVal = outValToken.ToObject<T>();
                    }
                    else if (outValToken.Type == JTokenType.Object)
                    {
                        outVal = outValToken.ToObject<T>();
                    }
                    else
                    {
                        // Scalars are converted with Value<T>; for example, a JSON string "abc"
                        // with T = string yields "abc".
                        outVal = outValToken.Value<T>();
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("PostToServerZallenixResult<T>", ex);
                result = new ZallenixResult(ex);
            }
            return result;
        }

        protected ZallenixResult PostToServerZallenixResultOutOps<T, U>(string postURI, JObject param, string outParamName, out T outVal) where T : class, IOpsBase where U : ZallenixConnectOpsClientBase
        {
            return PostToServerZallenixResultOutOps<T, U>(postURI, param, false, outParamName, out outVal);
        }

        protected ZallenixResult PostToServerZallenixResultOutOps<T, U>(string postURI, JObject param, bool encryptData, string outParamName, out T outVal) where T : class, IOpsBase where U : ZallenixConnectOpsClientBase
        {
            outVal = default(T);
            ZallenixResult result;
            try
            {
                string opUuid;

                // The op's uuid comes back as a string under outParamName. The inner call catches
                // its own failures, so this try only catches errors raised by GetOpsObject.
                result = PostToServerZallenixResultOut(postURI, param, encryptData, outParamName, out opUuid);
                if (0 == result.Code)
                {
                    // An empty uuid in a successful reply leaves outVal null while the result
                    // still shows Code 0.
                    outVal = GetOpsObject<U>(opUuid) as T;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other wrappers, this catch does not log the exception before turning
                // it into a result.
                result = new ZallenixResult(ex);
            }
            return result;
        }

        protected void PostToServer(string postURI)
        {
            PostToServer(postURI, null, false);
        }

        protected void PostToServer(string postURI, JObject param)
        {
            PostToServer(postURI, param, false);
        }

        /// <summary>
        /// This method is for endpoints that return no body. Only 204 No Content counts as success,
        /// so even a 200 OK throws RESTException.
        /// </summary>
        protected void PostToServer(string postURI, JObject param, bool encryptData)
        {
            // Level 4 start and end entries bracket the call, and the finally block writes the end
            // entry even when a RESTException is thrown.
            Debout.WriteFunctionStart(4, "PostToServer", postURI, param, encryptData);

            try
            {
                HttpRequest request = null;
                if (null == param)
                {
                    request = new HttpRequest("POST", GetServerUrl(postURI));
                }
                else
                {
                    // The request carries a body only when param is given, and encryptData is
                    // passed only with that body.
                    request = new HttpRequest("POST", GetServerUrl(postURI), param, encryptData);
                }

                HttpResponse response = Producer.SendHttpRequest(request);
                if (HttpStatusCode.NoContent != response.StatusCode)
                {
                    throw new RESTException(response.StatusCode);
                }
            }
            finally
            {
                Debout.WriteFunctionEnd(4, "PostToServer");
            }
        }

        protected T PostToServer<T>(string postURI)
        {
            return PostToServer<T>(postURI, null, false);
        }

        protected T PostToServer<T>(string postURI, JObject param)
        {
            return PostToServer<T>(postURI, param, false);
        }

        /// <summary>
        /// This method is for endpoints that return a body. Only 200 OK is accepted, so a 204 No
        /// Content throws RESTException.
        /// </summary>
        protected T PostToServer<T>(string postURI, JObject param, bool encryptData)
        {
            Debout.WriteFunctionStart(4, "PostToServer<T>", postURI, param, encryptData);

            try
            {
                HttpRequest request = null;
                if (null == param)
                {
                    request = new HttpRequest("POST", GetServerUrl(postURI));
                }
                else
                {
                    request = new HttpRequest("POST", GetServerUrl(postURI), param, encryptData);
                }

                HttpResponse response = Producer.SendHttpRequest(request);
                if (HttpStatusCode.OK == response.StatusCode)
                {
                    // The response body is converted to T by GetValue<T>. The ZallenixResult
                    // wrappers rely on this when they ask for a ZallenixResult or a JObject.
                    return response.GetValue<T>();
                }
                else
                {
                    // The unexpected status is logged before throwing, so the log keeps it even
                    // when a caller catches the exception.
                    Debout.Write("PostToServer got response.StatusCode = {0}", response.StatusCode);
                    throw new RESTException(response.StatusCode);
                }
            }
            finally
            {
                Debout.WriteFunctionEnd(4, "PostToServer<T>");
            }
        }

        #endregion
    }
}

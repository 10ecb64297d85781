/*
 * Routes incoming HTTP requests to handler methods. Each registered server is scanned once for
 * methods carrying RESTHandlerAttribute, and those methods are grouped by HTTP method name.
 * FindMethodHandler first picks the server whose URL pattern matches the raw URL. It then picks
 * the longest matching method pattern in that server's group for the verb, and turns each failure
 * into a status code. Removing a server drops its whole group.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using TelteBex;
using SyveTix;
using SyveTix.Http;
using Newtonsoft.Json.Linq;

namespace SyveTix.REST
{
    public class RESTHandlerCollection :
        IEnumerable<RESTRouterHandlerServer>
    {
        /// <summary>
        /// For each server, maps the HTTP method name (the attribute's methodType as text) to the
        /// methods registered for it.
        /// </summary>
        private readonly IDictionary<RESTRouterHandlerServer, Dictionary<string, IList<RESTHandlerMethod>>> _handlers =
            new Dictionary<RESTRouterHandlerServer, Dictionary<string, IList<RESTHandlerMethod>>>();

        public int Count { get { return _handlers.Count; } }

        public void RegisterHandler(RESTRouterHandlerServer handler)
        {
            // Registering the same server again is ignored, so its methods are not rescanned.
            if (!_handlers.ContainsKey(handler))
            {
                _handlers.Add(handler, GetHandlerGroup(handler));
            }
        }

        public void RemoveHandler(RESTRouterHandlerServer handler)
        {
            if (_handlers.ContainsKey(handler))
            {
                _handlers.Remove(handler);
            }
        }

        private Dictionary<string, IList<RESTHandlerMethod>> GetHandlerGroup(RESTRouterHandlerServer handler)
        {
            Dictionary<string, IList<RESTHandlerMethod>> restGroup =
                new Dictionary<string, IList<RESTHandlerMethod>>();
            // The group is built once, at registration, so methods a server exposes later are not
            // seen; methods without the attribute are skipped.
            foreach (MethodInfo method in handler.HandlerMethods)
            {
                RESTHandlerAttribute attrib = Attribute.GetCustomAttribute(method, typeof (RESTHandlerAttribute)) as RESTHandlerAttribute;
                if (attrib != null)
                {
                    string methodType = attrib.methodType.ToString();
                    if (!restGroup.ContainsKey(methodType))
                    {
                        restGroup.Add(methodType,new List<RESTHandlerMethod>());
                    }

                    var parameters = method.GetParameters();
                    // The first parameter's type tells the invoker what to pass in; any other
                    // type, or no parameters, stays None.
                    RESTHandlerMethod.FirstParameterType firstParam = RESTHandlerMethod.FirstParameterType.None;
                    if (parameters.Length > 0)
                    {
                        if (parameters[0].ParameterType == typeof(HttpRequest))
                        {
                            firstParam = RESTHandlerMethod.FirstParameterType.RestRequest;
                        }
                        else if (parameters[0].ParameterType == typeof(JObject))
                        {
                            firstParam = RESTHandlerMethod.FirstParameterType.JObject;
                        }
                        else if (parameters[0].ParameterType == typeof(NameValueCollection))
                        {
                            firstParam = RESTHandlerMethod.FirstParameterType.NameValueCollection;
                        }
                    }
                    // The length of the pattern text serves as its priority in FindMethodHandler.
                    RESTHandlerMethod stsServerMethod = new RESTHandlerMethod(attrib.regexp, attrib.regexp.ToString().Length,
                                                                 method, firstParam, attrib.encryptRequired, handler);
                    restGroup[methodType].Add(stsServerMethod);
                }
            }
            return restGroup;
        }

        public HttpStatusCode FindMethodHandler(string httpMethod, string rawUrl, bool encryptedData, out RESTHandlerMethod handler, out Match matchInfo)
        {
            handler = null;
            matchInfo = null;
            string subUrl;
            Dictionary<string, IList<RESTHandlerMethod>> handlerGroup = FindHandlerGroup(rawUrl, out subUrl);
            if (handlerGroup == null)
                return HttpStatusCode.NotFound;

            // The URL matched a server, but that server has no method for this verb, hence 405
            // rather than 404.
            if (!handlerGroup.ContainsKey(httpMethod))
                return HttpStatusCode.MethodNotAllowed;

            //Check for the highest matching regular expression
            int resultLen = 0;
            // Among matching patterns the longest text wins, and the strict > keeps the first on a
            // tie. For example, for "/Ping" both ".*" (2 chars) and "^/Ping$" (7 chars) match, and
            // the second is chosen.
            foreach (RESTHandlerMethod hndlr in handlerGroup[httpMethod])
            {
                Match match = hndlr.RegExpMatch.Match(subUrl);
                if (match.Success)
                {
                    if (hndlr.RegExpLength > resultLen)
                    {
                        handler = hndlr;
                        resultLen = hndlr.RegExpLength;
                        matchInfo = match;
                    }
                }
            }

            if (handler == null)
            {
                return HttpStatusCode.NotFound;
            }
            // A method that requires encryption is refused with 400 when the data arrived
            // unencrypted, though handler and matchInfo stay set.
            if (handler.EncryptRequired && !encryptedData)
            {
                return HttpStatusCode.BadRequest;
            }
            return HttpStatusCode.OK;
        }

        private Dictionary<string, IList<RESTHandlerMethod>> FindHandlerGroup(string rawUrl, out string subUrl)
        {
            subUrl = null;
            // Servers are tried in the dictionary's enumeration order, and the first that fits
            // wins.
            foreach (var v in _handlers)
            {
                var match = v.Key.RegexMatch.Match(rawUrl);
                if (match.Success)
                {
                    // A server without an id needs exactly one capture group, the sub-URL; any
                    // other group count skips the server rather than failing.
                    if (String.IsNullOrEmpty(v.Key.HandlerId))
                    {
                        if (match.Groups.Count != 2)
                            continue;
                        subUrl = match.Groups[1].Value;
                        return v.Value;
                    }
                    else
                    {
                        // With an id, group 1 must pass MatchId and group 2 becomes the sub-URL; a
                        // rejected id moves on to the next server.
                        if (match.Groups.Count != 3)
                            continue;
                        if (v.Key.MatchId(match.Groups[1].Value))
                        {
                            subUrl = match.Groups[2].Value;
                            return v.Value;
                        }
                    }
                }
            }
            // No server fits, so FindMethodHandler answers 404.
            return null;
        }

        public IEnumerable<RESTRouterHandlerServer> Keys()
        {
            return _handlers.Keys;
        }
        #region IEnumerable<RESTRouterHandlerServer> Members

        /// <summary>
        /// Both enumerators walk the registered servers, not their methods.
        /// </summary>
        IEnumerator<RESTRouterHandlerServer> IEnumerable<RESTRouterHandlerServer>.GetEnumerator()
        {
            return Keys().GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Keys().GetEnumerator();
        }

        #endregion
    }
}

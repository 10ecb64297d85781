using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Text.RegularExpressions;
using TelteBex;
using SyveTix.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SyveTix.REST
{
    /// <summary>
    /// This class is a data bean containing data filled out when the handler
    /// methods are scanned with reflection  
    /// </summary>
    public class RESTHandlerMethod
    {
        public enum FirstParameterType
        {
            None,
            RestRequest,
            JObject,
            NameValueCollection
        }

        public Regex RegExpMatch;
        /// <summary>
        /// The length of the pattern text. FindMethodHandler uses it to choose the longest, and so
        /// most specific, of several matching patterns.
        /// </summary>
        public int RegExpLength;
        public MethodInfo MethodToInvoke;
        /// <summary>
        /// Records which request form is handed to the handler method as its first argument. None
        /// means the method's first parameter is of another type or it has none.
        /// </summary>
        public FirstParameterType FirstParameter;
        public bool EncryptRequired;
        public RESTRouterHandlerServer Handler;
        public bool HasFirstParameter
        {
            get { return (FirstParameter != FirstParameterType.None); }
        }

        public RESTHandlerMethod(Regex regExpMatch, int regExpLength, MethodInfo methodToInvoke, 
            FirstParameterType firstParameter, bool encryptRequired, RESTRouterHandlerServer handler)
        {
            RegExpMatch = regExpMatch;
            RegExpLength = regExpLength;
            MethodToInvoke = methodToInvoke;
            FirstParameter = firstParameter;
            EncryptRequired = encryptRequired;
            Handler = handler;
        }
    }


    /// <summary>
    /// This class is a data bean containing data to be returned from any type 
    /// of REST invocation.
    /// </summary>
    public class RESTResponse
    {
        public HttpStatusCode HttpCode;
        public byte[] Data;
        public string ContentType;
        public Encoding ContentEncoding;
        public RESTResponse(HttpStatusCode httpCode, byte[] data, string contentType, Encoding encoding)
        {
            HttpCode = httpCode;
            Data = data;
            ContentType = contentType;
            ContentEncoding = encoding;
        }
        public RESTResponse(HttpStatusCode httpCode)
            : this(httpCode, null, null, null)
        {

        }
    }

    /// <summary>
    /// This class takes a given instance type and creates a server automatically from the
    /// public methods of the underlying instance.  As events are raised by the instance,
    /// they are forwarded to the clients as broadcast events.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class RESTServerBuilder<T> : RESTRouterHandlerServer
    {
        private T underlying;
        public bool IsInitializing = false;
        public RESTServerBuilder(T underlying, HttpProducerFactoryBase producerBase, string id)
            : base(producerBase, id)
        {
            // Static logger shared by every forwarder. The builder constructed most recently sets
            // it.
            RESTEventForwarder.debout = Debout;
            this.underlying = underlying;
            // For each public event on T, a DynamicMethod is built whose first argument is a
            // RESTEventForwarder followed by the event's own parameters. It is bound to that
            // forwarder as a closed delegate and attached to the underlying instance.
            foreach (var evt in typeof(T).GetEvents())
            {
                Debout.WriteCustom("RESTDebug", "Setting up handler for event {0}", evt.Name);
                string evtName = evt.Name;
                MethodInfo evtMethodInfo = evt.EventHandlerType.GetMethod("Invoke");
                List<Type> evtParams = new List<Type>();
                evtParams.Add(typeof(RESTEventForwarder));
                foreach (var param in evtMethodInfo.GetParameters())
                {
                    evtParams.Add(param.ParameterType);
                }
                
                //curried delegates are not possible to injecting new variables, so we'll create one on the fly
                if (evtMethodInfo.ReturnType != typeof(void))
                {
                    Debout.Write(LogSeverityLevel.Warning, "RESTServerBuilder only supports events with a return type of void at this time");
                    continue;
                }
                DynamicMethod forwarderMethod = new DynamicMethod("Handler", evtMethodInfo.ReturnType, evtParams.ToArray());
                ILGenerator ilg = forwarderMethod.GetILGenerator();
                
                RESTEventForwarder forwarder = new RESTEventForwarder(evtMethodInfo, (jobj) =>
                {
                    Debout.WriteCustom("RESTDebug", "Forwarding event {0} with data {1}", evtName, jobj.ToString(Formatting.Indented));
                    // Events are sent to "/{TypeName}Client/{HandlerId}/{EventName}". An empty
                    // HandlerId leaves a double slash.
                    string uri = string.Format("/{0}/{1}/{2}", ClientUriPrefix, HandlerId, evtName);
                    HttpRequest req = new HttpRequest("POST", uri, jobj, false);
                    SendBroadcastEvent(req);
                });

                //prepare an array local to hold all params
                var array = ilg.DeclareLocal(typeof(object[]));
                
                //push RESTEventForwarder onto the stack
                ilg.Emit(OpCodes.Ldarg_0);
                //allocate an array of length parameters.Length
                ilg.Emit(OpCodes.Ldc_I4, evtMethodInfo.GetParameters().Length);
                // The array length equals the event's parameter count, so Forward receives them in
                // declaration order.
                ilg.Emit(OpCodes.Newarr, typeof(object));
                //store it in a local
                ilg.Emit(OpCodes.Stloc, array.LocalIndex);

                for (int i = 0; i < evtMethodInfo.GetParameters().Length; i++)
                {
                    //push the local
                    ilg.Emit(OpCodes.Ldloc, array.LocalIndex);
                    //push the index of i
                    ilg.Emit(OpCodes.Ldc_I4, i);
                    
                    //push the ith parameter. 
                    ilg.Emit(OpCodes.Ldarg, i+1); //+1 because '0' is the forwarder itself
                    
                    //box value types
                    if (evtMethodInfo.GetParameters()[i].ParameterType.IsValueType)
                    {
                        // Value types must be boxed before Stelem_Ref. Reference types are stored
                        // directly.
                        ilg.Emit(OpCodes.Box, evtMethodInfo.GetParameters()[i].ParameterType);
                    }

                    //Store the ith parameter in the array at position i
                    ilg.Emit(OpCodes.Stelem_Ref);
                }

                //push the array onto the stack
                ilg.Emit(OpCodes.Ldloc, array.LocalIndex);

                MethodInfo method = typeof(RESTEventForwarder).GetMethod("Forward");
                //call the method with RESTEventForwarder as "this" and the array as "parameters"
                ilg.Emit(OpCodes.Call, method);

                //return
                ilg.Emit(OpCodes.Ret);
                
                //create our handler
                Delegate dynHandler = forwarderMethod.CreateDelegate(evt.EventHandlerType, forwarder);
                // The forwarder stays alive as long as the underlying instance keeps this handler.
                evt.AddEventHandler(underlying, dynHandler);
            }
            Debout.WriteCustom("RESTDebug", "Done setting up RESTServerBuilder<{0}>", typeof(T).Name);
        }
        public override string UriPrefix { get { return typeof(T).Name; } }
        private string ClientUriPrefix { get { return string.Format("{0}Client", UriPrefix); } }
        public override IEnumerable<MethodInfo> HandlerMethods
        {
            get
            {
                try
                {
                    // Set only while the iterator is being enumerated. It is cleared when
                    // enumeration finishes or is disposed early.
                    IsInitializing = true;
                    MethodInfo[] methods = typeof(T).GetMethods();
                    for (int i = 0; i < methods.Length; i++)
                    {
                        MethodInfo m = methods[i];
                        Debout.WriteCustom("RESTDebug", "Creating a handler for method {0}", m.Name);
                        // Every public method of T, including those inherited from object, is
                        // wrapped and returned. The base handler's methods are returned after
                        // them.
                        MethodInfo RESTMethod = new RESTMethodInfo<T>(m, underlying, Debout);
                        yield return RESTMethod;
                    }
                    foreach (var v in base.HandlerMethods)
                    {
                        yield return v;
                    }
                }
                finally
                {
                    IsInitializing = false;
                }
            }
        }
    }
    
    /// <summary>
    /// Helper class for proxying server events: the event parameters are packed into a
    /// JObject keyed by parameter name and handed to the forwarding action
    /// </summary>
    public class RESTEventForwarder
    {
        public static ILogWriter debout;
        private MethodInfo evtMethodInfo;
        private Action<JObject> forwardAction;
        public RESTEventForwarder(MethodInfo evtMethodInfo, Action<JObject> forwardAction)
        {
            this.evtMethodInfo = evtMethodInfo;
            this.forwardAction = forwardAction;
        }
        public void Forward(params object[] parameters)
        {
            JObject jobj = new JObject();
            ParameterInfo[] pinfos = evtMethodInfo.GetParameters();
            for (int i = 0; i < pinfos.Length; i++)
            {
                // Keys are the delegate's parameter names. JToken.FromObject throws on a null
                // argument, so an event raised with a null argument is not forwarded.
                if (parameters[i] == null)
                {
                    return;
                }
                jobj[pinfos[i].Name] = JToken.FromObject(parameters[i]);
            }
            forwardAction(jobj);
        }
    }
}

/*
 * Runs a back-office process around a folder of plug-ins. Start opens the TCP remoting channel
 * from the app settings, creates the REST server and the activity host, then loads the plug-ins.
 * For each loaded plug-in it runs the config checks, starts the workers, publishes the remote
 * singletons and collects the EOD processes and POS-event handlers. After that it starts the
 * activity plug-ins, the REST server and discovery. EndOfDay, Raise and Stop work on the lists
 * that Start filled, so before Start they find nothing to run. Stop sets every ServiceStop flag,
 * waits for the workers, then stops the activity host, discovery and the REST server, and closes
 * the channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using SybeDorCommon;
using SybeDorServiceProxy;
using SyveTix.Http;
using SyveTix.REST;
using TelteBex;

namespace AlohaTransactionGateway
{
    /// <summary>
    /// The back-office host: loads the plug-ins, runs their config checks, publishes their remote
    /// singletons on the TCP remoting channel, runs their workers and calls their end-of-day and
    /// POS-event hooks.
    /// </summary>
    public class GatewayHost
    {
        private readonly string m_PlugInFolder;
        private readonly ILogWriter m_Debout;
        private TcpChannel m_Channel;
        private AtgRestServer m_RestServer;
        private RESTClientDiscovery m_Discovery;
        /// <summary>
        /// Each worker is kept with its thread, so Stop can set the worker's ServiceStop flag and
        /// then join that thread.
        /// </summary>
        private readonly List<KeyValuePair<SybeDorServiceProxy.SybeDorServiceProxy, Thread>> m_Workers = new List<KeyValuePair<SybeDorServiceProxy.SybeDorServiceProxy, Thread>>();
        /// <summary>
        /// Filled in Start; EndOfDay starts each of these on a thread of its own, and Stop sets
        /// their ServiceStop flags.
        /// </summary>
        private readonly List<SybeDorPlugInEODProcess> m_EODProcesses = new List<SybeDorPlugInEODProcess>();
        /// <summary>
        /// Filled in Start; Raise calls each of these in turn for every POS event.
        /// </summary>
        private readonly List<SybeDorPlugInFenviviaEventHandler> m_EventHandlers = new List<SybeDorPlugInFenviviaEventHandler>();

        public GatewayHost(string plugInFolder, ILogWriter debout)
        {
            m_PlugInFolder = plugInFolder;
            m_Debout = debout;
        }

        /// <summary>The URIs published on the channel.</summary>
        public List<string> Published { get; } = new List<string>();

        /// <summary>
        /// Null until Start has run the loader; it includes the plug-ins that failed to load, and
        /// Start skips those.
        /// </summary>
        public List<PlugInAssembly> PlugIns { get; private set; }

        /// <summary>
        /// Writes to the console with an HH:mm:ss prefix, and to the log writer only when one was
        /// given. The same method is handed to PlugInLoader as its log callback.
        /// </summary>
        public void Log(string message)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + message);
            if (m_Debout != null)
            {
                m_Debout.Write(message);
            }
        }

        public void Start()
        {
            // Defaults to port 8899 when the setting is absent; a value that is not a number makes
            // int.Parse throw before any channel is opened.
            int port = int.Parse(ConfigurationManager.AppSettings["RemotingPort"] ?? "8899");
            string bindTo = ConfigurationManager.AppSettings["RemotingBindTo"] ?? "0.0.0.0";
            IDictionary properties = new Hashtable();
            properties["name"] = "AlohaTransactionGateway";
            properties["port"] = port;
            properties["bindTo"] = bindTo;
            // With TypeFilterLevel.Full the binary formatter also deserializes object references
            // and delegates that clients pass in, such as subscribers; at Low, remoting refuses
            // those calls.
            BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
            m_Channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), server);
            ChannelServices.RegisterChannel(m_Channel, false);
            Log(string.Format("Remoting channel on tcp://{0}:{1}", bindTo, port));
            // The REST server is there before the plug-ins load, so that they can register their handlers with it.
            m_RestServer = AtgRestServer.Initialize(ZallenixRestServerLocation.ZallenixMainService);
            // The activity receiver is published before the plug-ins start: a remote subscriber among them
            // (043's waitlist) subscribes once, as soon as the port answers.
            ActivityHost.ActivityPluginHost.Start(this, m_Debout);

            // The loader reads its feature switches from AtgSettings; Publish later asks it which
            // features are switched on.
            PlugInLoader loader = new PlugInLoader(PlugInLoader.SwitchesOf(AtgSettings.Instance), Log);
            PlugIns = loader.LoadFolder(m_PlugInFolder);
            // The steps for each plug-in are ordered: config check, workers, publish, then
            // collecting the EOD processes and event handlers.
            foreach (PlugInAssembly plugIn in PlugIns.Where(p => p.Loaded))
            {
                CheckConfig(plugIn);
                // The workers first: a plug-in's worker may set up what its published objects use (062's log writer).
                StartWorkers(plugIn);
                Publish(plugIn, loader);
                // Create is lazy, so the instances are made here, during AddRange; a type that
                // cannot be created is logged and left out.
                m_EODProcesses.AddRange(Create<SybeDorPlugInEODProcess>(plugIn));
                m_EventHandlers.AddRange(Create<SybeDorPlugInFenviviaEventHandler>(plugIn));
            }
            ActivityHost.ActivityPluginHost.StartPlugIns(this);
            StartRest();
            Log("Started");
        }

        /// <summary>Starts the REST server with the handlers the plug-ins registered, and the discovery that
        /// creates the clients of the REST servers that announce themselves.</summary>
        private void StartRest()
        {
            m_RestServer.Start();
            List<string> handlers = m_RestServer.Router.Handlers.Select(h => h.UriPrefix).ToList();
            Log(string.Format("REST server on port {0}, handlers: {1}", m_RestServer.Consumer.Port, handlers.Count == 0 ? "none" : string.Join(", ", handlers)));
            m_Discovery = new RESTClientDiscovery(m_RestServer, new HttpProducerFactory(m_Debout), m_Debout);
            m_Discovery.ClientCreated += client => Log("REST client created: " + client.GetType().FullName);
            m_Discovery.AddLoadedFactories();
            m_Discovery.Start();
        }

        /// <summary>
        /// Builds one instance of every plug-in type that implements T. CreateInstance with true
        /// also accepts a non-public parameterless constructor. Each enumeration creates new
        /// instances, and a failure is logged with the inner exception's message.
        /// </summary>
        private IEnumerable<T> Create<T>(PlugInAssembly plugIn)
        {
            foreach (Type type in PlugInLoader.Implementing<T>(plugIn.Types))
            {
                object created = null;
                try
                {
                    created = Activator.CreateInstance(type, true);
                }
                catch (Exception e)
                {
                    Log(string.Format("Cannot create {0}: {1}", type.FullName, (e.InnerException ?? e).Message));
                }
                if (created != null)
                {
                    yield return (T)created;
                }
            }
        }

        private void CheckConfig(PlugInAssembly plugIn)
        {
            foreach (SybeDorConfigValidate validate in Create<SybeDorConfigValidate>(plugIn))
            {
                // The result is only logged; a failed check does not stop the plug-in's workers or
                // publishing.
                bool valid = validate.CheckConfig();
                Log(string.Format("Config check {0}: {1}", validate.GetType().FullName, valid ? "passed" : "failed: " + validate.GetErrorMessage()));
            }
        }

        /// <summary>
        /// Publishes each [ZallenixRemoteSingleton] class whose feature is switched on (or has no
        /// feature, or whose licence ignores the switch), creating it through its static
        /// CreateObject().
        /// </summary>
        private void Publish(PlugInAssembly plugIn, PlugInLoader loader)
        {
            foreach (Type type in plugIn.Types)
            {
                ZallenixRemoteSingletonAttribute singleton = type.GetCustomAttribute<ZallenixRemoteSingletonAttribute>(false);
                if (singleton == null)
                {
                    continue;
                }
                // Skips the class only when all three hold. For example, FeatureName "X" with X
                // switched off and IgnoreConfigSetting false is skipped; an empty FeatureName is
                // always published.
                if (!plugIn.IgnoreConfigSetting && !string.IsNullOrEmpty(singleton.FeatureName) && !loader.IsSwitchedOn(singleton.FeatureName))
                {
                    Log(string.Format("{0} not published: {1} is switched off", singleton.ObjectURI, singleton.FeatureName));
                    continue;
                }
                try
                {
                    // Only a public static CreateObject with no parameters is found; any other
                    // shape gives null, and the class is logged as not published.
                    MethodInfo create = type.GetMethod("CreateObject", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
                    object created = create == null ? null : create.Invoke(null, null);
                    if (created == null)
                    {
                        Log(string.Format("{0} not published: {1}.CreateObject() gave no object", singleton.ObjectURI, type.FullName));
                        continue;
                    }
                    // A created object that is not a MarshalByRefObject fails the cast. The catch
                    // below logs it, so the other classes are still published.
                    RemotingServices.Marshal((MarshalByRefObject)created, singleton.ObjectURI);
                    Published.Add(singleton.ObjectURI);
                    Log(string.Format("Published {0} as {1}", type.FullName, singleton.ObjectURI));
                }
                catch (Exception e)
                {
                    Log(string.Format("{0} not published: {1}", singleton.ObjectURI, (e.InnerException ?? e).Message));
                }
            }
        }

        private void StartWorkers(PlugInAssembly plugIn)
        {
            // Only public workers: an internal one is the plug-in's own helper, which the plug-in starts itself
            // (AtgConnect's heartbeat wrapper runs inside the FOH's AlohaEntities, not in the host).
            foreach (SybeDorServiceProxy.SybeDorServiceProxy proxy in Create<SybeDorServiceProxy.SybeDorServiceProxy>(plugIn).Where(w => w.GetType().IsPublic))
            {
                SybeDorServiceProxy.SybeDorServiceProxy worker = proxy;
                Thread thread = new Thread(() => Run(worker.GetType().FullName + ".WorkerMethod", worker.WorkerMethod));
                // As a background thread, a worker that ignores ServiceStop does not keep the
                // process alive after Stop.
                thread.IsBackground = true;
                thread.Name = worker.GetType().Name;
                thread.Start();
                m_Workers.Add(new KeyValuePair<SybeDorServiceProxy.SybeDorServiceProxy, Thread>(worker, thread));
                Log("Worker started: " + worker.GetType().FullName);
            }
        }

        /// <summary>
        /// Catches and logs whatever the action throws; otherwise an exception on a worker or EOD
        /// thread would end the whole process.
        /// </summary>
        private void Run(string name, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Log(string.Format("{0} failed: {1}", name, e.Message));
            }
        }

        /// <summary>The end of day: each EOD process runs on a thread of its own.</summary>
        public void EndOfDay()
        {
            Log("End of day");
            foreach (SybeDorPlugInEODProcess eod in m_EODProcesses)
            {
                SybeDorPlugInEODProcess process = eod;
                // These threads are neither kept nor joined; Stop can reach them only through the
                // processes' ServiceStop flags.
                new Thread(() => Run(process.GetType().FullName + ".EODProcess", process.EODProcess)) { IsBackground = true }.Start();
            }
            // The handlers run on the calling thread while the EOD threads may still be running.
            Raise("FenviviaEndOfDay", h => h.FenviviaEndOfDay());
        }

        /// <summary>Hands a POS event (FenviviaStarted, FenviviaStopped, RemoteStarted, RemoteEnded) to the event handlers.</summary>
        public void Raise(string name, Action<SybeDorPlugInFenviviaEventHandler> call)
        {
            Log("POS event " + name);
            foreach (SybeDorPlugInFenviviaEventHandler handler in m_EventHandlers)
            {
                // Each handler runs inside Run, so one that throws is logged and the rest are
                // still called.
                Run(handler.GetType().FullName + "." + name, () => call(handler));
            }
        }

        public void Stop()
        {
            Log("Stopping");
            foreach (SybeDorPlugInEODProcess eod in m_EODProcesses)
            {
                eod.ServiceStop = true;
            }
            foreach (KeyValuePair<SybeDorServiceProxy.SybeDorServiceProxy, Thread> worker in m_Workers)
            {
                // Every flag is set before any join, so the workers wind down together rather than
                // one after another.
                worker.Key.ServiceStop = true;
            }
            foreach (KeyValuePair<SybeDorServiceProxy.SybeDorServiceProxy, Thread> worker in m_Workers)
            {
                // Waits up to 10 seconds per worker; on timeout the thread is left running, and
                // being a background thread it does not hold the process open.
                if (!worker.Value.Join(10000))
                {
                    Log("Worker did not stop in time: " + worker.Key.GetType().FullName);
                }
            }
            ActivityHost.ActivityPluginHost.Stop();
            if (m_Discovery != null)
            {
                m_Discovery.Stop();
                m_RestServer.Stop();
            }
            if (m_Channel != null)
            {
                // Stops listening before unregistering, and clears the field so a second Stop
                // skips the channel.
                m_Channel.StopListening(null);
                ChannelServices.UnregisterChannel(m_Channel);
                m_Channel = null;
            }
            Log("Stopped");
        }
    }
}

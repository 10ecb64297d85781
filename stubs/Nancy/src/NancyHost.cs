// Stand-in for Nancy's self-host (Nancy.Hosting.Self.NancyHost): serves the GET routes of the NancyModule
// classes of the loaded assemblies over HttpListener at the base URIs it is given, with a new module for
// each request as Nancy makes them; 404 when no module has the path.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;

namespace Nancy.Hosting.Self
{
    public class NancyHost : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly List<Type> m_Modules;

        public NancyHost(params Uri[] baseUris)
        {
            foreach (Uri uri in baseUris)
                m_Listener.Prefixes.Add(uri.ToString().EndsWith("/") ? uri.ToString() : uri + "/");
            m_Modules = AppDomain.CurrentDomain.GetAssemblies().SelectMany(TypesOf)
                .Where(t => t != null && !t.IsAbstract && t.IsSubclassOf(typeof(NancyModule))).ToList();
        }

        public void Start()
        {
            m_Listener.Start();
            m_Listener.BeginGetContext(OnRequest, null);
        }

        public void Stop()
        {
            if (m_Listener.IsListening)
                m_Listener.Stop();
        }

        public void Dispose()
        {
            Stop();
            m_Listener.Close();
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = m_Listener.EndGetContext(result);
                m_Listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // stopped
            }
            try
            {
                Response response = null;
                if (context.Request.HttpMethod == "GET")
                {
                    foreach (Type module in m_Modules)
                    {
                        response = ((NancyModule)Activator.CreateInstance(module)).Handle(context.Request.Url);
                        if (response != null)
                            break;
                    }
                }
                if (response == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    context.Response.ContentType = response.ContentType;
                    if (response.Contents != null)
                        response.Contents.CopyTo(context.Response.OutputStream);
                }
            }
            catch (Exception)
            {
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }

        // Assemblies whose types cannot all load here (WPF pages under Mono) still give the others.
        private static IEnumerable<Type> TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types;
            }
        }
    }
}

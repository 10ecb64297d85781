// Stand-in for the POS front-of-house program (FOH) as the host of interceptor plug-ins: it creates
// the COM-visible classes that implement an activity or print interception interface, starts them as
// the FOH does, raises activity events on them by name (the arguments are matched to the interface
// method's parameters by name, so both activity interface families are served), asks the registered
// discount, card and barcode interceptors, and sends print streams through the print interceptors.
// Like the FOH, it also feeds every activity event to the back office's activity receiver
// (BelriLio.rem on the SERVER machine), which re-raises it to its subscribers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using AlohaFOHLib;
using INTERCEPTACTIVITYLib;
using InterceptPrinting;

namespace AlohaFOHDriver
{
    public class FohHost
    {
        private readonly List<object> m_activity = new List<object>();
        private readonly List<IInterceptAlohaPrinting> m_printing = new List<IInterceptAlohaPrinting>();
        private readonly TextWriter m_out;

        public FohHost(TextWriter output)
        {
            m_out = output;
        }

        public IList<object> ActivityInterceptors { get { return m_activity; } }

        public IList<IInterceptAlohaPrinting> PrintInterceptors { get { return m_printing; } }

        /// <summary>The back office's activity receiver that the FOH feeds; null when there is no back office.</summary>
        public SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver Receiver { get; set; }

        public static bool IsActivityInterface(Type i)
        {
            return i.Namespace == typeof(IInterceptAlohaActivity).Namespace && i.Name.StartsWith("IInterceptAlohaActivity", StringComparison.Ordinal);
        }

        /// <summary>True for a class the FOH would create: public, COM-visible, with a default constructor, implementing an intercept interface.</summary>
        public static bool IsInterceptor(Type type)
        {
            if (!type.IsClass || type.IsAbstract || !type.IsPublic || type.GetConstructor(Type.EmptyTypes) == null)
                return false;
            var visible = (ComVisibleAttribute)Attribute.GetCustomAttribute(type, typeof(ComVisibleAttribute))
                ?? (ComVisibleAttribute)Attribute.GetCustomAttribute(type.Assembly, typeof(ComVisibleAttribute));
            if (visible != null && !visible.Value)
                return false;
            return type.GetInterfaces().Any(i => IsActivityInterface(i) || i == typeof(IInterceptAlohaPrinting));
        }

        /// <summary>Loads every assembly in the folder (libraries and programs) and creates its interceptors.</summary>
        public void LoadFolder(string folder)
        {
            foreach (string path in Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe")).OrderBy(p => p))
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(path);
                }
                catch (Exception ex)
                {
                    m_out.WriteLine("FOH: skip {0}: {1}", Path.GetFileName(path), ex.Message);
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                foreach (Type type in types.Where(t => { try { return IsInterceptor(t); } catch (TypeLoadException) { return false; } }))
                    Create(type);
            }
        }

        /// <summary>Creates one interceptor and starts it as the FOH does; a class whose constructor throws is not loaded.</summary>
        public object Create(Type type)
        {
            object interceptor;
            try
            {
                interceptor = Activator.CreateInstance(type);
            }
            catch (TargetInvocationException ex)
            {
                m_out.WriteLine("FOH: cannot create {0}: {1}", type.FullName, ex.InnerException.Message);
                return null;
            }
            m_out.WriteLine("FOH: created {0}", type.FullName);
            var licence = interceptor as IActivityLicense;
            if (licence != null)
                m_out.WriteLine("FOH: {0} licence info: {1}", type.Name, licence.GetLicInfo());
            if (type.GetInterfaces().Any(IsActivityInterface))
            {
                m_activity.Add(interceptor);
                Raise(interceptor, "Startup", Values("hMainWnd", 0));
                Raise(interceptor, "InitializationComplete", Values());
            }
            var printing = interceptor as IInterceptAlohaPrinting;
            if (printing != null)
            {
                m_printing.Add(printing);
                var printing2 = printing as IInterceptAlohaPrinting2;
                if (printing2 != null)
                    m_out.WriteLine("FOH: {0} subscribes to [{1}], notify [{2}]", type.Name,
                        string.Join(",", printing2.GetSubscribeOptions() ?? new DOCTYPES[0]), string.Join(",", printing2.GetNotifyOptions() ?? new NOTIFY_OPTIONS[0]));
            }
            return interceptor;
        }

        public static Dictionary<string, object> Values(params object[] pairs)
        {
            var values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            values["SourceTermId"] = FohState.LocalTerminalId;
            values["TermId"] = FohState.LocalTerminalId;
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                values[(string)pairs[i]] = pairs[i + 1];
            return values;
        }

        /// <summary>Raises an activity event on every activity interceptor.</summary>
        public void Raise(string eventName, Dictionary<string, object> values)
        {
            foreach (object interceptor in m_activity.ToList())
                Raise(interceptor, eventName, values);
            if (Receiver != null)
                Forward(eventName, values);
        }

        /// <summary>Hands an activity event to the back office's receiver: its method of the same name, termId being the source terminal.</summary>
        private void Forward(string eventName, Dictionary<string, object> values)
        {
            MethodInfo method = typeof(SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver).GetMethods()
                .FirstOrDefault(m => m.Name == eventName && m.GetParameters().All(p => p.Name == "termId" || values.ContainsKey(p.Name)));
            if (method == null)
                return;
            object[] args = method.GetParameters().Select(p => Convert(values[p.Name == "termId" ? "SourceTermId" : p.Name], p.ParameterType)).ToArray();
            try
            {
                method.Invoke(Receiver, args);
                m_out.WriteLine("FOH => BelriLio.{0}({1})", eventName, string.Join(", ", args));
            }
            catch (TargetInvocationException ex)
            {
                m_out.WriteLine("FOH: the back office did not take {0}: {1}", eventName, ex.InnerException.Message);
            }
        }

        private void Raise(object interceptor, string eventName, Dictionary<string, object> values)
        {
            MethodInfo method = interceptor.GetType().GetInterfaces().Where(IsActivityInterface)
                .SelectMany(i => i.GetMethods()).Where(m => m.Name == eventName && m.GetParameters().All(p => values.ContainsKey(p.Name)))
                .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            if (method == null)
                return;
            object[] args = method.GetParameters().Select(p => Convert(values[p.Name], p.ParameterType)).ToArray();
            m_out.WriteLine("FOH -> {0}.{1}({2})", interceptor.GetType().Name, eventName, string.Join(", ", args));
            try
            {
                method.Invoke(interceptor, args);
            }
            catch (TargetInvocationException ex)
            {
                m_out.WriteLine("FOH: {0}.{1} threw {2}", interceptor.GetType().Name, eventName, ex.InnerException.Message);
            }
        }

        private static object Convert(object value, Type type)
        {
            if (type.IsEnum)
                return Enum.ToObject(type, value);
            if (type == typeof(bool))
                return System.Convert.ToInt32(value, CultureInfo.InvariantCulture) != 0;
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Asks the registered discount interceptors; a non-zero answer refuses the discount.</summary>
        public bool AllowDiscount(DISCOUNTTYPE type, int managerId, int employeeId, int queueId, int tableId, int checkId, int discountId)
        {
            foreach (IInterceptCompPromo interceptor in FohInterceptors.Discount.ToList())
            {
                int answer = interceptor.InterceptDiscount(type, managerId, employeeId, queueId, tableId, checkId, discountId);
                m_out.WriteLine("FOH -> {0}.InterceptDiscount({1}, {2}) = {3}", interceptor.GetType().Name, type, discountId, answer);
                if (answer != 0)
                    return false;
            }
            return true;
        }

        /// <summary>Hands a card swipe to the registered card interceptors; true when one took it.</summary>
        public bool Swipe(string account, string name, string expiry, string track1, string track2)
        {
            bool taken = false;
            foreach (IInterceptMagcard interceptor in FohInterceptors.Magcard.ToList())
            {
                int answer = interceptor.InterceptMagcard(account, name, expiry, track1, track2, "", track1 + track2);
                m_out.WriteLine("FOH -> {0}.InterceptMagcard({1}) = {2}", interceptor.GetType().Name, account, answer);
                taken |= answer != 0;
            }
            return taken;
        }

        /// <summary>Hands a scanned barcode to the registered barcode interceptors; true when one took it.</summary>
        public bool Barcode(string data)
        {
            bool taken = false;
            foreach (IInterceptBarcode interceptor in FohInterceptors.Barcode.ToList())
            {
                int answer = interceptor.InterceptBarcode(data);
                m_out.WriteLine("FOH -> {0}.InterceptBarcode({1}) = {2}", interceptor.GetType().Name, data, answer);
                taken |= answer != 0;
            }
            return taken;
        }

        /// <summary>Sends a print stream through the print interceptors; returns what prints, or null when one suppressed it.</summary>
        public string Print(DOCTYPES docType, int fohDocumentType, string xml)
        {
            foreach (IInterceptAlohaPrinting interceptor in m_printing.ToList())
            {
                var printing2 = interceptor as IInterceptAlohaPrinting2;
                DOCTYPES[] subscribed = printing2 == null ? null : printing2.GetSubscribeOptions();
                if (subscribed != null && !subscribed.Contains(docType) && !subscribed.Contains(DOCTYPES.ALL_DOC_TYPES))
                    continue;
                string result = xml;
                try
                {
                    interceptor.PrePrint(docType, xml);
                    result = interceptor.PrintXML(fohDocumentType, xml);
                }
                catch (Exception ex)
                {
                    // As the FOH does with a failed COM call: the document goes on as it was.
                    m_out.WriteLine("FOH: {0}.PrintXML failed: {1}", interceptor.GetType().Name, ex.Message);
                    continue;
                }
                m_out.WriteLine("FOH -> {0}.PrintXML({1}) = {2}", interceptor.GetType().Name, fohDocumentType, result == null ? "suppressed" : result.Length + " chars");
                interceptor.PostPrint(docType, result ?? xml);
                if (result == null)
                    return null;
                xml = result;
            }
            return xml;
        }
    }
}

// Stand-in for XML-RPC.NET (CookComputing.XmlRpc): XmlRpcProxyGen.Create<T>() makes a client of
// an interface whose methods carry [XmlRpcMethod]; a call posts an XML-RPC methodCall to the
// proxy's Url and reads the methodResponse (string, int, double, boolean, arrays, and structs
// mapped by [XmlRpcMember] names). A fault gives XmlRpcFaultException, an HTTP error status
// XmlRpcServerException with the status description (e.g. "Not Found").
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
    /// <summary>
    /// This stub's proxy interface has only Url and Timeout; the IXmlRpcProxy of XML-RPC.NET also
    /// has members such as Credentials, UserAgent and Headers, which are absent here.
    /// </summary>
    public interface IXmlRpcProxy
    {
        string Url { get; set; }
        int Timeout { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute(string method) { Method = method; }
        public string Method { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class XmlRpcMemberAttribute : Attribute
    {
        public XmlRpcMemberAttribute(string member) { Member = member; }
        public string Member { get; private set; }
    }

    // Serializable: a call's exception leaves the transparent proxy through serialization under Mono.
    [Serializable]
    public class XmlRpcServerException : Exception
    {
        public XmlRpcServerException(string message) : base(message) { }
        protected XmlRpcServerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class XmlRpcFaultException : Exception
    {
        public XmlRpcFaultException(int faultCode, string faultString) : base(faultString) { FaultCode = faultCode; FaultString = faultString; }
        protected XmlRpcFaultException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { FaultCode = info.GetInt32("FaultCode"); FaultString = info.GetString("FaultString"); }
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) { base.GetObjectData(info, context); info.AddValue("FaultCode", FaultCode); info.AddValue("FaultString", FaultString); }
        public int FaultCode { get; private set; }
        public string FaultString { get; private set; }
    }

    public static class XmlRpcProxyGen
    {
        public static T Create<T>()
        {
            // The client is a remoting transparent proxy over the interface, not a generated class
            // derived from XmlRpcClientProtocol as in XML-RPC.NET, so it is not an
            // XmlRpcClientProtocol.
            return (T)new XmlRpcClientProxy(typeof(T)).GetTransparentProxy();
        }
    }

    internal class XmlRpcClientProxy : RealProxy
    {
        /// <summary>
        /// Url starts null here and is not taken from an [XmlRpcUrl] attribute on the interface, as
        /// XML-RPC.NET does, so it must be set before a call.
        /// </summary>
        private string m_Url;
        private int m_Timeout = 100000;

        public XmlRpcClientProxy(Type type) : base(type) { }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            try
            {
                switch (call.MethodName)
                {
                    case "get_Url": return new ReturnMessage(m_Url, null, 0, call.LogicalCallContext, call);
                    case "set_Url": m_Url = (string)call.InArgs[0]; return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
                    case "get_Timeout": return new ReturnMessage(m_Timeout, null, 0, call.LogicalCallContext, call);
                    case "set_Timeout": m_Timeout = (int)call.InArgs[0]; return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
                }
                var method = (MethodInfo)call.MethodBase;
                var attribute = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(method, typeof(XmlRpcMethodAttribute));
                object result = Call(attribute != null ? attribute.Method : method.Name, call.InArgs, method.ReturnType);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            catch (Exception ex)
            {
                return new ReturnMessage(ex, call);
            }
        }

        private object Call(string methodName, object[] args, Type returnType)
        {
            var body = new StringBuilder("<?xml version=\"1.0\"?><methodCall><methodName>").Append(Escape(methodName)).Append("</methodName><params>");
            foreach (object arg in args)
                body.Append("<param>").Append(WriteValue(arg)).Append("</param>");
            body.Append("</params></methodCall>");

            var request = (HttpWebRequest)WebRequest.Create(m_Url);
            request.Method = "POST";
            request.ContentType = "text/xml";
            request.Timeout = m_Timeout;
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToString());
            using (Stream stream = request.GetRequestStream())
                stream.Write(bytes, 0, bytes.Length);
            var doc = new XmlDocument();
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                    doc.Load(stream);
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                throw new XmlRpcServerException(((HttpWebResponse)ex.Response).StatusDescription);
            }
            XmlNode fault = doc.SelectSingleNode("/methodResponse/fault/value");
            if (fault != null)
            {
                var f = (Hashtable)ReadValue(fault, typeof(Hashtable));
                throw new XmlRpcFaultException(Convert.ToInt32(f["faultCode"]), Convert.ToString(f["faultString"]));
            }
            XmlNode value = doc.SelectSingleNode("/methodResponse/params/param/value");
            return returnType == typeof(void) || value == null ? null : ReadValue(value, returnType);
        }

        private static string Escape(string s)
        {
            return System.Security.SecurityElement.Escape(s);
        }

        private static string WriteValue(object value)
        {
            if (value == null) return "<value><nil/></value>";
            if (value is string) return "<value><string>" + Escape((string)value) + "</string></value>";
            if (value is int) return "<value><i4>" + value + "</i4></value>";
            if (value is bool) return "<value><boolean>" + ((bool)value ? "1" : "0") + "</boolean></value>";
            if (value is double || value is decimal) return "<value><double>" + Convert.ToString(value, CultureInfo.InvariantCulture) + "</double></value>";
            if (value is DateTime) return "<value><dateTime.iso8601>" + ((DateTime)value).ToString("yyyyMMdd'T'HH':'mm':'ss") + "</dateTime.iso8601></value>";
            if (value is IEnumerable)
                return "<value><array><data>" + string.Concat(((IEnumerable)value).Cast<object>().Select(WriteValue)) + "</data></array></value>";
            var sb = new StringBuilder("<value><struct>");
            foreach (PropertyInfo p in value.GetType().GetProperties())
                sb.Append("<member><name>").Append(Escape(MemberName(p))).Append("</name>").Append(WriteValue(p.GetValue(value, null))).Append("</member>");
            return sb.Append("</struct></value>").ToString();
        }

        private static string MemberName(MemberInfo member)
        {
            var attribute = (XmlRpcMemberAttribute)Attribute.GetCustomAttribute(member, typeof(XmlRpcMemberAttribute));
            return attribute != null ? attribute.Member : member.Name;
        }

        private static object ReadValue(XmlNode valueNode, Type type)
        {
            XmlNode node = valueNode.FirstChild;
            string text = node == null ? valueNode.InnerText : (node.NodeType == XmlNodeType.Element ? node.InnerText : valueNode.InnerText);
            string kind = node != null && node.NodeType == XmlNodeType.Element ? node.Name : "string";
            switch (kind)
            {
                case "i4":
                case "int": return Convert.ChangeType(int.Parse(text, CultureInfo.InvariantCulture), Nullable.GetUnderlyingType(type) ?? (type == typeof(object) ? typeof(int) : type), CultureInfo.InvariantCulture);
                case "boolean": return text.Trim() == "1";
                case "double": return Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), type == typeof(object) ? typeof(double) : type, CultureInfo.InvariantCulture);
                case "dateTime.iso8601": return DateTime.ParseExact(text, "yyyyMMdd'T'HH':'mm':'ss", CultureInfo.InvariantCulture);
                case "nil": return null;
                case "array":
                    {
                        Type element = type.IsArray ? type.GetElementType() : typeof(object);
                        XmlNodeList items = node.SelectNodes("data/value");
                        Array array = Array.CreateInstance(element, items.Count);
                        for (int i = 0; i < items.Count; i++)
                            array.SetValue(ReadValue(items[i], element), i);
                        return array;
                    }
                case "struct":
                    {
                        if (type == typeof(Hashtable) || type == typeof(object))
                        {
                            var table = new Hashtable();
                            foreach (XmlNode member in node.SelectNodes("member"))
                                table[member["name"].InnerText] = ReadValue(member["value"], typeof(object));
                            return table;
                        }
                        object result = Activator.CreateInstance(type);
                        foreach (XmlNode member in node.SelectNodes("member"))
                        {
                            PropertyInfo p = type.GetProperties().FirstOrDefault(x => MemberName(x) == member["name"].InnerText);
                            if (p != null)
                                p.SetValue(result, ReadValue(member["value"], p.PropertyType), null);
                        }
                        return result;
                    }
                // Kinds not handled above, such as base64, come back as their raw text in this
                // stub, where XML-RPC.NET decodes base64 into a byte array.
                default: return text;
            }
        }
    }
}

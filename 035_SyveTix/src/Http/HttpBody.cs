/*
 * Holds an HTTP message body as raw bytes together with a case-insensitive header dictionary, and
 * keeps the content-length and content-encoding headers in step with the body and encoding
 * properties. Values go in through SetStringValue, SetXmlValue or the SetValue overloads, which
 * pick a content type, turn the value into text and encode it with ContentEncoding.
 * GetStringValue, GetXmlValue and GetValue<T> reverse this: they decode the bytes and choose a
 * parser from the content-type header. Every typed accessor goes through the string form, so a
 * body must be read with the same encoding it was written with, which the content-encoding header
 * carries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using System.Xml;
using Newtonsoft.Json;

namespace SyveTix.Http
{
    /// <summary>
    /// The header dictionary is the single source for content type, length, encoding and the two
    /// FENVIVIA flags. Changing a header directly therefore changes what those properties return.
    /// </summary>
    public abstract class HttpBody
    {
        private byte[] _contentBody;
        /// <summary>
        /// Keys are compared ignoring case, so "Content-Length" written by ContentBody and
        /// "content-length" written by the constructor are the same entry, and lookups in either
        /// spelling find it.
        /// </summary>
        private Dictionary<string, string> _headers = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Starts as UTF8 rather than null, so the header lookup in the getter is only reached
        /// after the setter has been given null.
        /// </summary>
        private Encoding _contentEncoding = Encoding.UTF8;

        protected HttpBody()
        {
            // A new body reports a ContentLength of 0 and has a length header before any content
            // is set.
            AddHeader("content-length", "0");
        }

        public Dictionary<string, string> Headers { get { return _headers; } }

        public void AddHeader(string name, string value)
        {
            // The indexer overwrites, so the last value for a name wins and no duplicate header is
            // created.
            _headers[name] = value;
        }

        public Encoding ContentEncoding
        {
            get
            {
                // Null only after ContentEncoding was set to null. A content-encoding header such
                // as "utf-16" is then resolved by name. With no header the getter falls back to
                // UTF8 through the setter, which also writes the header back.
                if (_contentEncoding == null)
                {
                    // look for encoding
                    if (Headers.ContainsKey("content-encoding"))
                    {
                        // Encoding.GetEncoding throws ArgumentException for a name it does not
                        // know.
                        _contentEncoding = Encoding.GetEncoding(Headers["content-encoding"]);
                    }
                    else
                    {
                        ContentEncoding = Encoding.UTF8;
                    }
                }
                return _contentEncoding;
            }
            set
            {
                _contentEncoding = value;
                if (_contentEncoding == null)
                {
                    if (Headers.ContainsKey("content-encoding"))
                    {
                        Headers.Remove("content-encoding");
                    }
                    return;
                }

                // WebName is the registered name, for example "utf-8" for UTF8, so the getter can
                // later resolve the header back to the same encoding.
                AddHeader("content-encoding", _contentEncoding.WebName);
            }
        }

        public byte[] ContentBody
        {
            get { return _contentBody; }
            set
            {
                // The length header tracks the byte count: a 12-byte array gives "12", and null
                // gives "0".
                _contentBody = value;
                if (_contentBody != null)
                {
                    AddHeader("Content-Length", _contentBody.Length.ToString());
                }
                else
                {
                    AddHeader("Content-Length", "0");
                }
            }
        }

        public string ContentType
        {
            // Returns an empty string, not null, when the header is missing.
            get { return Headers.ContainsKey("content-type") ? Headers["content-type"] : string.Empty; }
            set { AddHeader("content-type", value); }
        }

        public long ContentLength
        {
            // long.Parse throws FormatException if the header does not hold an integer.
            get { return Headers.ContainsKey("content-length") ? long.Parse(Headers["content-length"]) : 0L; }
        }

        public bool EncryptContents
        {
            get
            {
                // Absent means false. The setter writes bool.ToString ("True"/"False"), which
                // bool.Parse reads back regardless of case.
                if (!Headers.ContainsKey("FENVIVIAEncrypt"))
                    return false;
                else
                    return bool.Parse(Headers["FENVIVIAEncrypt"]);
            }
            set { AddHeader("FENVIVIAEncrypt", value.ToString()); }
        }

        public bool UseJsonReferences
        {
            // Absent means true, so JSON reference handling is on unless the writer turned it off
            // (see the JsonNoRef case in SetValue).
            get
            {
                if (!Headers.ContainsKey("FENVIVIAUseJsonRef"))
                    return true;
                else
                    return bool.Parse(Headers["FENVIVIAUseJsonRef"]);
            }
            set { AddHeader("FENVIVIAUseJsonRef", value.ToString()); }
        }

        public void SetStringValue(string contentValue)
        {
            if (contentValue == null)
            {
                // A null value clears the body, which also resets the length header to "0".
                ContentBody = null;
                return;
            }

            // Only supplies a default type. A type set before the call, as SetValue does, is kept.
            if (!Headers.ContainsKey("content-type"))
            {
                AddHeader("content-type", "text/plain");
            }

            // Use need to not encode first 3 chars....
            byte[] data = ContentEncoding.GetBytes(contentValue);
            // Check if the encoder is UTF8 and have added the Preamble
            if (ContentEncoding is UTF8Encoding)
            {
                byte[] bomMarkUtf8 = ContentEncoding.GetPreamble();
                bool hasPreamble = (bomMarkUtf8.Length < 0);
                if (data.Length > bomMarkUtf8.Length)
                {
                    for (int i = 0; i < bomMarkUtf8.Length; ++i)
                    {
                        if (data[i] != bomMarkUtf8[i])
                        {
                            hasPreamble = false;
                            break;
                        }
                    }
                }
                else
                {
                    hasPreamble = false;
                }
                if (hasPreamble)
                {
                    byte[] realdata = new byte[data.Length - 3];
                    System.Buffer.BlockCopy(data, 3, realdata, 0, data.Length - 3);
                    ContentBody = realdata;
                }
                else
                {
                    ContentBody = data;
                }
            }
            else
            {
                // Non-UTF8 encodings store the GetBytes output as it is.
                ContentBody = data;
            }
        }

        /// <summary>
        /// Returns null for a null body, an empty string for a zero-length body, and otherwise
        /// decodes the whole array with ContentEncoding.
        /// </summary>
        public string GetStringValue()
        {
            if (ContentBody == null)
            {
                return null;
            }

            // A body set to an empty array has a length header of "0" and returns an empty string;
            // only a null body returns null.
            if (ContentLength == 0L)
                return string.Empty;

            return ContentEncoding.GetString(ContentBody, 0, ContentBody.Length);
        }

        public void SetXmlValue(XmlDocument doc)
        {
            // UTF8 without a byte-order mark, so the stored bytes begin with the XML declaration
            // and decode cleanly with the default UTF8 ContentEncoding in GetStringValue.
            Encoding xmlEncoding = new UTF8Encoding(false);
            using (MemoryStream ms = new MemoryStream())
            {
                XmlWriterSettings xmlWriterSettings = new XmlWriterSettings {Encoding = xmlEncoding};

                // Disposing the XmlWriter flushes everything into ms before ToArray reads it.
                using (XmlWriter xw = XmlWriter.Create(ms, xmlWriterSettings)) 
                {
                    doc.Save(xw);
                }

                ms.Position = 0;

                // Set so that GetXmlValue, which accepts only exactly "text/xml", will parse this
                // body.
                AddHeader("content-type", "text/xml");
                // ToArray copies the whole buffer whatever Position is.
                ContentBody = ms.ToArray();
            }
        }

        public XmlDocument GetXmlValue()
        {
            if (Headers["content-type"] != "text/xml") return null;
            string xmlString = GetStringValue();
            XmlDocument xmlDocument = new XmlDocument();
            // LoadXml throws XmlException if the decoded text is not well-formed.
            xmlDocument.LoadXml(xmlString);
            return xmlDocument;
        }

        public void SetValue(object value)
        {
            if (value is string)
            {
                // A string goes out raw, not as a JSON string literal: "abc" is stored as abc, not
                // as "\"abc\"".
                SetStringValue((string) value);
                return;
            }

            // Primitive types such as int, bool and double go out as ToString text: 42 becomes
            // "42". Decimal, DateTime and every class or non-primitive struct are not primitive
            // and go to JSON.
            if (value.GetType().IsPrimitive)
                SetValue(value, ContentSerializer.PlainText);
            else
                SetValue(value, ContentSerializer.Json);
        }

        public void SetValue(object value, ContentSerializer serializer)
        {
            switch (serializer)
            {
                case ContentSerializer.Json:
                    // Set before SetStringValue so that its text/plain default is not applied.
                    AddHeader("content-type", "application/json");
                    // PreserveReferencesHandling.All writes $id/$ref metadata. GetValue<T> reads
                    // it back with the same setting while UseJsonReferences is true.
                    SetStringValue(JsonConvert.SerializeObject(value, Newtonsoft.Json.Formatting.None,
                        new JsonSerializerSettings
                        {
                            PreserveReferencesHandling = PreserveReferencesHandling.All
                        }
                        ));
                    break;
                case ContentSerializer.JsonNoRef:
                    AddHeader("content-type", "application/json");
                    // Records in the headers that this body has no reference metadata, so
                    // GetValue<T> deserializes with reference handling off.
                    UseJsonReferences = false;
                    SetStringValue(JsonConvert.SerializeObject(value, Newtonsoft.Json.Formatting.None,
                        new JsonSerializerSettings
                        {
                            PreserveReferencesHandling = PreserveReferencesHandling.None
                        }
                        ));
                    break;
                case ContentSerializer.PlainText:
                    AddHeader("content-type", "text/plain");
                    // Relies on ToString, so a round trip through GetValue<T> depends on
                    // Convert.ChangeType parsing that text back.
                    SetStringValue(value.ToString());
                    break;
                default:
                    // Reached for any ContentSerializer value not handled above.
                    throw new ArgumentException(string.Format("Cannot SetValue with {0}", serializer));
            }
        }

        /// <summary>
        /// A null or empty body yields default(T), for example 0 for int and null for a class.
        /// </summary>
        public T GetValue<T>()
        {
            string buff = GetStringValue();
            if (string.IsNullOrEmpty(buff))
            {
                return default(T);
            }

            // Exact string comparison: a type such as "application/json; charset=utf-8" does not
            // match and ends with default(T).
            if (Headers["content-type"] == "application/json")
            {
                return UseJsonReferences 
                    ? JsonConvert.DeserializeObject<T>(buff, new JsonSerializerSettings {PreserveReferencesHandling = PreserveReferencesHandling.All})
                    : JsonConvert.DeserializeObject<T>(buff, new JsonSerializerSettings {PreserveReferencesHandling = PreserveReferencesHandling.None});
            }
            if (Headers["content-type"] == "text/plain")
            {
                // For example "42" with T as int gives 42. Text that cannot be converted makes
                // Convert.ChangeType throw FormatException.
                return (T) Convert.ChangeType(buff, typeof (T));
            }
            // Any other content type, including text/xml, yields default(T).
            return default(T);
        }

    }
}

using System;
using System.Collections.Generic;
using System.Text;
using ArrayParsing;
using SetterDeserialization;

namespace Zallenix.Loyalty.Givex.Messaging.Serialization
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ResponseDeserializer
    {
        /// <summary>
        /// Static, so every instance shares it, and it is keyed only by type: the parser built on
        /// the first call for a type, with that instance's converters, serves every later call for
        /// that type.
        /// </summary>
        private static readonly Dictionary<Type, ResponseMapping> _cache =
            new Dictionary<Type, ResponseMapping>();

        private readonly Encoding _encoding = Encoding.ASCII;

        private readonly char[] _fieldSeparator = new[] { '\u001C' };

        private readonly object _converters;

        /// <summary>
        /// The converters object is passed unchanged to SetterBasedDeserializer; the parameterless
        /// constructor passes null.
        /// </summary>
        public ResponseDeserializer(object converters)
        {
            _converters = converters;
        }

        public ResponseDeserializer()
            : this(null)
        {
        }

        public object DeserializeObject(Type type, byte[] bytes)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            var mapping = GetOrCreateValue(type);
            var values = CollectFieldValues(bytes, mapping.GetRequestType());
            return mapping.Convert(values);
        }

        public T Deserialize<T>(byte[] bytes)
        {
            var x=DeserializeObject(typeof(T), bytes);
            if (x == null)
            {
                return default(T);
            }
            return (T)x;
        }

        private string[] CollectFieldValues(byte[] bytes, RequestType requestType)
        {
            var message = _encoding.GetString(bytes);
            var offset = GetMessageOffsetStartIndex(message);
            message = message.Substring(offset, GetMessageLength(message, offset));
            // None keeps empty fields, so a blank value between two separators still holds its
            // position. Split always yields at least one element, so fields[0] exists even for an
            // empty payload, which then fails the type check.
            var fields = message.Split(_fieldSeparator, StringSplitOptions.None);

            ValidateRequestType(requestType, fields[0]);
            var items = new string[fields.Length - 1];
            Array.Copy(fields, 1, items, 0, items.Length);
            return items;
        }

        private int GetMessageOffsetStartIndex(string message)
        {
            var index = message.IndexOf('\u0002');
            if (index < 0)
            {
                throw new InvalidResponseException("Message does not contain Start Of Transmission control byte.");
            }
            return index + 1;
        }

        private int GetMessageLength(string message, int offset)
        {
            // The search begins at the offset, so an end byte that comes before the start byte is
            // ignored.
            var index = message.IndexOf('\u0003', offset);
            if (index < 0)
            {
                throw new InvalidResponseException("Message does not contain End Of Transmission control byte.");
            }
            return index - offset;
        }

        private void ValidateRequestType(RequestType requestType, string actual)
        {
            // Exact string comparison: a code of 7 matches "7" but not "07" or " 7".
            if (actual != ((int)requestType).ToString())
            {
                var message = $"ResponseType code does not match. Expected: {(int)requestType}; Actual: {actual}";
                throw new InvalidResponseException(message);
            }
        }

        private ResponseMapping GetOrCreateValue(Type type)
        {
            ResponseMapping mapping;
            // Check-then-add under a lock on the cache.
            lock (_cache)
            {
                if (!_cache.TryGetValue(type, out mapping))
                {
                    mapping = CreateValue(type);
                    _cache[type] = mapping;
                }
            }
            return mapping;
        }

        private ResponseMapping CreateValue(Type type)
        {
            var mapping = new ResponseMapping(CreateDeserializer(type));
            mapping.SetRequestType(RequestOrResponseAttribute.GetRequestType(type));
            return mapping;
        }

        private ArrayParser CreateDeserializer(Type type)
        {
            var deserializer = new SetterBasedDeserializer(type, _converters);
            return deserializer.BuildRecordFactory();
        }

        /// <summary>
        /// Pairs the cached parser with the RequestType read from the target type's attribute. The
        /// type stays at its enum default until CreateValue calls SetRequestType.
        /// </summary>
        private sealed class ResponseMapping
        {
            private readonly ArrayParser _parser;

            private RequestType _requestType;

            public ResponseMapping(ArrayParser parser)
            {
                _parser = parser;
            }

            public RequestType GetRequestType()
            {
                return _requestType;
            }

            public void SetRequestType(RequestType requestType)
            {
                _requestType = requestType;
            }

            public object Convert(string[] values)
            {
                return _parser.Invoke(values);
            }
        }
    }
}

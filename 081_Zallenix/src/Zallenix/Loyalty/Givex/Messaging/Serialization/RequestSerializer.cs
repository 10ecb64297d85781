/*
 * Turns a request object into a framed ASCII byte message. SerializeObject looks up an entry for
 * the object's runtime type, which holds a field extractor and the request type, reads the fields
 * as strings and frames them with control characters. Entries are built once per type from
 * GetterBasedSerializer and the type's request attribute, then stored in a static cache shared by
 * every instance.
 */
namespace Zallenix.Loyalty.Givex.Messaging.Serialization {
    
    
    /// <summary>
    /// Serializes various requests.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RequestSerializer {
        
        /// <summary>
        /// Pairs the delegate that reads a request's fields with the request type written at the
        /// start of the message. CreateEntry sets the type before the entry is cached.
        /// </summary>
        private sealed class SerializerEntry {
            
            private RequestType requestType;
            
            private readonly ItemFormatting.FieldExtractor fieldExtractor;
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public SerializerEntry(ItemFormatting.FieldExtractor fieldExtractor) {
                this.fieldExtractor = fieldExtractor;
            }
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public string[] ExtractFields(object request) {
                return this.fieldExtractor(request);
            }
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public RequestType GetRequestType() {
                return this.requestType;
            }
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetRequestType(RequestType requestType) {
                this.requestType = requestType;
            }
        }
        
        /// <summary>
        /// This shared static cache is read and written by GetEntry under a lock on itself.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Type, SerializerEntry> entryCache;
        
        private readonly System.Text.Encoding encoding;
        
        /// <summary>
        /// Given to GetterBasedSerializer only when an entry is first built for a type; the
        /// parameterless constructor passes null.
        /// </summary>
        private readonly object converters;

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RequestSerializer (object converters) {
            this.encoding = System.Text.Encoding.ASCII;
            this.converters = converters;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestSerializer"/> class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RequestSerializer() : 
                this(null) {
        }
        
        /// <summary>
        /// Serializes various requests
        /// </summary>
        /// <param name="obj">An object representing the request</param>
        /// <returns>An array representing the data in a format that can be sent to the server</returns>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] SerializeObject(object obj) {
            // obj must not be null, since GetType is called on it, and its runtime type rather
            // than any declared type selects the entry.
            SerializerEntry entry = this.GetEntry(obj.GetType());
            string[] fields = entry.ExtractFields(obj);
            return this.BuildMessage(entry.GetRequestType(), fields);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private byte[] BuildMessage(RequestType requestType, string[] fields) {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Frame layout: STX, the request type as a decimal number, then FS before each field,
            // then ETX. Type 5 with fields {"A", null, "B"} gives STX "5" FS "A" FS FS "B" ETX.
            builder.Append(((char)(2)));
            builder.Append(((int)(requestType)));
            foreach (string field in fields) {
                builder.Append(((char)(28)));
                // A null field leaves an empty slot between two separators, so later fields keep
                // their positions.
                if ((field != null)) {
                    builder.Append(field);
                }
            }
            builder.Append(((char)(3)));
            // Encoding.ASCII replaces any character above 127 with '?'.
            return this.encoding.GetBytes(builder.ToString());
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private SerializerEntry GetEntry(System.Type type) {
            SerializerEntry entry;
            // Check-then-add under a lock on the cache, so two requests never write it at once.
            lock (entryCache) {
                if (!entryCache.TryGetValue(type, out entry)) {
                    // CreateEntry runs inside the lock, so building an entry for a new type makes
                    // other callers wait. The key is the type alone, so the entry built with the
                    // first instance's converters is reused by all instances.
                    entry = this.CreateEntry(type);
                    entryCache[type] = entry;
                }
            }
            return entry;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private SerializerEntry CreateEntry(System.Type type) {
            SerializerEntry entry = new SerializerEntry(this.CreateFieldExtractor(type));
            // The request type is read once here and reused for every later message of this type.
            entry.SetRequestType(RequestOrResponseAttribute.GetRequestType(type));
            return entry;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ItemFormatting.FieldExtractor CreateFieldExtractor(System.Type type) {
            GetterSerialization.GetterBasedSerializer serializer = new GetterSerialization.GetterBasedSerializer(type, this.converters);
            return serializer.BuildRecordReader();
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static RequestSerializer() {
            // Creating the cache in the static constructor means lock(entryCache) never sees null.
            entryCache = new System.Collections.Generic.Dictionary<System.Type, SerializerEntry>();
        }
    }
}

/*
 * Data-contract description of an attribute: its text, type, function, print type, brush, source,
 * rank, optional occasion id and modification stamp, with id carrying the PrimaryKey marker. The
 * convenience constructor fills every field except Appearances and sets fixed defaults for the
 * rest.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Melbevia.GuestManager.GuestManagerCommon;

namespace GuestManagerCommon
{
    [DataContract]
    public class AttributeDefinition
    {

        [PrimaryKey]
        [DataMember]
        public long id { get; set; }
        [DataMember]
        public string description { get; set; }
        [DataMember]
        public AttributeType attribute_type { get; set; }
        [DataMember]
        public long value { get; set; }
        [DataMember]
        public string source { get; set; }
        [DataMember]
        public bool used { get; set; }
        [DataMember]
        public PrintType print_type { get; set; }
        [DataMember]
        public AttributeFunction attribute_function { get; set; }
        [DataMember]
        public string brush { get; set; }
        [DataMember]
        public int last_modified_reference { get; set; }
        [DataMember]
        public DateTime last_modified_timestamp { get; set; }
        [DataMember]
        public Int16 rank { get; set; }
        [DataMember]
        public long? occasion_id { get; set; }
        /// <summary>
        /// Unlike the other members, it also carries DbIgnore. Neither constructor sets it, so it
        /// stays null until assigned.
        /// </summary>
        [DataMember, DbIgnore]
        public List<AttributeAppearance> Appearances { get; set; }

        public AttributeDefinition()
        {
        } 


        /// <summary>
        /// Sets id and value to 0, used to true, attribute_type to None and occasion_id to null.
        /// last_modified_timestamp takes local DateTime.Now.
        /// </summary>
        public AttributeDefinition(string description, AttributeFunction attribute_function, string source, string brush, PrintType print_type)
        {
            this.description = description;
            this.attribute_function = attribute_function;
            this.source = source;
            this.brush = brush;
            this.print_type = print_type;
            this.attribute_type = AttributeType.None;
            this.value = 0;
            this.id = 0;
            this.used = true;
            this.rank = 0;
            this.occasion_id = null;
            this.last_modified_reference = 0;
            this.last_modified_timestamp = DateTime.Now;
        }
    }
}

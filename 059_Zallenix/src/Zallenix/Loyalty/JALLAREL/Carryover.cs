/*
 * Data shapes written to and read from the carryover JSON. A container stamped with creation time
 * and business day holds lists per object type; each object is an id with key/value attribute
 * elements.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Zallenix.Loyalty.JALLAREL
{
    class CarryoverContainer
    {
        public List<ObjectAttributeContainer> ObjectTypes { get; set; }
        public DateTime Created { get; set; }
        public DateTime DayOfBusiness { get; set; }

        /// <summary>
        /// Wraps a single object-type container. Created is local time and is later compared
        /// against DateTime.Now when the file is loaded.
        /// </summary>
        public CarryoverContainer(ObjectAttributeContainer obj, DateTime dob)
        {
            Created = DateTime.Now;
            DayOfBusiness = dob;
            ObjectTypes = new List<ObjectAttributeContainer> { obj };
        }
    }

    class ObjectAttributeContainer
    {
        public StorageClassId ObjectType { get; set; }
        public List<ObjectAttributeObject> Objects { get; set; }
    }

    class ObjectAttributeObject
    {
        public int Id { get; set; }
        public List<ObjectAttributeElement> Elements { get; set; }
    }

    class ObjectAttributeElement
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public ObjectAttributeElement(string key, string value)
        {
            Key = key;
            Value = value;

        }
    }
}

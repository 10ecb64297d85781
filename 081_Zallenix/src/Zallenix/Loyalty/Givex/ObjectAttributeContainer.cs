/*
 * Serializable tree for carried-over attributes: each container names an object type and lists
 * objects by id, and each object lists key-value elements.
 */
namespace Zallenix.Loyalty.Givex
{    
    using Zallenix.Loyalty.Givex.Connect;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    public class ObjectAttributeContainer
    {
        private StorageObject _objectType;
        private List<ObjectAttributeObject> _objects;

        public StorageObject ObjectType { get => _objectType; set => _objectType = value; }

        /// <summary>
        /// This list can be null when it is never assigned, which is why readers check it before
        /// looping.
        /// </summary>
        public List<ObjectAttributeObject> Objects { get => _objects; set => _objects = value; }
    }

    [Serializable]
    public class ObjectAttributeObject
    {
        private int _id;
        private List<ObjectAttributeElement> _elements;

        public int Id { get => _id; set => _id = value; }

        public List<ObjectAttributeElement> Elements { get => _elements; set => _elements = value; }

        /// <summary>
        /// A public parameterless constructor is required for XmlSerializer to rebuild these
        /// objects.
        /// </summary>
        public ObjectAttributeObject() { }
    }

    [Serializable]
    public class ObjectAttributeElement
    {
        private string _key;
        private string _value;

        public string Key { get => _key; set => _key = value; }

        public string Value { get => _value; set => _value = value; }

        public ObjectAttributeElement() { }

        /// <summary>
        /// Used when copying stored extension data, with the key and value taken unchanged.
        /// </summary>
        public ObjectAttributeElement(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }
    }
}

/*
 * Contracts for declaration-based serialization. An element turns a ushort-keyed value dictionary
 * either into a name and value pair for a constructor or into a value set on an existing instance,
 * and it serializes an instance to a KeyedInstanceValue. A custom factory builds an object from
 * named parameters.
 */
using System.Collections.Generic;
using Aloha.Automation.Integration.Reflection;
using Aloha.Automation.Integration.Serialization.TypeSpecific;

namespace Aloha.Automation.Integration.Serialization.DeclarationBased {
    public interface ICustomDeclarationFactory {
        object CreateInstance(IDictionary<string, object> parameters);
    }

    public interface ISerializationElement {
        KeyValuePair<string, object> DeserializeValueToConstructorArguments(IDictionary<ushort, object> keyedValues);
        void DeserializeValueAfterInitialization(IDictionary<ushort, object> keyedValues, object instance);
        KeyedInstanceValue SerializeValue(object instance);
        ushort Key { get; }
        bool DeserializeOnly { get; }
        object ExplicitDefaultValue { get; }
    }
}

/*
 * Reads and writes values through IBinaryReader and IBinaryWriter. It reports which types it
 * handles and whether a value should be written, given an explicit default.
 */
using System;

namespace Aloha.Automation.Integration.Serialization {
    public interface ISerializer {
        object ReadFrom(IBinaryReader reader, Type targetType);
        TargetType ReadFrom<TargetType>(IBinaryReader reader);
        void WriteTo(IBinaryWriter writer, object value);
        bool CanSerialize(Type type);
        bool ShouldSerialize(object value, Type type, object explicitDefaultValue);
    }
}

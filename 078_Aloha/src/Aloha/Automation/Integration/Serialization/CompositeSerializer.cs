/*
 * Picks, for each type, the first serializer in an ordered list that accepts it, and forwards
 * reads, writes and default checks to that serializer. The primitive serializers come from the
 * field initializer. The constructor then appends structural ones that receive this instance, so
 * arrays, entries and dictionaries recurse back through it for their parts. Lookups are cached per
 * type in a dictionary guarded by a lock.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Aloha.Automation.Integration.CodeAnnotationAttributes;
using Aloha.Automation.Integration.Reflection;
using Aloha.Automation.Integration.Serialization.DeclarationBased;
using Aloha.Automation.Integration.Serialization.TypeSpecific;
using log4net;

namespace Aloha.Automation.Integration.Serialization
{
    public class CompositeSerializer : ISerializer
	{
		/// <summary>
		/// Chains to the type-list constructor with this assembly's types plus those of the given
		/// assemblies.
		/// </summary>
		public CompositeSerializer(params Assembly[] assemblies) : this(AllTypesFromThisAssemblyAnd(assemblies)) { }

		/// <summary>
		/// Returns this assembly's types first, then each type from the given assemblies that is
		/// not already present; a type found twice appears once.
		/// </summary>
		public static Type[] AllTypesFromThisAssemblyAnd(params Assembly[] assemblies)
		{
			List<Type> allTypes = new List<Type>();
			allTypes.AddRange(typeof(CompositeSerializer).Assembly.GetTypes());

			foreach (Assembly assembly in assemblies)
			{
                foreach (Type t in assembly.GetTypes())
				{
					if (!allTypes.Contains(t))
					{
						allTypes.Add(t);
					}
				}
			}

			return allTypes.ToArray();
		}

		/// <summary>
		/// List order decides which serializer wins when more than one accepts a type, because
		/// SerializerFor stops at the first match.
		/// </summary>
		private readonly IList<ISerializer> m_Serializers = new List<ISerializer>
		                                                    	{
		                                                    		{ new Int32Serializer() },
		                                                    		{ new UInt16Serializer() },
		                                                    		{ new StringSerializer() },
		                                                    		{ new TimeSpanSerializer() },
		                                                    		{ new EnumSerializer() },
		                                                    		{ new ByteSerializer() },
		                                                    		{ new BoolSerializer() },
		                                                    		{ new DateTimeSerializer() },
		                                                    		{ new UInt32Serializer() },
		                                                    		{ new Int64Serializer() },
		                                                    		{ new DoubleSerializer() },
		                                                    	};

		private readonly object m_SerializionDiscoveryLocker = new object();
		private readonly IDictionary<Type, ISerializer> m_SerializersByFieldType = new Dictionary<Type, ISerializer>();

		public CompositeSerializer(IEnumerable<Type> typesToSerialize)
		{
			// These run after the field initializer, so they come after the primitives in search
			// order, with the declaration-based serializer last.
			m_Serializers.Add(new GuidSerializer(this));
			m_Serializers.Add(new TypeSerializer(new TypeCodeMappings(typesToSerialize)));
			m_Serializers.Add(new ArraySerializer(this));
			m_Serializers.Add(new KeyedFieldValueSerializer(this));
			m_Serializers.Add(new EntrySerializer(this));
			m_Serializers.Add(new LogHeaderSerializer());
			m_Serializers.Add(new StringDictionarySerializer(this));
			m_Serializers.Add(
				new CustomDeclarationBasedSerializer(
					this,
					constructor => new DirectConstructorCustomDeclarationFactory(constructor)));
		}

		public object ReadFrom(IBinaryReader reader, Type targetType)
		{
			return SerializerFor(targetType).ReadFrom(reader, targetType);
		}

		public TargetType ReadFrom<TargetType>(IBinaryReader reader)
		{
			return (TargetType) ReadFrom(reader, typeof (TargetType));
		}

		public void WriteTo(IBinaryWriter writer, object value)
		{
			Ensure.ArgumentIsNotNull(value, "value");

			// Dispatches on the value's runtime type, not on any declared type.
			SerializerFor(value.GetType()).WriteTo(writer, value);
		}

		public bool CanSerialize(Type type)
		{
			return null != SerializerFor(type, /* failIfNotFound = */ false);
		}

		public bool ShouldSerialize(object value, Type type, object explicitDefaultValue)
		{
			return SerializerFor(type).ShouldSerialize(value, type, explicitDefaultValue);
		}

		public static ICustomDeclarationFactory DirectConstructorFactoryCreator(IConstructor parameter)
		{
			return new DirectConstructorCustomDeclarationFactory(parameter);
		}

		/// <summary>
		/// A cached type returns directly. Otherwise each serializer is asked in list order, and
		/// the first that accepts is cached and returned. Example: for int[] the Int32 serializer
		/// compares types exactly and declines, while the array serializer accepts any array type.
		/// </summary>
		private ISerializer SerializerFor(Type fieldType, bool failIfNotFound = true)
		{
			lock (m_SerializionDiscoveryLocker)
			{
				ISerializer serializer;
				if (!m_SerializersByFieldType.TryGetValue(fieldType, out serializer))
				{
					foreach (ISerializer typeSerializer in m_Serializers)
					{
						if (typeSerializer.CanSerialize(fieldType))
						{
							m_SerializersByFieldType.Add(fieldType, typeSerializer);
							return typeSerializer;
						}
					}
				}

				// A type that no serializer accepts is not cached, so every later call searches
				// the list again; with failIfNotFound false the result is null, which CanSerialize
				// turns into false.
				if (null == serializer && failIfNotFound)
				{
					Ensure.ThatFailureHappens("Could not find a serializer for field type {0}", fieldType.Name);
				}

				return serializer;
			}
		}
	}
}

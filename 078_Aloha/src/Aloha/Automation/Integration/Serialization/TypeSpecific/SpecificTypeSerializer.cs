/*
 * Base for serializers of one exact type. Subclasses supply the typed read and write, while this
 * class checks and casts values and decides whether a value differs from its default.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
	public abstract class SpecificTypeSerializer<T> : ISerializer
	{
		protected abstract T ReadDataFrom(IBinaryReader reader, Type targetType);
		protected abstract void WriteDataTo(IBinaryWriter writer, T value);

		public object ReadFrom(IBinaryReader reader, Type targetType) { return ReadDataFrom(reader, targetType); }

		public TargetType ReadFrom<TargetType>(IBinaryReader reader)
		{
			return (TargetType) ReadFrom(reader, typeof (TargetType));
		}

		public void WriteTo(IBinaryWriter writer, object value)
		{
			// Confirms the value is a T before the cast below.
			Ensure.ThatValueIs<T>(value);
			WriteDataTo(writer, (T) value);
		}

		public virtual bool CanSerialize(Type type)
		{
			// Matches the exact type only, so subclasses of T and Nullable<T> are not accepted
			// here.
			return typeof (T) == type;
		}

		/// <summary>
		/// Returns false for null or for a value equal to the default, which is default(T) unless
		/// an explicit default is given. Example for int: with no explicit default, 0 is skipped
		/// and 5 is written; with explicit default 5, 5 is skipped and 0 is written. The type
		/// argument is not used.
		/// </summary>
		public bool ShouldSerialize(object value, Type type, object explicitDefaultValue)
		{
			T defaultValue = default(T);

			if (null != explicitDefaultValue)
			{
				Ensure.That(
					explicitDefaultValue is T,
					"Expecting {0} to be of the correct type when serializing"
				);

				defaultValue = (T) explicitDefaultValue;
			}

			if (value == null) return false;

			return !value.Equals(defaultValue);
		}
	}
}

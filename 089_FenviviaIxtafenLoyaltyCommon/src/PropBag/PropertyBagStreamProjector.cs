/*
 * Serializes a property bag into a binary stream. produce writes the entry count as a short, then
 * each entry's name, a one-byte type code, and the value encoded according to that code. Nested
 * bags and arrays of bags call back into produce, so a whole tree is written depth first into one
 * output stream. Cast failures are rethrown with the name of the property that caused them.
 */
using System;
using Fenvivia.Ixtafen.Loyalty.Common.DataTypes;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    /// <summary>
    /// PropertyBagStreamProjector.  This class projects PropertyBags as binary files
    /// which can be exchanged between processes.  This class is intended for internal
    /// use when constructing inter-process communication.
    /// </summary>
    public class PropertyBagStreamProjector
    {
        /// <summary>
        /// Every write goes to this one stream, including the writes for nested bags.
        /// </summary>
        private PropertyBagOutputStream m_out;
        private int m_version;

        public PropertyBagStreamProjector(PropertyBagOutputStream output, int version)
        {
            m_out = output;
            m_version = version;

        }

        public void produce(PropertyBagImpl bag)
        {
            PropertyBagImpl.PropertyBagEntry[] entries = bag.getEntries();
            // The count comes first so a reader knows how many name, type and value groups follow.
            m_out.writeShort((short)entries.Length);

            // write the name and type
            for (int i = 0; i < entries.Length; i++)
            {
                PropertyBagImpl.PropertyBagEntry entry = entries[i];
                m_out.writeString(entry.m_Name);

				TryProjectField(entry);
            }
        }

        private void TryProjectField(PropertyBagImpl.PropertyBagEntry entry)
        {
            try
            {
                projectField(entry.m_Type, entry.m_Value);
            }
            catch (InvalidCastException e)
            {
                // Rewraps the cast error with the entry's name and keeps the original as the inner
                // exception. When the failure is inside a nested bag, both levels wrap it, giving
                // "Error converting bag property Outer: Error converting bag property Inner: ...".
                throw new InvalidCastException("Error converting bag property " + entry.m_Name + ": " + e.Message, e);
            }
        }

        private void projectField(int type, Object value)
        {
            // The type code comes before every value, including nested bags and array elements, so
            // a reader can choose how to decode what follows.
            m_out.writeByte((byte)type);
            // A type code with no matching case leaves only the code byte in the stream.
            switch (type)
            {
                case PropertyBag.DT_BOOL:
                    m_out.writeBoolean((Boolean)value);
                    break;
                case PropertyBag.DT_STRING:
                    m_out.writeString((String)value);
                    break;
                case PropertyBag.DT_TIME_OF_DAY:
                    m_out.writeTime((Fenvivia.Ixtafen.Loyalty.Common.DataTypes.TimeOfDay)value);
                    break;
                case PropertyBag.DT_TIME_EX:
                    m_out.writeTimeEx((Fenvivia.Ixtafen.Loyalty.Common.DataTypes.TimeOfDay)value);
                    break;
                case PropertyBag.DT_CHAR:
                    m_out.writeChar((char)value);
                    break;
                case PropertyBag.DT_UINT:
                    // A given boxed value can match only one of these tests. A value of any other
                    // type writes nothing after the type byte.
                    if (value is int)
                    {
                        m_out.writeInt((int)value);
                    }
                    if (value is uint)
                    {
                        m_out.writeUint((uint)value);
                    }
                    if (value is long)
                    {
                        m_out.writeInt((int)(long)value);
                    }
                    break;

                case PropertyBag.DT_BYTE:
                    if (value is byte)
                    {
                        m_out.writeByte((byte)value);
                    }
                    if (value is int)
                    {
                        m_out.writeByte((byte)((int)value));
                    }
                    break;

                case PropertyBag.DT_LONG:
                    if (value is ulong)
                    {
                        ulong v = (ulong)value;
                        // Values above long.MaxValue do not fit the signed 64-bit field, so they
                        // are rejected here and then rewrapped with the property name.
                        if (v > (ulong)long.MaxValue)
                        {
                            throw new InvalidCastException("PropertyBag does not support unsigned integers with a value > 9223372036854775807");
                        }
                        m_out.writeLong((long)(ulong)value);
                    }
                    if (value is long)
                    {
                        m_out.writeLong((long)value);
                    }
                    break;

                case PropertyBag.DT_FLOAT:
                    // Unboxing needs an actual float; a boxed double here throws
                    // InvalidCastException.
                    m_out.writeFloat((float)(value));
                    break;

                case PropertyBag.DT_DOUBLE:
                    // PropertyBagSerializer sends decimal properties under this code too.
                    m_out.writeDouble(Convert.ToDouble(value));
                    break;

                case PropertyBag.DT_CURRENCY:
                    // A boxed decimal must be converted explicitly, because unboxing it as double
                    // would throw. Any other value must already be a boxed double.
                    if (value is decimal)
                    {
                        m_out.writeDouble((double)(decimal)(value));
                    }
                    else
                    {
                        m_out.writeDouble((double)(value));
                    }
                    break;

                case PropertyBag.DT_DATE:
                    m_out.writeDate((DateTime?)(value));
                    break;

                case PropertyBag.DT_PROPERTY_BAG:
                    // The nested bag is written in place as its own count and entries.
                    PropertyBagImpl nb = (PropertyBagImpl)value;
                    produce(nb);
                    break;

                case PropertyBag.DT_ARRAY:
                    // Each element must be a bag. It is written as the bag type code followed by
                    // that bag's count and entries.
                    Object[] list = (Object[])value;
                    m_out.writeShort((short)list.Length);
                    foreach (Object  o in list)
                    {
                        projectField(PropertyBag.DT_PROPERTY_BAG, (PropertyBagImpl)o);
                    }
                    break;
            }
        }
    }
}

/*
 * Marks a property with its position offset in a request or response. It can be applied only to
 * properties, and the offset is set once in the constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace Zallenix.Loyalty.Givex.Messaging.Serialization
{
  [ComVisible(false)]
  [AttributeUsage(AttributeTargets.Property)]
  public class PropertyIndexAttribute : Attribute
  {
    public int Offset { get; private set; }

    public PropertyIndexAttribute(int offset)
    {
      Offset = offset;
    }
  }
}

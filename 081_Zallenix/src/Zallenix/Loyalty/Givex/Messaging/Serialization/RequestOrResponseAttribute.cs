/*
 * Tags a message class with the RequestType it belongs to.
 */
using System;
using System.Runtime.InteropServices;

namespace Zallenix.Loyalty.Givex.Messaging.Serialization
{
  [ComVisible(false)]
  public class RequestOrResponseAttribute : Attribute
  {
    public RequestType RequestType { get; private set; }

    public RequestOrResponseAttribute(RequestType requestType)
    {
      RequestType = requestType;
    }

    /// <summary>
    /// Inherited attributes are not searched, so a subclass does not pick up its base's tag. A type
    /// without the attribute yields Unknown.
    /// </summary>
    public static RequestType GetRequestType(Type forType)
    {
      object[] attributes = forType.GetCustomAttributes(typeof(RequestOrResponseAttribute), false);

      if (attributes == null || attributes.Length < 1)
      {
        return RequestType.Unknown;
      }

      var attribute = (RequestOrResponseAttribute)attributes[0];
      return attribute.RequestType;
    }
  }
}

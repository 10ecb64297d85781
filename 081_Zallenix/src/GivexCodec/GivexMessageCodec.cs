/*
 * Converts loyalty messages between objects and Base64 text. A request goes through the serializer
 * to bytes and then to a Base64 string. A response string is Base64-decoded and handed to the
 * deserializer as the requested response type. DecodeForLog turns the same Base64 text into a
 * readable line for logs. Each instance builds its own serializer and deserializer when
 * constructed.
 */
namespace GivexCodec
{
  using Zallenix.Loyalty.Givex.Messaging.Serialization;
  using ResponseParsing;
  using System;
  using System.Runtime.CompilerServices;
  using System.Text;

  internal sealed class GivexMessageCodec : IResponseParser
  {
    private readonly RequestSerializer m_Serializer;

    private readonly ResponseDeserializer m_Deserializer;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string SerializeRequest(object request)
    {
      byte[] data = m_Serializer.SerializeObject(request);
      return Convert.ToBase64String(data);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public TResult ParseResponse<TResult>(string response) where TResult : Zallenix.Loyalty.Givex.Messaging.GivexResponse
    {
      // Convert.FromBase64String throws FormatException on text that is not valid Base64, before
      // the deserializer is reached.
      byte[] data = Convert.FromBase64String(response);
      return m_Deserializer.Deserialize<TResult>(data);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string DecodeForLog(string value)
    {
      byte[] data = Convert.FromBase64String(value);
      // ASCII decoding turns any byte above 127 into '?', which is acceptable because the result
      // is only written to logs.
      string text = Encoding.ASCII.GetString(data);
      text = text.Replace('\u0002'.ToString(), "['").Replace('\u0003'.ToString(), "']").Replace('\u001C'.ToString(), "', '").Replace('\u0018'.ToString(), "CANCEL ");
      return text;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetProviderName()
    {
      // Always the same provider name, the one passed to Connect by the provider.
      return "Givex";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GivexMessageCodec()
    {
      m_Serializer = new RequestSerializer();
      m_Deserializer = new ResponseDeserializer();
    }
  }
}

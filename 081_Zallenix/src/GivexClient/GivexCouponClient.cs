/*
 * Sends coupon validate, redeem and void requests to a remote loyalty service and turns the
 * replies into typed response objects. Each public method builds a request with the language code
 * "en", the stored credentials and a converted check number. TryGetResponseOrDefault then sends it
 * only while the connector reports online: the request is serialized, handed to the connector's
 * processor under the serializer's provider name, and the reply is parsed. Most failures are
 * logged and become a null response, but a hang becomes a synthetic failed response.
 * VerifyResponse turns null into LoyaltyOfflineException and any nonzero Result into
 * LoyaltyResponseException, so callers get either a successful response or an exception.
 */
using System;
using Zallenix.Loyalty.Givex.Messaging;
using TelteBex;
using TelteBex.Diagnostics;
using CouponService;
using RemoteConnection;
using ResponseParsing;

namespace GivexClient
{
  internal class GivexCouponClient : ICouponService
  {
    /// <summary>
    /// The credentials are read once in the constructor and copied into every request this client
    /// builds.
    /// </summary>
    protected readonly string UserId;
    protected readonly string Password;
    /// <summary>
    /// Request and response bodies are written to the custom log channels only while these flags
    /// are true.
    /// </summary>
    private readonly bool m_logRequests;
    private readonly bool m_logResponses;

    // State
    protected IResponseParser Serializer { get; private set; }
    protected IRemoteConnection Connector { get; private set; }
    protected ILogWriter Logger { get; private set; }

    /// <summary>
    /// The web service user name and password come from the screen settings.
    /// </summary>
    public GivexCouponClient(KeypadScreen.IKeypadScreen settings, IResponseParser serializer, IRemoteConnection connector, ILogWriter logger)
    {
      UserId = settings.GetWebServiceUserName();
      Password = settings.GetWebServicePassword();
      Serializer = serializer;
      Connector = connector;
      Logger = logger;
    }

    /// <summary>
    /// The response is returned only when its Result is 0. Offline, unparseable or failed replies
    /// all surface as exceptions from VerifyResponse.
    /// </summary>
    public CouponValidateResponse ValidateCoupon(string givexNumber, int checkNumber)
    {
      var request = new CouponValidateRequest
                      {
                        LanguageCode = "en",
                        UserId = UserId,
                        Password = Password,
                        GivexNumber = givexNumber,
                        CheckNumber = ToHumanReadableId(checkNumber)
                      };

      var response = TryGetResponseOrDefault<CouponValidateResponse>(request);
      VerifyResponse(response);

      return response;
    }

    public RedemptionResponse RedeemCoupon(string givexNumber, decimal redeemAmount, int checkNumber)
    {
      var request = new RedemptionRequest
                      {
                        LanguagCode = "en",
                        UserID = UserId,
                        Password = Password,
                        GivexNumber = givexNumber,
                        Amount = redeemAmount,
                        CheckNumber = ToHumanReadableId(checkNumber)
                      };

      var response = TryGetResponseOrDefault<RedemptionResponse>(request);
      VerifyResponse(response);

      return response;
    }

    /// <summary>
    /// The cancel reply is checked and then dropped, so success is signalled only by the absence of
    /// an exception.
    /// </summary>
    public void VoidCoupon(string givexNumber, decimal redeemAmount, int checkNumber)
    {
      var request = new CancelRequest
                      {
                        LanguagCode = "en",
                        UserID = UserId,
                        Password = Password,
                        GivexNumber = givexNumber,
                        Amount = redeemAmount,
                        CheckNumber = ToHumanReadableId(checkNumber)
                      };

      var response = TryGetResponseOrDefault<CancelResponse>(request);
      VerifyResponse(response);
    }

    /// <summary>
    /// When the connector is offline nothing is sent and null is returned, which VerifyResponse
    /// reports as LoyaltyOfflineException.
    /// </summary>
    private TResponse TryGetResponseOrDefault<TResponse>(object request) where TResponse : GivexResponse
    {
      if (Connector.IsOnline())
      {
        return GetResponseForRequest<TResponse>(request);
      }

      return default(TResponse);
    }

    private TResponse GetResponseForRequest<TResponse>(object request) where TResponse : GivexResponse
    {
      // Both strings start as null so the catch handlers can log however far the exchange got. For
      // example, if serialization throws, both are logged as "null".
      string requestStringValue = null;
      string responseString = null;

      try
      {
        requestStringValue = Serializer.SerializeRequest(request);
        LogRequest(requestStringValue);

        var handleRequestResult =
          Connector.GetProcessor().HandleRequest(Serializer.GetProviderName(), requestStringValue);
        responseString = handleRequestResult.Message;

        LogResponse(responseString);

        // InvalidResponseException is caught before the general Exception handler so it gets only
        // the request/response log and not a second exception log.
        return Serializer.ParseResponse<TResponse>(responseString);
      }
      catch (InvalidResponseException e)
      {
        LogExceptionResult(requestStringValue, responseString, e);
        return default(TResponse);
      }
      catch (System.IO.IOException)
      {
        // IOException is logged with this fixed message only, without the request or reply text.
        Logger.Write(LogSeverityLevel.Error, "LoyaltyService threw an exception. See ObdaTra DEBOUT for more info.");
        return default(TResponse);
      }

      catch (ThreadHangException e)
      {
        return HandleThreadHangException<TResponse>(e);
      }
      catch (Exception e)
      {
        LogExceptionResult(requestStringValue, responseString, e);
        Logger.WriteException("GetResponseForRequest", e);
        return default(TResponse);
      }
    }

    private TResponse HandleThreadHangException<TResponse>(ThreadHangException e) where TResponse : GivexResponse
    {
      Logger.Write(LogSeverityLevel.Error, "LoyaltyService hung: " + e.Message);

      if (e.InnerStackTraces != null)
      {
        for (int i = 0; i < e.InnerStackTraces.Count; ++i)
        {
          // {0} is the newline, {1} is the one-based index and {2} is the trace. The second trace,
          // for example, is logged as "StackTrace 2:", a newline, the trace and three newlines.
          Logger.Write(LogSeverityLevel.Error, "StackTrace {1}:{0}{2}{0}{0}{0}", Environment.NewLine, 1 + i,
                       e.InnerStackTraces[i]);
        }
      }
      try
      {
        // CreateInstance needs a public parameterless constructor. If it fails, null is returned
        // and the caller reports the service as offline instead.
        var response = Activator.CreateInstance<TResponse>();
        // The Result is nonzero, so VerifyResponse throws LoyaltyResponseException carrying the
        // hang message rather than the offline exception.
        response.Result = 0x7F000001;
        response.ErrorMessage = e.Message;
        return response;
      }
      catch (Exception ex)
      {
        Logger.WriteException("GetResponseForRequest::ThreadHangException", ex);
        return default(TResponse);
      }
    }

    private void VerifyResponse(GivexResponse response)
    {
      // The null check must come first because the Result check would otherwise dereference a null
      // response.
      if (response == null)
      {
        throw new LoyaltyOfflineException();
      }

      if (response.Result != 0)
      {
        throw new LoyaltyResponseException(response);
      }
    }

    private void LogExceptionResult(string requestString, string responseString, Exception e)
    {
      // DecodeForLog returns null only for null input, so the literal "null" marks a stage that
      // was never reached.
      const string NULL = "null";
      // Both the request and the reply are decoded before logging.
      Logger.Write(LogSeverityLevel.Error, "GetResponseForRequest threw an exception {0}.\nRequest = {1}\nResponse = {2}", e.GetType().Name, DecodeForLog(requestString) ?? NULL, DecodeForLog(responseString) ?? NULL);
    }

    /// <summary>
    /// A null value passes through unchanged so the caller can substitute its own placeholder.
    /// </summary>
    private string DecodeForLog(string value)
    {
      if (value == null)
      {
        return null;
      }

      try
      {
        return Serializer.DecodeForLog(value);
      }
      catch
      {
        // If decoding fails, only the length is logged so the raw value never reaches the log.
        return "(length " + value.Length + ")";
      }
    }

    /// <summary>
    /// The category string selects the custom log channel; the display name prefixes the logged
    /// text.
    /// </summary>
    private void LogRequest(string request)
    {
      if (m_logRequests)
      {
        LogRequestOrResponse("DebugGivexLogRequests", "Request", request);
      }
    }

    private void LogResponse(string response)
    {
      if (m_logResponses)
      {
        LogRequestOrResponse("DebugGivexLogResponses", "Response", response);
      }
    }

    /// <summary>
    /// The category names the custom log channel; a decoding failure logs only the value's length.
    /// </summary>
    private void LogRequestOrResponse(string category, string displayName, string value)
    {
      try
      {
        string formattedValue = Serializer.DecodeForLog(value);
        Logger.WriteCustom(category, displayName + ": " + formattedValue);
      }
      catch
      {
        Logger.WriteCustom(category, LogSeverityLevel.Error, "{0}: Could not be parsed. {1}", displayName, value == null ? "null" : "(length " + value.Length + ")");
      }
    }

    /// <summary>
    /// Converts the integer check number to the ulong form that every request's CheckNumber
    /// property carries.
    /// </summary>
    private static ulong ToHumanReadableId(int checkNumber)
    {
      return Utils.GetHumanReadableId(checkNumber);
    }
  }
}

/*
 * Routes each HTTP request the consumer receives to a registered handler method. It builds the
 * method's arguments from the request and the URL regex groups, invokes it by reflection, and
 * turns its return value or exception into one HttpResponse. Working handlers sit in Handlers;
 * handlers whose own registration fails are moved to InvalidHandlers. The constructor claims the
 * consumer's single callback, so a consumer feeds only one router.
 */
using System;
using System.Reflection;
using System.Text;
using TelteBex;
using SyveTix.Http;

namespace SyveTix.REST
{
	using System.Net;
	using System.Text.RegularExpressions;
	using System.Xml;
	using Newtonsoft.Json.Linq;

	// this class will receive rest requests forwarded to it,
	// find the registered handler method for the request, invoke it
	// and return 1 response to the requester.

	public class AtgRestRouter
	{
		/// <summary>
		/// AtgRestServer reads this to build the span of the timer it passes in.
		/// </summary>
		public static int PingTimeoutSeconds = 5;
		private IHttpConsumer _consumer;
		private AtgTimer _emitter;

		private ILogWriter Debout = new NullLogWriter();

		public readonly RESTHandlerCollection Handlers = new RESTHandlerCollection();
		public readonly RESTHandlerCollection InvalidHandlers = new RESTHandlerCollection();

		private AtgRestRouter()
		{
			Handlers = new RESTHandlerCollection();
		}

		public AtgRestRouter(IHttpConsumer consumer, ILogWriter debout, AtgTimer emitter)
			: this()
		{
			_consumer = consumer;
			_emitter = emitter;

			// if there already is a callback registered
			if (consumer.ReceiveHttpRequestCallback != null)
			{
				// Refusing here keeps a second router from silently taking over another router's
				// request stream.
				throw new ArgumentException("Consumer has registered callback, need a new consumer!");
			}

			// From here on, every request the consumer receives goes through ProcessRequest.
			_consumer.ReceiveHttpRequestCallback = ProcessRequest;
			Debout = debout;
		}

		public void RegisterHandler(RESTRouterHandlerServer handler)
		{
			Debout.WriteFunctionStart("AtgRestRouter.RegisterHandler", handler);
			try
			{
				Handlers.RegisterHandler(handler);

				// The handler is added first and taken back out if its own registration returns
				// false. Exceptions are logged and not rethrown, so the caller cannot tell success
				// from failure.
				if (!handler.RegisterWithRouter(_consumer, _emitter))
				{
					Debout.Write(LogSeverityLevel.Error, "Did not register handler for prefix: {0}, HandlerId: {1}", handler.UriPrefix, handler.HandlerId);
					Handlers.RemoveHandler(handler);
					InvalidHandlers.RegisterHandler(handler);
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("AtgRestRouter.RegisterHandler", e);
			}
			finally
			{
				Debout.WriteFunctionEnd("AtgRestRouter.RegisterHandler");
			}
		}

		public void RemoveHandler(RESTRouterHandlerServer handler)
		{
			Debout.WriteFunctionStart("AtgRestRouter.RemoveHandler", handler);
			try
			{
				// The handler leaves the collection before it unregisters, so no new request is
				// routed to it during teardown.
				Handlers.RemoveHandler(handler);
				handler.UnRegisterWithRouter();
			}
			catch (Exception e)
			{
				Debout.WriteException("AtgRestRouter.RemoveHandler", e);
			}
			finally
			{
				Debout.WriteFunctionEnd("AtgRestRouter.RemoveHandler");
			}
		}

		public void RemoveAllHandlers()
		{
			foreach (var handler in Handlers)
			{
				RemoveHandler(handler);
			}
		}

		private HttpResponse ProcessRequest(HttpRequest request)
		{
			Debout.WriteFunctionStartCustom("AtgRestRouter", "AtgRestRouter.ProcessRequest", request);

			var response = new HttpResponse();

			try
			{
				// 1.) find the correct handler, get the REST object for the request
				// 2.) if statement to determine which (invoke unless some type of pre-processing is needed)
				RESTHandlerMethod resttMethod = null;
				Match reMatch = null;
				// A non-OK status here returns a response with only that status and no body.
				var statusCode = Handlers.FindMethodHandler(request.HttpMethod, request.RawUrl, request.EncryptContents, out resttMethod, out reMatch);

				// 404, 405
				if (statusCode != HttpStatusCode.OK)
				{
					Debout.Write(LogSeverityLevel.Error, "FindMethodHandler returned {0} searching for {1}:{2}", statusCode, request.HttpMethod, request.RawUrl);
					response = SetXmlErrorResponse(statusCode);
					return response;
				}

				Debout.WriteCustom("AtgRestRouter", "FindMethodHandler success");
				// 200
				// invoke the method

				// now get the correct parameters: the first param (if the method has one),
				// then the regex groups (if they exist)
				// we are skiping 0-index (the whole match)

				object[] prms;
				if (resttMethod.HasFirstParameter)
				{
					// Group 0 is the whole match. For a pattern with two capture groups,
					// Groups.Count is 3: with a first parameter, prms has 3 slots (request value,
					// group 1, group 2); without one, it has 2.
					prms = new object[reMatch.Groups.Count];
				}
				else
				{
					prms = new object[reMatch.Groups.Count - 1];
				}

				// Slot 0 gets the whole request, the body parsed as a JObject, or the URL query
				// parameters.
				switch (resttMethod.FirstParameter)
				{
					case RESTHandlerMethod.FirstParameterType.RestRequest:
						prms[0] = request;
						break;
					case RESTHandlerMethod.FirstParameterType.JObject:
						prms[0] = request.GetValue<JObject>();
						break;
					case RESTHandlerMethod.FirstParameterType.NameValueCollection:
						prms[0] = request.GetParameters();
						break;
				}

				// start at group 1
				// because the first group is the ENTIRE MATCH - not just the group regex in the match
				for (int i = 1; i < reMatch.Groups.Count; i++)
				{
					// For example, group 1 goes to slot 1 after a first parameter, or to slot 0
					// without one.
					var paramIndex = resttMethod.HasFirstParameter ? i : i - 1;
					// Captures are always passed as strings, and an optional group that did not
					// match gives an empty string.
					prms[paramIndex] = reMatch.Groups[i].ToString();
				}

				Debout.WriteCustom("AtgRestRouter", "Preparing to Invoke");

				object responseObject;
				try
				{
					responseObject = resttMethod.MethodToInvoke.Invoke(resttMethod.Handler, BindingFlags.Public, null, prms, null);
				}
				catch (TargetInvocationException te)
				{
					// The inner exception is rethrown so that a RESTException raised by the
					// handler reaches the catch below with its own code instead of becoming a 500.
					Debout.Write(LogSeverityLevel.Error, "Error processing method {0}", resttMethod.MethodToInvoke.Name);
					Debout.WriteException("AtgRestRouter.ProcessRequest.Invoke", te);
					// rethrow the inner exception..so a RESTException is handled below
					throw (te.InnerException ?? te);
				}

				Debout.WriteCustom("AtgRestRouter", "Invoke Complete: {0}", responseObject);

				// The response starts at 200. Null gives 204 with no body. A bare HttpStatusCode
				// sets only the status. RESTResponse copies raw bytes, encoding and, when set, the
				// content type. XmlDocument keeps 200. RESTResponseObject uses its own serializer.
				// Any other value goes through the default SetValue.
				if (responseObject == null)
				{
					response.StatusCode = HttpStatusCode.NoContent;
				}
				else if (responseObject is HttpStatusCode)
				{
					response.StatusCode = (HttpStatusCode)responseObject;
				}
				else if (responseObject is RESTResponse)
				{
					var restResponse = (RESTResponse)responseObject;
					response.StatusCode = restResponse.HttpCode;
					response.ContentEncoding = restResponse.ContentEncoding;
					if (restResponse.ContentType != null)
						response.ContentType = restResponse.ContentType;
					response.ContentBody = restResponse.Data;
				}
				else if (responseObject is XmlDocument)
				{
					response.SetXmlValue((XmlDocument)responseObject);
				}
				else if (responseObject is RESTResponseObject)
				{
					var restResponseObj = (RESTResponseObject)responseObject;
					response.StatusCode = restResponseObj.HttpCode;

					response.SetValue(restResponseObj.Data, restResponseObj.Serializer);
				}
				else
				{
					response.SetValue(responseObject);
				}
			}

			catch (RESTException reste)
			{
				// just collecting here....
				Debout.Write(LogSeverityLevel.Error, "ProcessRequest.RESTException code: {0}", reste.Code);
				Debout.WriteException("ProcessRequest.RESTException", reste);
				// The handler's own code becomes the status, with an XML body only when a
				// description is present.
				response = SetXmlErrorResponse(reste);
			}
			catch (Exception e)
			{
				Debout.WriteException("AtgRestRouter.ProcessRequest", e);
				// Any other failure becomes a 500 with a small HTML page.
				var errorMessage = generateErrorPage((int)HttpStatusCode.InternalServerError);
				response = SetHttpResponse(HttpStatusCode.InternalServerError, "text/html", errorMessage);
			}
			finally
			{
				// This also runs on the early not-found return, so every outcome is logged.
				Debout.WriteFunctionReturningCustom<HttpResponse>("AtgRestRouter", "AtgRestRouter.ProcessRequest", response);
			}

			return response;
		}

		private HttpResponse SetXmlErrorResponse(HttpStatusCode code)
		{
			// Only the status is set; the body stays empty.
			return new HttpResponse
			{
				StatusCode = code,
			};
		}

		private HttpResponse SetXmlErrorResponse(RESTException e)
		{
			var response = SetXmlErrorResponse(e.Code);

			// Without a description, the response carries only the status code.
			if (e.Description != null)
			{
				response.AddHeader("Content-Type", "text/xml");
				var str = @"<?xml version=""1.0"" encoding=""UTF-8""?>" +
					"<error>" +
					"<error-string>" +
					e.Description +
					"</error-string>" +
					"</error>";

				response.ContentType = "text/xml";
				response.SetStringValue(str);
			}

			return response;
		}

		private static HttpResponse SetHttpResponse(HttpStatusCode code, string ctype, string data)
		{
			var response = new HttpResponse();
			response.StatusCode = code;
			// Null data gives a status-only response. The header and UTF-8 encoding are set only
			// when a content type is given.
			if (data != null)
			{
				if (ctype != null)
				{
					response.AddHeader("Content-Type", ctype);
					response.ContentEncoding = Encoding.UTF8;
				}
				response.SetStringValue(data);
			}

			return response;
		}

		private static string generateErrorPage(int errorCode)
		{
			// For code 500, this yields the title "Error 500" and the heading "HTTP Error 500".
			return @"<html><head><title>Error " + errorCode + @"</title></head><body><h1>HTTP Error " + errorCode + "</h1></body></html>";
		}
	}
}

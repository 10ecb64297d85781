/*
 * Receives order-point notifications from a server as REST POST calls and raises them as .NET
 * events, and reads terminal state back from that server. Each handler method is routed by its
 * RESTHandler regex, reads a typed request body, raises the matching event if anything is
 * subscribed, and returns a status code. Every handler starts from BadRequest and switches to
 * NoContent only after the body has been read and all subscribers have returned. Exceptions are
 * logged and not rethrown. The property getters each pass a server path and a second value (0 or
 * false) to GetFromServer.
 */
using System;
using SybeDorCommon;
using SybeDorDisplayBoard;
using SyveTix.Http;
using System.Net;
using SyveTix.REST;

namespace DraneLor
{
    public class ZallenixOrderPointClientHandler : RESTRouterHandlerClient, SybeDorOrderPointEvents, SybeDorServiceBase
    {
        public ZallenixOrderPointClientHandler(HttpProducerFactoryBase producerFactory, string serverHandlerId)
            : base(producerFactory, serverHandlerId)
        {
        }

        public event StartOrderDel StartOrderEvent;

        public event EndOrderDel EndOrderEvent;

        public event UpdateOrderDel UpdateOrderEvent;

        public event OrderCancelDel CancelOrderEvent;

        public event OrderTerminalDel LogInEvent;

        public event OrderTerminalDel LogOutEvent;

        /// <summary>
        /// Prefix for this client's own routes. It differs from ServerUriPrefix, which names the
        /// server side.
        /// </summary>
        public override string UriPrefix
        {
            get
            {
                return "ZALLENIXOrderPointClient";
            }
        }

        public int TerminalId 
        {
            get
            {
                // Every read calls GetFromServer again, because nothing in this class stores the
                // value.
                return GetFromServer<int>("/TerminalId", 0);
            }
        }

        public bool DrivesDisplayBoard 
        {
            get { return GetFromServer<bool>("/DrivesDisplayBoard", false); }
        } 

        public bool IsLoggedIn 
        {
            get { return GetFromServer<bool>("/IsLoggedIn", false); }
        } 
    
        public Guid Ping()
        {
            // PingRest's result is wrapped in a Guid. The Guid constructor throws if the value is
            // not in a form it accepts, and nothing here catches that.
            return new Guid(PingRest());
        }

        /// <summary>
        /// The ^ and $ anchors make only the exact path /StartOrder match, so a path like
        /// /StartOrderX is not routed here.
        /// </summary>
        [RESTHandler(@"^/StartOrder$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode StartOrder(HttpRequest request)
        {
            this.Debout.WriteFunctionStart(DbgLevel.Docu, "ZallenixOrderPointClientHandler.StartOrder");

            // BadRequest is the fallback, so a body that fails to parse or a subscriber that
            // throws both end as 400.
            HttpStatusCode result = HttpStatusCode.BadRequest;
            try
            {
                DisplayUpdateData data = request.GetValue<DisplayUpdateData>();
                // With no subscribers the body is still parsed, so a malformed body returns
                // BadRequest even when nobody listens.
                if (this.StartOrderEvent != null)
                {
                    this.StartOrderEvent(data);
                }
                // Reached only when parsing and every subscriber finished without throwing.
                result = HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                this.Debout.WriteException("ZallenixOrderPointClientHandler.StartOrder", ex, "StartOrder");
            }
            finally
            {
                // Runs on both paths, so the logged result is whichever code the try or catch left
                // behind.
                this.Debout.WriteFunctionReturning(DbgLevel.Docu, "ZallenixOrderPointClientHandler.StartOrder", result);
            }
            return result;
        }

        /// <summary>
        /// Same flow as StartOrder, but it raises EndOrderEvent.
        /// </summary>
        [RESTHandler(@"^/EndOrder$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode EndOrder(HttpRequest request)
        {
            this.Debout.WriteFunctionStart(DbgLevel.Docu, "ZallenixOrderPointClientHandler.EndOrder");

            HttpStatusCode result = HttpStatusCode.BadRequest;
            try
            {
                DisplayUpdateData data = request.GetValue<DisplayUpdateData>();
                if (this.EndOrderEvent != null)
                {
                    this.EndOrderEvent(data);
                }
                result = HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                this.Debout.WriteException("ZallenixOrderPointClientHandler.EndOrder", ex, "EndOrder");
            }
            finally
            {
                this.Debout.WriteFunctionReturning(DbgLevel.Docu, "ZallenixOrderPointClientHandler.EndOrder", result);
            }
            return result;
        }

        /// <summary>
        /// Same flow as StartOrder, but it raises UpdateOrderEvent.
        /// </summary>
        [RESTHandler(@"^/UpdateOrder$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode UpdateOrder(HttpRequest request)
        {
            this.Debout.WriteFunctionStart(DbgLevel.Docu, "ZallenixOrderPointClientHandler.UpdateOrder");

            HttpStatusCode result = HttpStatusCode.BadRequest;
            try
            {
                DisplayUpdateData data = request.GetValue<DisplayUpdateData>();
                if (this.UpdateOrderEvent != null)
                {
                    this.UpdateOrderEvent(data);
                }
                result = HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                this.Debout.WriteException("ZallenixOrderPointClientHandler.UpdateOrder", ex, "UpdateOrder");
            }
            finally
            {
                this.Debout.WriteFunctionReturning(DbgLevel.Docu, "ZallenixOrderPointClientHandler.UpdateOrder", result);
            }
            return result;
        }

        [RESTHandler(@"^/CancelOrder$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode CancelOrder(HttpRequest request)
        {
            this.Debout.WriteFunctionStart(DbgLevel.Docu, "ZallenixOrderPointClientHandler.CancelOrder");

            HttpStatusCode result = HttpStatusCode.BadRequest;
            try
            {
                // Cancel uses its own body type, and only its TerminalId and CheckId reach
                // subscribers.
                DisplayCancelData data = request.GetValue<DisplayCancelData>();
                if (this.CancelOrderEvent != null)
                {
                    this.CancelOrderEvent(data.TerminalId, data.CheckId);
                }
                result = HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                this.Debout.WriteException("ZallenixOrderPointClientHandler.CancelOrder", ex, "CancelOrder");
            }
            finally
            {
                this.Debout.WriteFunctionReturning(DbgLevel.Docu, "ZallenixOrderPointClientHandler.CancelOrder", result);
            }
            return result;
        }
        [RESTHandler(@"^/LogIn$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode LogIn(HttpRequest request)
        {
            this.Debout.WriteFunctionStart(DbgLevel.Docu, "ZallenixOrderPointClientHandler.LogIn");

            HttpStatusCode result = HttpStatusCode.BadRequest;
            try
            {
                // The LogIn body is a bare integer terminal id, not a display data object.
                int terminalId = request.GetValue<int>();
                if (this.LogInEvent != null)
                {
                    this.LogInEvent(terminalId);
                }
                result = HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                this.Debout.WriteException("ZallenixOrderPointClientHandler.LogIn", ex, "LogIn");
            }
            finally
            {
                this.Debout.WriteFunctionReturning(DbgLevel.Docu, "ZallenixOrderPointClientHandler.LogIn", result);
            }
            return result;
        }
        [RESTHandler(@"^/LogOut$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode LogOut(HttpRequest request)
        {
            this.Debout.WriteFunctionStart(DbgLevel.Docu, "ZallenixOrderPointClientHandler.LogOut");

            HttpStatusCode result = HttpStatusCode.BadRequest;
            try
            {
                // Same bare-integer body as LogIn; it is passed to LogOutEvent instead.
                int terminalId = request.GetValue<int>();
                if (this.LogOutEvent != null)
                {
                    this.LogOutEvent(terminalId);
                }
                result = HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                this.Debout.WriteException("ZallenixOrderPointClientHandler.LogOut", ex, "LogOut");
            }
            finally
            {
                this.Debout.WriteFunctionReturning(DbgLevel.Docu, "ZallenixOrderPointClientHandler.LogOut", result);
            }
            return result;
        }

        /// <summary>
        /// Must match the factory's ServerUriPrefix so the factory and the clients it builds name
        /// the same server.
        /// </summary>
        public override string ServerUriPrefix { get { return "ZALLENIXOrderPoint"; } }
    }
}

using System;

using TelteBex;
using SyveTix.Http;
using SyveTix.REST;

namespace RendaTro {


  /// <summary>
  /// This class handles all responses from the OrderPoint webservice
  /// to interface wtih the RendaTro library.
  /// It HAS to extend RESTRouterHandlerServer to allow SyveTix to
  /// call the appropriate methods for us via the 'REST' infrastructure.
  /// </summary>
  public class ZallenixOrderPointServerHandler : SyveTix.REST.RESTRouterHandlerServer {
    /// <summary>
    /// The terminal number reported to the webservice.
    /// </summary>
    public int TerminalNumber { get; set; }
    /// <summary>
    /// We may and/or may not be ready to draw the display board
    /// </summary>
    public bool CanDriveDisplayBoard { get; set; }
    /// <summary>
    /// True while this terminal is logged in.
    /// </summary>
    private bool LoggedIn { get; set; }

    /// <summary>
    /// This is the base url for all urls.
    /// </summary>
    public override string UriPrefix { get { return "ZALLENIXOrderPoint"; } }

    /// <summary>
    /// Builds the client url for the given action.
    /// </summary>
    private string BuildUrl(string action) {
        // Every event is a POST under the same prefix, and only the action segment tells them
        // apart. For example, action "StartOrder" gives
        // "/ZALLENIXOrderPointClient/{HandlerId}/StartOrder".
        return string.Format("/ZALLENIXOrderPointClient/{0}/{1}", HandlerId, action);
    }

    public ZallenixOrderPointServerHandler(SyveTix.Http.HttpProducerFactoryBase clientFactory, string handlerId)
      :  base(clientFactory,handlerId) {
      Debout.WriteFunctionStart(3, "ZallenixOrderPointServerHandler.ZallenixOrderPointServerHandler");

      try {
      } catch ( Exception ex ) {
        Debout.WriteException("ZallenixOrderPointServerHandler.ZallenixOrderPointServerHandler", ex, "ZallenixOrderPointServerHandler", 38);
      } // try-catch
      finally {
        Debout.WriteFunctionEnd(3, "ZallenixOrderPointServerHandler.ZallenixOrderPointServerHandler");
      } // finally
    } // ZallenixOrderPointServerHandler()

    /// <summary>
    /// Called to send a WebServiceEvent to the subscriber to start an order.
    /// </summary>
    internal void StartOrder(string subscriberAddress, object data) {
      // Any exception, including one from SendSubscriberEvent, is logged and swallowed here and in
      // the other event senders below, so the caller never learns that an event was not delivered.
      Debout.WriteFunctionStart(3, "ZallenixOrderPointServerHandler.StartOrder", subscriberAddress);

      try {
        var request = new SyveTix.Http.HttpRequest("POST", BuildUrl("StartOrder"), data);

        SendSubscriberEvent(subscriberAddress, request);
      } catch ( Exception ex ) {
        Debout.WriteException("ZallenixOrderPointServerHandler.StartOrder", ex, "StartOrder", 44);
      } // try-catch
      finally {
        Debout.WriteFunctionEnd(3, "ZallenixOrderPointServerHandler.StartOrder");
      } // finally
    } // StartOrder()

    /// <summary>
    /// Called to send a WebServiceEvent to the subscriber to end an order.
    /// </summary>
    internal void EndOrder(string subscriberAddress, object data) {
      Debout.WriteFunctionStart(3, "ZallenixOrderPointServerHandler.EndOrder", subscriberAddress);

      try {
        var request = new SyveTix.Http.HttpRequest("POST", BuildUrl("EndOrder"), data);

        SendSubscriberEvent(subscriberAddress, request);
      } catch ( Exception ex ) {
        Debout.WriteException("ZallenixOrderPointServerHandler.EndOrder", ex, "EndOrder", 62);
      } // try-catch
      finally {
        Debout.WriteFunctionEnd(3, "ZallenixOrderPointServerHandler.EndOrder");
      } // finally
    } // EndOrder()

    /// <summary>
    /// Called to send a WebServiceEvent to the subscriber to update an order.
    /// </summary>
    internal void UpdateOrder(string subscriberAddress, object data) {
      Debout.WriteFunctionStart(3, "ZallenixOrderPointServerHandler.UpdateOrder", subscriberAddress);

      try {
        var request = new SyveTix.Http.HttpRequest("POST", BuildUrl("UpdateOrder"), data);

        SendSubscriberEvent(subscriberAddress, request);
      } catch ( Exception ex ) {
        Debout.WriteException("ZallenixOrderPointServerHandler.UpdateOrder", ex, "UpdateOrder", 80);
      } // try-catch
      finally {
        Debout.WriteFunctionEnd(3, "ZallenixOrderPointServerHandler.UpdateOrder");
      } // finally
    } // UpdateOrder()

    /// <summary>
    /// Called to send a WebServiceEvent to the subscriber to cancel an order.
    /// </summary>
    internal void CancelOrder(string subscriberAddress, object data) {
      Debout.WriteFunctionStart(3, "ZallenixOrderPointServerHandler.CancelOrder", subscriberAddress, data);

      try {
        var request = new SyveTix.Http.HttpRequest("POST", BuildUrl("CancelOrder"), data);

        SendSubscriberEvent(subscriberAddress, request);
      } catch ( Exception ex ) {
        Debout.WriteException("ZallenixOrderPointServerHandler.CancelOrder", ex, "CancelOrder", 98);
      } // try-catch
      finally {
        Debout.WriteFunctionEnd(3, "ZallenixOrderPointServerHandler.CancelOrder");
      } // finally
    } // CancelOrder()

    /// <summary>
    /// Called to send a WebServiceEvent to the subscriber that the terminal logged in.
    /// </summary>
    internal void LogIn(string subscriberAddress, int terminalId) {
      Debout.WriteFunctionStart(3, "ZallenixOrderPointServerHandler.LogIn", subscriberAddress, terminalId);

      try {
        // LoggedIn is set before the send, so IsLoggedIn reports true even when the LogIn event
        // never reaches the subscriber.
        LoggedIn = true;

        // The body is the terminalId argument, not TerminalNumber. Nothing here ties the two
        // together, so the id sent may differ from what TerminalId reports.
        var request = new SyveTix.Http.HttpRequest("POST", BuildUrl("LogIn"), terminalId);

        SendSubscriberEvent(subscriberAddress, request);
      } catch ( Exception ex ) {
        Debout.WriteException("ZallenixOrderPointServerHandler.LogIn", ex, "LogIn", 117);
      } // try-catch
      finally {
        Debout.WriteFunctionEnd(3, "ZallenixOrderPointServerHandler.LogIn");
      } // finally
    } // LogIn()

    /// <summary>
    /// Called to send a WebServiceEvent to the subscriber that the terminal logged out.
    /// </summary>
    internal void LogOut(string subscriberAddress, int terminalId) {
      Debout.WriteFunctionStart(3, "ZallenixOrderPointServerHandler.LogOut", subscriberAddress, terminalId);

      try {
        // Cleared before the send for the same reason: local state changes even if the LogOut
        // event is lost.
        LoggedIn = false;

        var request = new SyveTix.Http.HttpRequest("POST", BuildUrl("LogOut"), terminalId);

        SendSubscriberEvent(subscriberAddress, request);
      } catch ( Exception ex ) {
        Debout.WriteException("ZallenixOrderPointServerHandler.LogOut", ex, "LogOut", 136);
      } // try-catch
      finally {
        Debout.WriteFunctionEnd(3, "ZallenixOrderPointServerHandler.LogOut");
      } // finally
    } // LogOut()

    /* These methods CAN NOT be renamed as they are accessed via HTTPRequests */

    /// <summary>
    /// Called to get the TerminalId currently being used.
    /// </summary>
    [SyveTix.REST.RESTHandler(@"^/TerminalId$")]
    public int TerminalId() {
      // The route pattern is anchored at both ends, so only the exact path matches. The value is 0
      // until the owner sets TerminalNumber.
      return TerminalNumber;
    } //TerminalId()

    /// <summary>
    /// Called to let the webservice know if this terminal drives the display board.
    /// </summary>
    [SyveTix.REST.RESTHandler(@"^/DrivesDisplayBoard$")]
    public bool DrivesDisplayBoard() {
      // False until set, so a terminal that has not been configured reports that it does not drive
      // the board.
      return CanDriveDisplayBoard;
    } //DrivesDisplayBoard()

    /// <summary>
    /// Called to let the webservice know if were currently logged in.
    /// </summary>
    [SyveTix.REST.RESTHandler(@"^/IsLoggedIn$")]
    public bool IsLoggedIn() {
      // Reflects the last LogIn or LogOut call on this instance and is false before either runs.
      return LoggedIn;
    } //IsLoggedIn()

  }
}

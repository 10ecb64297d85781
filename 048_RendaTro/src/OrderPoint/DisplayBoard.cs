/*
 * Drives an Order-Point display for one terminal by sending messages through
 * DisplayRoutes.SendObjectToClient. UpdateDisplay reads the current check's totals, entries,
 * promos and comps, and sends them as StartOrder on the first update and UpdateOrder after that.
 * EndOfOrder sends EndOrder, and CancelOrder sends CancelOrder. The inherited OrderStarted flag
 * carries the order's progress between these calls. When StopUpdating is set, it suppresses
 * updates until ClearDisplayTracker resets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using CybeLor;

namespace RendaTro.OrderPoint
{
    internal sealed class DisplayBoard : DisplayBoardBase
    {
        #region Constructor(s)
        public DisplayBoard(DisplayRoutes displayRoutes, int terminal, ILogWriter debout)
            : base(displayRoutes, terminal, debout)
        {
            DisplayBoardBase.Debout.Write(LogSeverityLevel.ZALLENIX_WARNING_INFORMATION,
            "OrderPoint.DisplayBoard : Finished Creating DisplayBoard processor");
        }
        #endregion

        #region SybeDorDisplayBoard interface implementation
        public override TelteBex.DisplayBoardTypes ProcessorType
        {
            get { return TelteBex.DisplayBoardTypes.OrderPoint; }
        }

        // Get the Data for an Order-Point message
        private DisplayUpdateData GetDisplayUpdateEntriesCheckData(int checkId)
        {

            // Subtotal and tax are filled through out parameters by the next call and passed into
            // the update data unchanged.
            double subTotal;
            double tax;
            AlohaFOHObject.GetCheckTotal(checkId, out subTotal, out tax);

            int employeeId = AlohaFOHObject.GetLocalStateEmployeeId();
            DisplayEntryObject2[] entries = AlohaFOHObject.GetDisplayEntryObjects2OnCheck(Terminal, checkId);

            DisplayPromoObject[] promos = AlohaFOHObject.GetDisplayPromoObjectsOnCheck(Terminal, checkId);

            DisplayCompObject[] comps = AlohaFOHObject.GetDisplayCompObjectOnCheck(Terminal, checkId);
            // The entries fetched above are passed in here, so they must be read before the promo
            // item ids.
            IDictionary<int, IList<int>> allPromoItemIds = AlohaFOHObject.GetAllDisplayPromoItemIds(entries, Terminal, checkId);
            // All collections and totals go into one DisplayUpdateData, the same type EndOfOrder
            // sends with its collections left null.
            return new DisplayUpdateData(entries, promos, comps, allPromoItemIds, subTotal, tax, checkId, Terminal, employeeId);
        }
   
        /// <summary>
        /// Sends the cancel for this terminal and check, then clears the tracker and resets
        /// OrderStarted, so the next UpdateDisplay goes out as StartOrder. There is no try/catch
        /// here, so an exception from the send reaches the caller and OrderStarted keeps its value.
        /// </summary>
        public override void CancelOrder(int checkId)
        {
            Debout.Write("OrderPoint.CancelOrder() called");
            DisplayCancelData data = new DisplayCancelData(Terminal, checkId);
            this.DisplayRoutes.SendObjectToClient("CancelOrder", data);
            ClearDisplayTracker();

            OrderStarted = false;
        }

        /// <summary>
        /// Only flips StopUpdating from true to false, which lets UpdateDisplay send again. When
        /// updates are already running it does nothing.
        /// </summary>
        public override void ClearDisplayTracker()
        {
            if (StopUpdating)
            {
                Debout.Write(LogSeverityLevel.ZALLENIX_WARNING_INFORMATION, "Started update processing of check {0}");
                StopUpdating = false;
            }
        }

        /// <summary>
        /// When IsMeteorEnv is true the method returns before the try block. On that path neither
        /// the tracker nor OrderStarted is reset.
        /// </summary>
        public override void EndOfOrder(int checkId)
        {
            //on Meteor END ORDER can be called after transaction was completed
            if (AlohaFOHObject.IsMeteorEnv())
                return;

            DisplayBoardBase.Debout.WriteFunctionStart("OrderPoint.DisplayBoard.EndOfOrder");
            try
            {
                // Don't send the End Of Order Command if there was not a successful Start Order call
                if (!OrderStarted)
                {
                    Debout.Write(LogSeverityLevel.ZALLENIX_WARNING_INFORMATION,
                    "OrderPoint.EndOfOrder : Called before a successful Start Of Order occurred - Canceling invalid order");
                    CancelOrder(checkId);
                    return;
                }

                // Send the End Of Order method
                int employeeId = AlohaFOHObject.GetLocalStateEmployeeId();
                // The end-of-order message carries only identity: check id, terminal and employee
                // id. The entry, promo and comp collections are null, and subtotal and tax are
                // zero.
                DisplayUpdateData data = new DisplayUpdateData(null, null, null, null,0,0, checkId, Terminal, employeeId);
                this.DisplayRoutes.SendObjectToClient("EndOrder", data);

            }
            catch (Exception ex)
            { Debout.WriteException("OrderPoint.DisplayBoard.EndOfOrder", ex); }
            finally
            {
                // Runs after a sent EndOrder, after the cancel path and after a logged exception.
                // Any EndOfOrder that gets past the IsMeteorEnv check leaves the board ready for a
                // fresh StartOrder.
                DisplayBoardBase.Debout.WriteFunctionEnd("OrderPoint.DisplayBoard.EndOfOrder");
                ClearDisplayTracker();
                OrderStarted = false;
            }
        }

        public override void UpdateDisplay(int checkId)
        {
            DisplayBoardBase.Debout.WriteFunctionStart("OrderPoint.DisplayBoard.UpdateDisplay");
            // The result only feeds the exit log. Callers get no signal when the send fails.
            bool result = false;
            try
            {
                // While StopUpdating is set, the call sends nothing and only writes the entry and
                // exit logs.
                if (!StopUpdating)
                {
                    // Build the Order Point update data from the Check ID
                    DisplayUpdateData data = GetDisplayUpdateEntriesCheckData(checkId);
                    if (data != null)
                    {
                        // Send the appropriate type of message (Update/Start) to the Order Point
                        string messageKey = OrderStarted ? "UpdateOrder" : "StartOrder";
                        result = DisplayRoutes.SendObjectToClient(messageKey, data);
                        // Set once the send has been attempted, even when SendObjectToClient
                        // returned false, so later calls use UpdateOrder. An exception while
                        // building or sending skips this line, so the next call tries StartOrder
                        // again.
                        OrderStarted = true;
                    }
                }
            }
            catch (Exception ex)
            { DisplayBoardBase.Debout.WriteException("OrderPoint.DisplayBoard.UpdateDisplay", ex); }
            finally { Debout.WriteFunctionReturning<bool>("OrderPoint.DisplayBoard.UpdateDisplay", result); }
        }

        /// <summary>
        /// Only logs and shows a notice on the terminal. No message is sent to the display.
        /// </summary>
        public override void DisplayBoardTest()
        {
            DisplayBoardBase.Debout.Write(LogSeverityLevel.ZALLENIX_WARNING_INFORMATION,
            "OrderPoint.DisplayBoardTest : Starting Display Board Test"
            );
            DisplayBoardBase.Debout.Write(LogSeverityLevel.ZALLENIX_WARNING_INFORMATION,
            "OrderPoint.DisplayBoardTest : TESTING HAS NOT BEEN IMPLEMENTED FOR ORDER-POINT"
            );
            AlohaFOHObject.ShowMessageOnAloha("Display Board Test : HAS NOT BEEN IMPLEMENTED FOR ORDER-POINT");
        }

        #endregion
    }
}

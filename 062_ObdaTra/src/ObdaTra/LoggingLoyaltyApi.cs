/*
 * Wraps another ILoyaltyApi implementation and writes a log trail around the calls it forwards. A
 * forwarding method writes a start entry, hands its arguments unchanged to the wrapped object,
 * then logs the return value or the exception and rethrows it. Request and response objects are
 * dumped by a reflection walker that prints public properties as indented name = value lines and
 * recurses into nested objects up to a fixed depth. The verboseLogging flag decides whether those
 * dumps happen on the normal path. When the flag is off, the request is dumped after a failure
 * instead, so it still reaches the log.
 */
namespace ObdaTra
{
    using TelteBex;
    using Fenvivia.Ixtafen.Loyalty.Common.DataTypes;
    using Fenvivia.Ixtafen.Loyalty.Server.Api;
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.Remoting.Messaging;
    
    /// <summary>
    /// Implementation of a logging <see cref="ILoyaltyApi"/>
    /// </summary>
    class LoggingLoyaltyApi : ILoyaltyApi
    {
        /// <summary>
        /// Logger
        /// </summary>
        private ILogWriter debug;

        /// <summary>
        /// Implementation to wrap.
        /// </summary>
        private ILoyaltyApi impl;

        /// <summary>
        /// When true, LogObjectIfVerbose dumps requests and responses around each forwarded call
        /// and LogObjectForError does nothing. When false, the reverse holds: the success path
        /// writes only start and return entries, and a failing request is dumped from the catch
        /// block.
        /// </summary>
        private bool verboseLogging;

        /// <summary>
        /// Instance shortcut that dumps through this wrapper's own log writer, starting at the
        /// depth the caller passes. Every call in this class passes 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LogObject(object input, int lvl)
        {
            // NoInlining keeps each of these methods as its own frame in stack traces, so a logged
            // exception shows which wrapper it passed through.
            LogObject(this.debug, input, lvl);
        }

        /// <summary>
        /// Uses reflection to log the contents of an object.
        /// </summary>
        /// <param name="debout">The debug writer.</param>
        /// <param name="input">Object to be logged.</param>
        /// <param name="lvl">Depth level. Initial value should be zero.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogObject(ILogWriter debout, object input, int lvl)
        {
            // The whole walk at one level runs inside this try, so an exception from a property
            // getter or a cast ends the dump at this level only. Each nested call has its own
            // catch, so a failure inside a child object stops that child and the parent goes on
            // with its next property.
            try
            {
                // Indentation grows by three spaces per level, so lvl 2 gives six spaces. Nested
                // properties therefore line up under the Name = ... line that introduced them.
                var tabs = new string(' ', lvl * 3);
                // Levels 0 through 5 are expanded, and a call made at level 6 only prints the
                // marker. This also ends the walk when an object's property leads back to itself.
                if (lvl > 5)
                {
                    debout.Write("Maximum depth reached");
                    return;
                }

                // Only public instance properties are read, so fields and non-public members never
                // appear. Branch order matters. Null comes first. String is tested before the
                // IEnumerable branch, because a string is enumerable and would otherwise be listed
                // character by character. Arrays are handled before the general IEnumerable branch
                // for the same reason.
                foreach (var prop in input.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    // A getter that throws surfaces here and lands in the catch at the end,
                    // skipping the rest of this object's properties.
                    var value = prop.GetValue(input, null);
                    // A null value is written as null whatever the declared type, so every later
                    // branch works with a non-null value.
                    if (value == null)
                    {
                        // is value
                        debout.Write("{0}{1} = null", tabs, prop.Name);
                    }
                    else if (prop.PropertyType == typeof(string))
                    {
                        // is value
                        debout.Write("{0}{1} = {2}", tabs, prop.Name, value ?? "null");
                    }
                    else if (typeof(TimeOfDay).IsAssignableFrom(prop.PropertyType))
                    {
                        // The type test above admits subclasses of TimeOfDay as well. If the
                        // as-cast still yields null, a placeholder is written instead of throwing.
                        var bonusWindowStartTime = value as TimeOfDay;
                        if (bonusWindowStartTime == null)
                        {
                            debout.Write("{0}{1} = {2}", tabs, prop.Name, "<Could Not Convert!>");
                        }
                        else
                        {
                            // This format string adds no padding, so integer parts 9, 5 and 0 come
                            // out as 9:5:0 rather than 09:05:00.
                            debout.Write(
                                "{0}{1} = {2}:{3}:{4}",
                                tabs,
                                prop.Name,
                                bonusWindowStartTime.getHour(),
                                bonusWindowStartTime.getMinute(),
                                bonusWindowStartTime.getSecond());
                        }
                    }
                    else if (typeof(NumericType).IsAssignableFrom(prop.PropertyType))
                    {
                        // is value
                        debout.Write("{0}{1} = {2}", tabs, prop.Name, value ?? "null");
                    }
                    else if (typeof(AbstractStringType).IsAssignableFrom(prop.PropertyType))
                    {
                        // is value
                        debout.Write("{0}{1} = {2}", tabs, prop.Name, value ?? "null");
                    }
                    else if (prop.PropertyType.IsArray)
                    {
                        // The array is treated as object[] so that each element can be inspected
                        // on its own. For an empty array only the single Empty Array line is
                        // written, because the loop below then runs zero times.
                        var arr = (object[])value;
                        if (arr.Length == 0)
                        {
                            debout.Write("{0}{1} = Empty Array", tabs, prop.Name);
                        }
                        
                        // The index is written in brackets, as in Items[0] and Items[1], so each
                        // logged element can be matched to its position in the array.
                        for (var i = 0; i < arr.Length; i++)
                        {
                            var v = arr[i];
                            // An element is written inline when it is null, primitive or a
                            // string. Otherwise it gets a "Name[i] = ..." line followed by its own
                            // properties one level deeper.
                            if (v == null)
                            {
                                // is value
                                debout.Write("{0}{1}[{2}] = null", tabs, prop.Name, i);
                            }
                            else if (v.GetType().IsPrimitive || v is string)
                            {
                                // is value
                                debout.Write("{0}{1}[{2}] = {3}", tabs, prop.Name, i, v);
                            }
                            else
                            {
                                // is object
                                debout.Write("{0}{1}[{2}] = ...", tabs, prop.Name, i);
                                // A non-primitive element gets its own properties listed one level
                                // deeper, beneath its Name[i] = ... line.
                                LogObject(debout, v, lvl + 1);
                            }
                        }
                    }
                    else if (typeof(System.Collections.IEnumerable).IsAssignableFrom(prop.PropertyType))
                    {
                        // Lists and other collections come here. Their length is not known in
                        // advance, so a counter numbers the lines and is also used to detect the
                        // empty case after the loop.
                        var enumerable = (System.Collections.IEnumerable)value;
                        var enumeratorCounter = 0;
                        // Each element follows the same rule as the array branch. A null,
                        // primitive or string element is written inline, and anything else is
                        // expanded one level deeper.
                        foreach (var v in enumerable)
                        {
                            if (v == null)
                            {
                                // is value
                                debout.Write("{0}{1}[{2}] = null", tabs, prop.Name, enumeratorCounter++);
                            }
                            else if (v.GetType().IsPrimitive || v is string)
                            {
                                // is value
                                debout.Write("{0}{1}[{2}] = {3}", tabs, prop.Name, enumeratorCounter++, v);
                            }
                            else
                            {
                                // is object
                                debout.Write("{0}{1}[{2}] = ...", tabs, prop.Name, enumeratorCounter++);
                                LogObject(debout, v, lvl + 1);
                            }
                        }

                        // The empty note comes after the loop, because a general enumerable is
                        // only known to be empty once it has been walked. For a list of three
                        // items the counter ends at 3 and nothing is written here.
                        if (enumeratorCounter == 0)
                        {
                            debout.Write("{0}{1} = Empty Enumerable", tabs, prop.Name);
                        }
                    }
                    else if (prop.PropertyType.IsPrimitive)
                    {
                        // is value
                        debout.Write("{0}{1} = {2}", tabs, prop.Name, value);
                    }
                    else
                    {
                        // is object
                        debout.Write("{0}{1} = ...", tabs, prop.Name);
                        // Any other type, including a nested data object or a struct such as
                        // DateTime, Guid or decimal, is written as Name = ... with its public
                        // properties listed one level deeper rather than as its ToString text.
                        LogObject(debout, value, lvl + 1);
                    }
                }
            }
            catch (Exception e)
            {
                // The error is written to the same writer and not rethrown, so a failing dump does
                // not interrupt the forwarded loyalty call.
                debout.Write("LogObject", e.Message);
            }
        }
        
        /// <summary>
        /// Used before and after forwarded calls. It dumps only when the verbose flag is on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LogObjectIfVerbose(object o)
        {
            // A null object or a failing getter is already caught inside the static walker, so
            // this handler only sees errors that escape it, such as the writer itself throwing
            // from the walker's catch.
            try
            {
                if (this.verboseLogging)
                {
                    this.LogObject(o, 0);
                }
            }
            catch (Exception e)
            {
                // The failed dump is reported at ERROR severity, followed by the exception details
                // under this method's name.
                this.debug.Write(LogSeverityLevel.ERROR, "Error while attempting to log object");
                this.debug.WriteException("LogObjectIfVerbose", e);
            }
        }
        
        /// <summary>
        /// Counterpart used in catch blocks. It dumps only when the verbose flag is off. With the
        /// flag on, every caller here has already written the request before forwarding, so the
        /// request reaches the log in both modes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LogObjectForError(object o)
        {
            try
            {
                if (!this.verboseLogging)
                {
                    this.LogObject(o, 0);
                }
            }
            catch (Exception e)
            {
                this.debug.Write(LogSeverityLevel.ERROR, "Error while attempting to log object");
                this.debug.WriteException("LogObjectForError", e);
            }
        }
        
        /// <summary>
        /// The start entry picks out the assignment index, card number, check id and business date,
        /// so they are visible even with verbose logging off. These fields are read before the try,
        /// so a null request fails before this method's catch can record it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxAssignResponse TxAssign(Guid transactionId, TxAssignRequest request)
        {
            this.debug.WriteFunctionStart("TxAssign AssignId={0}, CardNum={1}, CheckId={2}, DOB={3}", request.assignmentIndex, request.cardNumber, request.checkID, request.dateOfBusiness);
            this.LogObjectIfVerbose(request);
            try
            {
                // The wrapped implementation receives the same transaction id and request object
                // it was given here.
                var response = this.impl.TxAssign(transactionId, request);
                this.debug.Write("TxAssignResult:");
                this.LogObjectIfVerbose(response);
                // The response is passed through WriteFunctionReturning, which logs the return,
                // and the value it yields is what this method hands back.
                return this.debug.WriteFunctionReturning("TxAssign", response);
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxAssign", e);
                // A bare throw rethrows the original exception with its stack trace intact, so
                // callers see the wrapped implementation's failure rather than a new exception.
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TxCompleteAssignment(Guid transactionId, TxCompleteAssignmentRequest parameters)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxAssignResponse TxAssignDelete(Guid assignTransactionId, TxAssignRequest request, Guid deleteTransactionId)
        {
            // The start entry records the assign and delete transaction ids but none of the
            // request's fields. The full request is dumped only in verbose mode or after a
            // failure.
            this.debug.WriteFunctionStart("TxAssignDelete", assignTransactionId, deleteTransactionId);
            this.LogObjectIfVerbose(request);
            try
            {
                var response = this.impl.TxAssignDelete(assignTransactionId, request, deleteTransactionId);
                this.debug.Write("TxAssignDelete:");
                this.LogObjectIfVerbose(response);
                return this.debug.WriteFunctionReturning("TxAssignDelete", response);
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxAssignDelete", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TxAccept(Guid transactionId, TxAcceptRequest request)
        {
            // Only the transaction id goes into the start entry. Inside the try, the request is
            // dumped in full whatever the verbose flag says.
            this.debug.WriteFunctionStart("TxAccept", transactionId);
            try
            {
                this.LogObject(request, 0);
                this.impl.TxAccept(transactionId, request);
                // Void calls close with WriteFunctionEnd instead of a return entry, since there is
                // no result to log.
                this.debug.WriteFunctionEnd("TxAccept");
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxAccept", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TxAcceptClose(Guid acceptTransactionId, TxAcceptRequest acceptRequest, Guid closeTransactionId, TxCloseRequest closeRequest)
        {
            // Both request objects are dumped before the single combined call, accept first and
            // then close. On failure, each is passed to LogObjectForError in the same order.
            this.debug.WriteFunctionStart("TxAcceptClose", acceptTransactionId, closeTransactionId);
            try
            {
                this.LogObject(acceptRequest, 0);
                this.LogObject(closeRequest, 0);
                this.impl.TxAcceptClose(acceptTransactionId, acceptRequest, closeTransactionId, closeRequest);
                this.debug.WriteFunctionEnd("TxAcceptClose");
            }
            catch (Exception e)
            {
                this.LogObjectForError(acceptRequest);
                this.LogObjectForError(closeRequest);
                this.debug.WriteException("TxAcceptClose", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TxClose(Guid transactionId, TxCloseRequest request)
        {
            // Like TxAssign, the identifying fields are read from the close request before the
            // try, so the request must not be null.
            this.debug.WriteFunctionStart("TxClose AssignId={0}, CardNum={1}, CheckId={2}, DOB={3}", request.assignmentIndex, request.cardNumber, request.checkID, request.dateOfBusiness);
            try
            {
                this.LogObject(request, 0);
                this.impl.TxClose(transactionId, request);
                this.debug.WriteFunctionEnd("TxClose");
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxClose", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TxDelete(Guid transactionId, TxDeleteRequest request)
        {
            // The delete request supplies the same four identifying fields for the start entry,
            // and is then dumped in full regardless of the verbose flag.
            this.debug.WriteFunctionStart("TxDelete AssignId={0}, CardNum={1}, CheckId={2}, DOB={3}", request.assignmentIndex, request.cardNumber, request.checkID, request.dateOfBusiness);
            try
            {
                this.LogObject(request, 0);
                this.impl.TxDelete(transactionId, request);
                this.debug.WriteFunctionEnd("TxDelete");
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxDelete", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxLookupResponse TxLookup(Guid transactionId, string searchText)
        {
            // The search text goes into the start entry as passed. With no request object, the
            // failure path only records the exception.
            this.debug.WriteFunctionStart("TxLookup", transactionId, searchText);
            try
            {
                var response = this.impl.TxLookup(transactionId, searchText);
                this.LogObjectIfVerbose(response);
                return this.debug.WriteFunctionReturning("TxLookup", response);
            }
            catch (Exception e)
            {
                this.debug.WriteException("TxLookup", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxReportResponse TxReport(Guid transactionId, TxReportRequest request)
        {
            // Request and response are dumped whatever the verbose flag says. The request dump
            // sits outside the try, so the catch covers only the forwarded call and what follows
            // it.
            this.debug.WriteFunctionStart("TxReport", transactionId);
            this.LogObject(request, 0);
            try
            {
                var response = this.impl.TxReport(transactionId, request);
                this.LogObject(response, 0);
                return this.debug.WriteFunctionReturning("TxReport", response);
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxReport", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TxTransfer(Guid transactionId, TxTransferRequest request)
        {
            // Only the transaction id is written in the start entry. The request object carries
            // the transfer details to the log.
            this.debug.WriteFunctionStart("TxTransfer", transactionId);
            this.LogObjectIfVerbose(request);
            try
            {
                this.LogObject(request, 0);
                this.impl.TxTransfer(transactionId, request);
                // Ends the trail for this void call once the wrapped transfer has returned without
                // throwing.
                this.debug.WriteFunctionEnd("TxTransfer");
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxTransfer", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StoreConfiguration TxGetStoreConfiguration()
        {
            // This parameterless overload does the forwarding. Its response is dumped only in
            // verbose mode, and a failure records the exception with no request dump.
            this.debug.WriteFunctionStart("TxGetStoreConfiguration");
            try
            {
                var response = this.impl.TxGetStoreConfiguration();
                this.LogObjectIfVerbose(response);
                return this.debug.WriteFunctionReturning("TxGetStoreConfiguration", response);
            }
            catch (Exception e)
            {
                this.debug.WriteException("TxGetStoreConfiguration", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StoreConfiguration TxGetStoreConfiguration(Guid transactionId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxGetOpenAssignmentsResponse TxGetOpenAssignments(Guid transactionId, TxGetOpenAssignmentsRequest request)
        {
            // Card number and transaction id go into the start entry, and the request and response
            // dumps follow the verbose flag.
            this.debug.WriteFunctionStart("TxGetOpenAssignments CardNum={0}, transaction Id={1}", request.cardNumber, transactionId);
            this.LogObjectIfVerbose(request);
            try
            {
                var response = this.impl.TxGetOpenAssignments(transactionId, request);
                this.LogObjectIfVerbose(response);
                return this.debug.WriteFunctionReturning("TxGetOpenAssignments", response);
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxGetOpenAssignments", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxGetMemberProfileResponse TxGetMemberProfile(Guid transactionId, TxGetMemberProfileRequest request)
        {
            // Card number and transaction id are written up front, so a profile lookup can be
            // traced without verbose logging.
            this.debug.WriteFunctionStart("TxGetMemberProfile CardNumber={0}, tranasctionId={1}", request.cardNumber, transactionId);
            this.LogObjectIfVerbose(request);
            try
            {
                var response = this.debug.WriteFunctionReturning("TxGetMemberProfile", this.impl.TxGetMemberProfile(transactionId, request));
                this.LogObjectIfVerbose(response);
                return this.debug.WriteFunctionReturning("TxGetMemberProfile", response);
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxGetMemberProfile", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxAddMemberProfileResponse TxAddMemberProfile(Guid transactionId, TxAddMemberProfileRequest request)
        {
            // The start entry holds only the transaction id. The profile data being added appears
            // only through the request dump.
            this.debug.WriteFunctionStart("TxAddMemberProfile", transactionId);
            this.LogObjectIfVerbose(request);
            try
            {
                var response = this.impl.TxAddMemberProfile(transactionId, request);
                this.LogObjectIfVerbose(response);
                return this.debug.WriteFunctionReturning("TxAddMemberProfile", response);
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxAddMemberProfile", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxAdjustCreditResponse TxAdjustCredit(Guid transactionId, TxAdjustCreditRequest request)
        {
            // Follows the common pattern. The start entry is followed by a verbose dump of the
            // request, the forwarded call and a verbose dump of the response, and the request is
            // dumped after a failure when it was not written earlier.
            this.debug.WriteFunctionStart("TxAdjustCredit", transactionId);
            this.LogObjectIfVerbose(request);
            try
            {
                var response = this.impl.TxAdjustCredit(transactionId, request);
                this.LogObjectIfVerbose(response);
                return this.debug.WriteFunctionReturning("TxAdjustCredit", response);
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxAdjustCredit", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxGetBonusPlanStandingsResponse TxGetBonusPlanStandings(Guid transactionId, TxGetBonusPlanStandingsRequest request)
        {
            // Card number and transaction id go into the start entry for the standings lookup.
            this.debug.WriteFunctionStart("TxGetBonusPlanStandings CardNumber={0}, tranasctionId={1}", request.cardNumber, transactionId);
            this.LogObjectIfVerbose(request);
            try
            {
                var response = this.debug.WriteFunctionReturning("TxGetBonusPlanStandings", this.impl.TxGetBonusPlanStandings(transactionId, request));
                this.LogObjectIfVerbose(response);
                return this.debug.WriteFunctionReturning("TxGetBonusPlanStandings", response);
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxGetBonusPlanStandings", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxTransferCreditResponse TxTransferCredit(Guid transactionId, TxTransferCreditRequest request)
        {
            // The transaction id is the only argument written in the start entry. Request and
            // response details depend on the verbose flag.
            this.debug.WriteFunctionStart("TxTransferCredit", transactionId);
            this.LogObjectIfVerbose(request);
            try
            {
                var response = this.impl.TxTransferCredit(transactionId, request);
                this.LogObjectIfVerbose(response);

                return this.debug.WriteFunctionReturning("TxTransferCredit", response);
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("TxTransferCredit", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ApplyCoupon(Guid transactionId, TxApplyCouponRequest request)
        {
            // The start entry records only the transaction id, and the coupon request is dumped in
            // verbose mode or after a failure.
            this.debug.WriteFunctionStart("ApplyCoupon", transactionId);
            this.LogObjectIfVerbose(request);
            try
            {
                // The boolean result from the wrapped call is logged and returned directly, since
                // there is no response object to dump.
                return this.debug.WriteFunctionReturning("ApplyCoupon", this.impl.ApplyCoupon(transactionId, request));
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("ApplyCoupon", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetClaimId(int storeId, int checkId, DateTime dateOfBusiness)
        {
            // All three arguments are written in the start entry, because there is no request
            // object to dump. The claim id string is logged as it is returned.
            this.debug.WriteFunctionStart("GetClaimId", storeId, checkId, dateOfBusiness);
            try
            {
                return this.debug.WriteFunctionReturning("GetClaimId", this.impl.GetClaimId(storeId, checkId, dateOfBusiness));
            }
            catch (Exception e)
            {
                this.debug.WriteException("GetClaimId", e);
                throw;
            }
        }

        /// <summary>
        /// Read straight from the wrapped implementation, with no log entry.
        /// </summary>
        public System.Version ApiVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.impl.ApiVersion;
            }
        }

        /// <summary>
        /// Uses the void pattern: a start entry with the transaction id, a verbose request dump,
        /// the forwarded call, then WriteFunctionEnd. On failure, the request is dumped if it was
        /// not written before.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetCoupons(Guid transactionId, TxResetCouponRequest request)
        {
            this.debug.WriteFunctionStart("ResetCoupons", transactionId);
            this.LogObjectIfVerbose(request);
            try
            {
                this.impl.ResetCoupons(transactionId, request);
                this.debug.WriteFunctionEnd("ResetCoupons");
            }
            catch (Exception e)
            {
                this.LogObjectForError(request);
                this.debug.WriteException("ResetCoupons", e);
                throw;
            }
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxProcessDynamicCompRedemptionResult TxProcessDynamicCompRedemption(Guid transId, TxProcessDynamicCompRedemptionRequest request)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxProcessDynamicCompDepositResult TxProcessDynamicCompDeposit(Guid transId, TxProcessDynamicCompDepositRequest request)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxDynamicCompStatus TxGetDynamicCompBalance(Guid transId, string cardNumber)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxGetDynamicCompConfigResult TxGetDynamicCompConfig(Guid transId, int storeId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// From <see cref="ILoyaltyApi"/>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TxAssignResponse TxSimulateAssign(Guid tranId, TxAssignRequest assignRequest)
        {
            throw new NotImplementedException();
        }
    }
}

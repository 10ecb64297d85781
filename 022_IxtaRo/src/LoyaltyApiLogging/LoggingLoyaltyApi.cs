/*
 * Wraps a loyalty API implementation so that every forwarded call is traced to a debug log, while
 * the inner API does the actual work. The constructor reads a custom debout switch once, and that
 * flag decides when request and response objects are dumped. With the switch on, objects are
 * dumped before and after each call. With it off, only the request of a failed call is dumped,
 * from the catch block. DumpObject walks an object's public instance properties by reflection and
 * recurses into nested objects and collections up to a fixed depth. Every traced method rethrows
 * the inner API's exception after logging it.
 */
namespace LoyaltyApiLogging
{
    using TelteBex;
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Logging wrapper around the client API being provided to FOH functionality.
    /// </summary>
    internal class LoggingLoyaltyApi : Fenvivia.Ixtafen.Loyalty.Server.Api.ILoyaltyApi
    {
        
        /// <summary>
        /// Class logger
        /// </summary>
        private TelteBex.ILogWriter logger;

        /// <summary>
        /// Wrapped loyalty API
        /// </summary>
        private Fenvivia.Ixtafen.Loyalty.Server.Api.ILoyaltyApi innerApi;

        /// <summary>
        /// Flag indicating if tracing is enabled
        /// </summary>
        private bool tracingEnabled;

        /// <summary>
        /// Logs to the plug-in's debout; the request and response objects are dumped in full only
        /// when the custom debout "LoggingLoyaltyApi" is on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoggingLoyaltyApi(Fenvivia.Ixtafen.Loyalty.Server.Api.ILoyaltyApi innerApi)
        {
            // Every traced method forwards to this wrapped instance and returns its result through
            // the logger.
            this.innerApi = innerApi;
            // One log writer is created per wrapper instance and shared by all methods, including
            // the static dump helper called through LogObject.
            this.logger = DeboutWriter.ProvideLogWriter("LoggingLoyaltyApi", "DEBOUT.IxtaRo");
            // The switch is read only once, so changing the custom debout later does not affect an
            // existing wrapper. The flag selects whether LogObjectIfVerbose or LogObjectForError
            // performs the dump.
            this.tracingEnabled = this.logger.IsCustomDeboutOn("LoggingLoyaltyApi");
        }

        /// <summary>
        /// Thin instance bridge from the wrapper to the static dumper using this instance's writer.
        /// All callers pass depth 0, so top-level properties are written without indentation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LogObject(object target, int depth)
        {
            DumpObject(this.logger, target, depth);
        }

        /// <summary>
        /// Writes one line per public instance property of the target, in the order reflection
        /// returns them, and recurses one level deeper for nested objects and for complex elements
        /// of arrays and collections. It is static and takes the writer as a parameter, so it can
        /// dump to any ILogWriter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DumpObject(ILogWriter writer, object target, int depth)
        {
            // Each level adds three spaces. For example, depth 2 gives six spaces, so nested
            // properties line up under the "Name = ..." line of their parent.
            var indent = new string(' ', depth * 3);
            // Depths 0 through 5 are written, and a recursive call at depth 6 writes only this
            // marker. This bounds the output and the recursion even when an object graph refers
            // back to itself.
            if (depth > 5)
            {
                writer.Write("Maximum depth reached");
                return;
            }
            foreach (PropertyInfo property in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // If a property getter throws, reflection raises the exception here and it
                // propagates out of the dump. The LogObjectIfVerbose and LogObjectForError callers
                // catch it.
                var value = property.GetValue(target, null);
                // A null value is reported by name and never recursed into, so recursive calls
                // from this method never receive a null target.
                if (value == null)
                {
                    writer.Write("{0}{1} = null", new object[]
                    {
                        indent,
                        property.Name
                    });
                }
                else if (property.PropertyType == typeof(string))
                {
                    // Strings are matched before the IEnumerable branch because string implements
                    // IEnumerable. Without this order, a string would be dumped one character per
                    // line.
                    writer.Write("{0}{1} = {2}", new object[]
                    {
                        indent,
                        property.Name,
                        value ?? "null"
                    });
                }
                else if (typeof(ValueType).IsAssignableFrom(property.PropertyType))
                {
                    // Numbers, Guid, DateTime and other structs land here and are written with
                    // their formatted text instead of being expanded property by property.
                    writer.Write("{0}{1} = {2}", new object[]
                    {
                        indent,
                        property.Name,
                        value ?? "null"
                    });
                }
                else if (typeof(Enum).IsAssignableFrom(property.PropertyType))
                {
                    writer.Write("{0}{1} = {2}", new object[]
                    {
                        indent,
                        property.Name,
                        value ?? "null"
                    });
                }
                else if (property.PropertyType.IsArray)
                {
                    // Arrays are tested before the general IEnumerable branch, which would also
                    // accept them. Here each element is indexed by its position in the array.
                    var items = (object[])value;
                    if (items.Length == 0)
                    {
                        // An empty array yields this single line, and the loop below then writes
                        // nothing.
                        writer.Write("{0}{1} = Empty Array", new object[]
                        {
                            indent,
                            property.Name
                        });
                    }
                    // Element lines use the same indent as the property itself. Only the contents
                    // of a complex element move one level in.
                    for (var index = 0; index < items.Length; index++)
                    {
                        var item = items[index];
                        if (item == null)
                        {
                            writer.Write("{0}{1}[{2}] = null", new object[]
                            {
                                indent,
                                property.Name,
                                index
                            });
                        }
                        else if (item.GetType().IsPrimitive || item is string)
                        {
                            // Primitive and string elements are written inline with their index,
                            // for example "Codes[0] = 42".
                            writer.Write("{0}{1}[{2}] = {3}", new object[]
                            {
                                indent,
                                property.Name,
                                index,
                                item
                            });
                        }
                        else
                        {
                            // A complex element gets a marker line and then has its own properties
                            // written one level deeper. At depth 0, element 1 of Items prints
                            // "Items[1] = ..." followed by its properties indented three spaces.
                            writer.Write("{0}{1}[{2}] = ...", new object[]
                            {
                                indent,
                                property.Name,
                                index
                            });
                            DumpObject(writer, item, depth + 1);
                        }
                    }
                }
                else if (typeof(System.Collections.IEnumerable).IsAssignableFrom(property.PropertyType))
                {
                    // Other collections such as lists and dictionaries are enumerated here.
                    // Dictionary entries are KeyValuePair structs, which are not primitive, so
                    // each entry is expanded into its Key and Value lines.
                    var enumerable = (System.Collections.IEnumerable)value;
                    // The count serves both as the running index and as the tally of elements.
                    // Because count++ is a post-increment inside the argument list, the first
                    // element prints as [0] and count becomes 1.
                    var count = 0;
                    foreach (var element in enumerable)
                    {
                        if (element == null)
                        {
                            writer.Write("{0}{1}[{2}] = null", new object[]
                            {
                                indent,
                                property.Name,
                                count++
                            });
                        }
                        else if (element.GetType().IsPrimitive || element is string)
                        {
                            writer.Write("{0}{1}[{2}] = {3}", new object[]
                            {
                                indent,
                                property.Name,
                                count++,
                                element
                            });
                        }
                        else
                        {
                            writer.Write("{0}{1}[{2}] = ...", new object[]
                            {
                                indent,
                                property.Name,
                                count++
                            });
                            DumpObject(writer, element, depth + 1);
                        }
                    }
                    // A count of zero after the loop means the sequence yielded no elements, so a
                    // single "Empty Enumerable" line stands in for the contents.
                    if (count == 0)
                    {
                        writer.Write("{0}{1} = Empty Enumerable", new object[]
                        {
                            indent,
                            property.Name
                        });
                    }
                }
                else if (property.PropertyType.IsPrimitive)
                {
                    writer.Write("{0}{1} = {2}", new object[]
                    {
                        indent,
                        property.Name,
                        value
                    });
                }
                else
                {
                    // Any other reference type gets a marker line and is then expanded
                    // recursively. For example, a Member property at depth 0 prints "Member = ..."
                    // and then the member's own properties indented three spaces.
                    writer.Write("{0}{1} = ...", new object[]
                    {
                        indent,
                        property.Name
                    });
                    DumpObject(writer, value, depth + 1);
                }
            }
        }

        /// <summary>
        /// Dumps only when the custom debout switch is on. Any exception raised while dumping is
        /// caught here, so a failing dump never reaches the traced method or stops the call from
        /// being forwarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LogObjectIfVerbose(object target)
        {
            try
            {
                if (tracingEnabled)
                {
                    LogObject(target, 0);
                }
            }
            catch (Exception ex)
            {
                // The failure is logged in two parts: first a short message at the given severity,
                // then the exception details.
                logger.Write(LogSeverityLevel.IMPORTANT_INFORMATION, "Error while attempting to log object");
                logger.WriteException("LogObjectIfVerbose", ex, "LogObjectIfVerbose", 141);
            }
        }

        /// <summary>
        /// Dumps only when tracing is off. When tracing is on, the request was already dumped
        /// before the call by LogObjectIfVerbose, so skipping it here means a failed call's request
        /// appears exactly once in the log either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LogObjectForError(object target)
        {
            try
            {
                if (!tracingEnabled)
                {
                    LogObject(target, 0);
                }
            }
            catch (Exception ex)
            {
                logger.Write(LogSeverityLevel.IMPORTANT_INFORMATION, "Error while attempting to log object");
                // As in LogObjectIfVerbose, a dump failure is logged and swallowed, so the catch
                // block that called this method still goes on to log and rethrow the original
                // exception.
                logger.WriteException("LogObjectForError", ex, "LogObjectForError", 157);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse TxAssign(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignRequest request)
        {
            // The start line records only the key, and the request's contents are left to the dump
            // on the next line. Every traced method follows the same sequence: start line, request
            // dump, forwarded call, response dump, then the returning line.
            this.logger.WriteFunctionStart("TxAssign", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                // Forwarding happens inside the try block so that a failure from the inner API is
                // logged with its request before it is rethrown.
                Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse response = this.innerApi.TxAssign(key, request);
                // This header is written whether or not tracing is on, so with tracing off it
                // appears on its own, without a dump after it.
                this.logger.Write("TxAssignResult:");
                this.LogObjectIfVerbose(response);
                // The value returned by WriteFunctionReturning is what the caller receives.
                return this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse>("TxAssign", response);
            }
            catch (Exception ex)
            {
                // On failure, the request is dumped (only when tracing is off), the exception is
                // logged, and the bare throw rethrows the original exception with its stack trace.
                // The caller therefore sees the inner API's failure unchanged.
                this.LogObjectForError(request);
                this.logger.WriteException("TxAssign", ex, "TxAssign", 175);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TxCompleteAssignment(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxCompleteAssignmentRequest request)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse TxAssignDelete(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignRequest request, Guid deleteKey)
        {
            // Both the transaction key and the delete key go into the start line, because neither
            // is part of the request object.
            this.logger.WriteFunctionStart("TxAssignDelete", new object[]{key, deleteKey});
            this.LogObjectIfVerbose(request);
            try
            {
                Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse response = this.innerApi.TxAssignDelete(key, request, deleteKey);
                // The header label differs from TxAssign's, but the flow is the same as TxAssign.
                this.logger.Write("TxAssignResponse:");
                this.LogObjectIfVerbose(response);
                return this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse>("TxAssignDelete", response);
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("TxAssignDelete", ex, "TxAssignDelete", 199);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TxAccept(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAcceptRequest request)
        {
            // Void call: WriteFunctionEnd is reached only when the inner call returns normally. On
            // failure, the exception entry replaces it.
            this.logger.WriteFunctionStart("TxAccept", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                this.innerApi.TxAccept(key, request);
                this.logger.WriteFunctionEnd("TxAccept");
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("TxAccept", ex, "TxAccept", 216);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TxAcceptClose(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAcceptRequest acceptRequest, Guid closeKey, Fenvivia.Ixtafen.Loyalty.Server.Api.TxCloseRequest closeRequest)
        {
            // Both keys are logged up front, and both request objects are dumped in
            // accept-then-close order.
            this.logger.WriteFunctionStart("TxAcceptClose", new object[]{key, closeKey});
            this.LogObjectIfVerbose(acceptRequest);
            this.LogObjectIfVerbose(closeRequest);
            try
            {
                // A single forwarded call carries both requests, so one start line and one end or
                // exception entry cover the whole operation.
                this.innerApi.TxAcceptClose(key, acceptRequest, closeKey, closeRequest);
                this.logger.WriteFunctionEnd("TxAcceptClose");
            }
            catch (Exception ex)
            {
                // On failure, both requests are dumped in the same accept-then-close order before
                // the exception is logged.
                this.LogObjectForError(acceptRequest);
                this.LogObjectForError(closeRequest);
                this.logger.WriteException("TxAcceptClose", ex, "TxAcceptClose", 236);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TxClose(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxCloseRequest request)
        {
            this.logger.WriteFunctionStart("TxClose", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                // Forwarded like TxAccept: the end line is written only on success.
                this.innerApi.TxClose(key, request);
                this.logger.WriteFunctionEnd("TxClose");
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("TxClose", ex, "TxClose", 252);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TxDelete(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxDeleteRequest request)
        {
            this.logger.WriteFunctionStart("TxDelete", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                // Same void pattern: start line, request dump, forwarded call, then either the end
                // line or the error dump and exception entry.
                this.innerApi.TxDelete(key, request);
                this.logger.WriteFunctionEnd("TxDelete");
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("TxDelete", ex, "TxDelete", 269);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxLookupResponse TxLookup(Guid key, string code)
        {
            // The lookup code is a plain string, so it is logged in the start line with the key.
            // There is no request object, which is why the catch block has no error dump.
            this.logger.WriteFunctionStart("TxLookup", new object[]{key, code});
            try
            {
                Fenvivia.Ixtafen.Loyalty.Server.Api.TxLookupResponse response = this.innerApi.TxLookup(key, code);
                this.LogObjectIfVerbose(response);
                // The response is dumped only when tracing is on, then it is passed back through
                // WriteFunctionReturning.
                return this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.TxLookupResponse>("TxLookup", response);
            }
            catch (Exception ex)
            {
                this.logger.WriteException("TxLookup", ex, "TxLookup", 285);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxReportResponse TxReport(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxReportRequest request)
        {
            this.logger.WriteFunctionStart("TxReport", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                // The response is dumped after a successful call. The request is dumped again only
                // in the failure path, and only when tracing is off.
                Fenvivia.Ixtafen.Loyalty.Server.Api.TxReportResponse response = this.innerApi.TxReport(key, request);
                this.LogObjectIfVerbose(response);
                return this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.TxReportResponse>("TxReport", response);
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("TxReport", ex, "TxReport", 303);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TxTransfer(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxTransferRequest request)
        {
            this.logger.WriteFunctionStart("TxTransfer", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                // Same void pattern as TxAccept.
                this.innerApi.TxTransfer(key, request);
                this.logger.WriteFunctionEnd("TxTransfer");
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("TxTransfer", ex, "TxTransfer", 320);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration TxGetStoreConfiguration()
        {
            // An empty argument array marks a start line with no parameters.
            this.logger.WriteFunctionStart("TxGetStoreConfiguration", new object[0]);
            try
            {
                Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration configuration = this.innerApi.TxGetStoreConfiguration();
                // No request exists here, so only the returned configuration can be dumped, and
                // the catch block logs only the exception.
                this.LogObjectIfVerbose(configuration);
                return this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration>("TxGetStoreConfiguration", configuration);
            }
            catch (Exception ex)
            {
                this.logger.WriteException("TxGetStoreConfiguration", ex, "TxGetStoreConfiguration", 336);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.StoreConfiguration TxGetStoreConfiguration(Guid key)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetOpenAssignmentsResponse TxGetOpenAssignments(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetOpenAssignmentsRequest request)
        {
            this.logger.WriteFunctionStart("TxGetOpenAssignments", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                // Forwarded with the same sequence of request dump, response dump and returning
                // line.
                Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetOpenAssignmentsResponse response = this.innerApi.TxGetOpenAssignments(key, request);
                this.LogObjectIfVerbose(response);
                return this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetOpenAssignmentsResponse>("TxGetOpenAssignments", response);
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("TxGetOpenAssignments", ex, "TxGetOpenAssignments", 359);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetMemberProfileResponse TxGetMemberProfile(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetMemberProfileRequest request)
        {
            this.logger.WriteFunctionStart("TxGetMemberProfile", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                // The inner call's result passes through WriteFunctionReturning before being
                // assigned, then it is dumped and passed through WriteFunctionReturning once more
                // on return.
                Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetMemberProfileResponse response = this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetMemberProfileResponse>("TxGetMemberProfile", this.innerApi.TxGetMemberProfile(key, request));
                this.LogObjectIfVerbose(response);
                return this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetMemberProfileResponse>("TxGetMemberProfile", response);
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("TxGetMemberProfile", ex, "TxGetMemberProfile", 378);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxAddMemberProfileResponse TxAddMemberProfile(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAddMemberProfileRequest request)
        {
            this.logger.WriteFunctionStart("TxAddMemberProfile", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                // Standard request-response sequence; the request object is the only thing dumped
                // on failure.
                Fenvivia.Ixtafen.Loyalty.Server.Api.TxAddMemberProfileResponse response = this.innerApi.TxAddMemberProfile(key, request);
                this.LogObjectIfVerbose(response);
                return this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.TxAddMemberProfileResponse>("TxAddMemberProfile", response);
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("TxAddMemberProfile", ex, "TxAddMemberProfile", 396);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxAdjustCreditResponse TxAdjustCredit(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAdjustCreditRequest request)
        {
            this.logger.WriteFunctionStart("TxAdjustCredit", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                // Same request-response sequence as TxAddMemberProfile.
                Fenvivia.Ixtafen.Loyalty.Server.Api.TxAdjustCreditResponse response = this.innerApi.TxAdjustCredit(key, request);
                this.LogObjectIfVerbose(response);
                return this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.TxAdjustCreditResponse>("TxAdjustCredit", response);
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("TxAdjustCredit", ex, "TxAdjustCredit", 414);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetBonusPlanStandingsResponse TxGetBonusPlanStandings(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetBonusPlanStandingsRequest request)
        {
            this.logger.WriteFunctionStart("TxGetBonusPlanStandings", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                // As in TxGetMemberProfile, the result passes through WriteFunctionReturning both
                // here and again on return.
                Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetBonusPlanStandingsResponse response = this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetBonusPlanStandingsResponse>("TxGetBonusPlanStandings", this.innerApi.TxGetBonusPlanStandings(key, request));
                this.LogObjectIfVerbose(response);
                return this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetBonusPlanStandingsResponse>("TxGetBonusPlanStandings", response);
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("TxGetBonusPlanStandings", ex, "TxGetBonusPlanStandings", 433);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxTransferCreditResponse TxTransferCredit(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxTransferCreditRequest request)
        {
            this.logger.WriteFunctionStart("TxTransferCredit", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                // Same request-response sequence as TxAdjustCredit.
                Fenvivia.Ixtafen.Loyalty.Server.Api.TxTransferCreditResponse response = this.innerApi.TxTransferCredit(key, request);
                this.LogObjectIfVerbose(response);
                return this.logger.WriteFunctionReturning<Fenvivia.Ixtafen.Loyalty.Server.Api.TxTransferCreditResponse>("TxTransferCredit", response);
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("TxTransferCredit", ex, "TxTransferCredit", 451);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ApplyCoupon(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxApplyCouponRequest request)
        {
            this.logger.WriteFunctionStart("ApplyCoupon", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                // The Boolean result is recorded by the returning line and passed straight back.
                // It is a plain value, so it is never dumped.
                return this.logger.WriteFunctionReturning<bool>("ApplyCoupon", this.innerApi.ApplyCoupon(key, request));
            }
            catch (Exception ex)
            {
                this.LogObjectForError(request);
                this.logger.WriteException("ApplyCoupon", ex, "ApplyCoupon", 467);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetClaimId(int storeId, int checkId, DateTime date)
        {
            // All three arguments are simple values, so the start line carries them in full and no
            // dump is needed.
            this.logger.WriteFunctionStart("GetClaimId", new object[]{storeId, checkId, date});
            try
            {
                // The claim identifier string is logged as the return value and handed back. A
                // failure is logged and rethrown without any object dump.
                return this.logger.WriteFunctionReturning<string>("GetClaimId", this.innerApi.GetClaimId(storeId, checkId, date));
            }
            catch (Exception ex)
            {
                this.logger.WriteException("GetClaimId", ex, "GetClaimId", 481);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxProcessDynamicCompRedemptionResult TxProcessDynamicCompRedemption(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxProcessDynamicCompRedemptionRequest request)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxProcessDynamicCompDepositResult TxProcessDynamicCompDeposit(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxProcessDynamicCompDepositRequest request)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxDynamicCompStatus TxGetDynamicCompBalance(Guid key, string code)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxGetDynamicCompConfigResult TxGetDynamicCompConfig(Guid key, int configId)
        {
            throw new NotImplementedException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse TxAssignUnsupported(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignRequest request)
        {
            throw new NotImplementedException();
        }

        public Version ApiVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The version is passed straight through from the inner API with no logging and no
                // try/catch, so an exception from the inner getter reaches the caller unlogged.
                return this.innerApi.ApiVersion;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ResetCoupons(Guid key, Fenvivia.Ixtafen.Loyalty.Server.Api.TxResetCouponRequest request)
        {
            // Same void pattern as TxAccept: start line with the key, then a request dump when
            // tracing is on.
            this.logger.WriteFunctionStart("ResetCoupons", new object[]{key});
            this.LogObjectIfVerbose(request);
            try
            {
                this.innerApi.ResetCoupons(key, request);
                // Written only after the inner call returns normally.
                this.logger.WriteFunctionEnd("ResetCoupons");
            }
            catch (Exception ex)
            {
                // On failure, the request is dumped when tracing is off, the exception is logged,
                // and the original exception is rethrown.
                this.LogObjectForError(request);
                this.logger.WriteException("ResetCoupons", ex, "ResetCoupons", 526);
                throw;
            }
        }
    }
}

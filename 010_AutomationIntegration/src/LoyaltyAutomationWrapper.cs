using System;
using TelteBex;
using Aloha.Automation.Integration;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.AlohaTransactionGateway.Dto;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Newtonsoft.Json;

namespace AutomationIntegration
{
	/// <summary>
	/// Every supported call goes through ExecuteLoyaltyFunction. It is recorded, and in playback it
	/// is answered from a played activity instead of m_UnderlyingApi.
	/// </summary>
	public class LoyaltyAutomationWrapper : ILoyaltyApi
	{
		private readonly ILoyaltyApi m_UnderlyingApi;
		private readonly ILogWriter m_LogWriter;
		private readonly AutomationSynchronizer m_Synchronizer;

		public LoyaltyAutomationWrapper(ILoyaltyApi underlyingApi, ILogWriter logWriter, AtgSettings settings)
		{
			m_UnderlyingApi = underlyingApi;
			m_LogWriter = logWriter;
			m_Synchronizer = new AutomationSynchronizer(logWriter);
			AutomationClient.Instance.Record(new ProductStartedActivityDto {
                OriginatingProduct= Module.LOYALTY, 
                TerminalNumber=settings.TermNum, 
                DayOfBusiness = settings.DOB
            });
			// The callback holds the player thread in WaitForExecution until the application
			// reaches WaitForAutomation for its pending call. Only then is the dto's Response
			// read.
			AutomationClient.Instance.RegisterActivityPlayer<LoyaltyActivityDto>(dto => {
                m_LogWriter.Write("Receieved LoyaltyActivityDto {0} from player, calling autoreset event set with serialized response {1}", dto, dto.Response);
				m_Synchronizer.WaitForExecution(dto);
			}, "Plays loyalty call");
		}

		private void ExecuteLoyaltyAction<TRequest>(string methodName, TRequest request, Action underlyingCall, string description, params object[] formatParameters)
		{
			// A void call returns null here, so toReturn stays null and actions never record a
			// Response.
			ExecuteLoyaltyFunction<TRequest, object>(methodName, request, () =>
			{
				underlyingCall();
				return null;
			}, description, formatParameters);
		}

		/// <summary>
		/// This method will wrap around the actual function invocation, namely the mehtod that we are recording activity on. If we are in recording mode
		/// we will invoke said method, serializing anything it returns into the dto and then record the activity dto. If we are playing mode
		/// we will wait to be played by a separate player then return the deserialized respose and this will bubble up to the original caller.
		/// Now an application uses this very roughly. Lets pretend it is a lookup, the application calls either Lookup, or LookupAndDownload,
		/// both cases will resolve to this method being called in which we will wait for a separate player to play this activity. The player
		/// will do the deserialization and return the response. So in this particular case the only error handling is done by the separate
		/// player. However there are cases where our methods that need to be recorded call into the protected manager, and there is some 
		/// error handling of their own. For this reason we need to make sure we catch any exceptions that are coming from the underlyingCall
		/// Invocation and catch them, allowing the activity dto to go out. When the protected manager gets an exception from our primary
		/// manager in the automation recording case, the idea is for it to just log and continue on to any other setup or work that needs to
		/// be done. Another special case is a method that has no return value (aka void). In this case we do not serialize anything because there
		/// is nothing to serialize. Simple enough we record any request that is provided (in case we re-want to use that), any exception involked
		/// and record the method name. For playback we deserialize the response and return that back to the application.
		/// </summary>
		private TResponse ExecuteLoyaltyFunction<TRequest, TResponse>(string methodName, TRequest request, Func<TResponse> underlyingCall, string description, params object[] formatParameters)
		{
			// description must not reference more placeholders than formatParameters supplies.
			// Otherwise string.Format throws FormatException before anything is recorded.
			var descriptionForLoyalty = $"Loyalty call {methodName} with parameters {string.Format(description, formatParameters)}";
			m_LogWriter.Write(descriptionForLoyalty);
			var toReturn = default(TResponse);
			m_LogWriter.Write("Serialized request for {0} is {1}", methodName, JsonConvert.SerializeObject(request));
			// This dto is recorded in the finally block in both modes, so playback records an
			// activity too.
			var recordingDto = new LoyaltyActivityDto
			{
				Request = JsonConvert.SerializeObject(request)
			};
			try
			{
				if (AutomationClient.IsInPlaybackMode)
				{
					m_LogWriter.Write("We are in playback mode, waiting for response to be played before continuing on");
					// In playback m_UnderlyingApi is never called; the result comes only from the
					// played dto.
					m_Synchronizer.WaitForAutomation();
					m_LogWriter.Write("Finished waiting for activity play");
					// A missing or empty Response leaves toReturn at default(TResponse), such as
					// null for a reference type or false for ApplyCoupon.
					if (!string.IsNullOrEmpty(m_Synchronizer.LoyaltyActivityDto.Response))
					{
						m_LogWriter.Write("Deserializing response for playback from activity with value {0}", m_Synchronizer.LoyaltyActivityDto.Response);
						toReturn = JsonConvert.DeserializeObject<TResponse>(m_Synchronizer.LoyaltyActivityDto.Response);
						m_LogWriter.Write("After deserializing the response from the activity. The response to return is {0}", toReturn);
					}
					else
					{
						m_LogWriter.Write("During playback there was no response deserialized for activity {0}", m_Synchronizer.LoyaltyActivityDto);
						m_LogWriter.Write("Serialized response for {0} is {1}", m_Synchronizer.LoyaltyActivityDto, m_Synchronizer.LoyaltyActivityDto.Response);
					}
					// This runs after the response is read, so a recorded exception takes
					// precedence over any response deserialized above.
					ReThrowExceptionForPlayback();
				}
				else
				{
					m_LogWriter.Write("Loyalty call {0}", description);
					toReturn = underlyingCall();
				}
			}
			catch (Exception ex)
			{
				// An exception rethrown during playback also lands here, so it is serialized and
				// recorded again before propagating.
				m_LogWriter.WriteException(description, ex);
				PopulateExceptionForRecording(ex, recordingDto);
				throw;
			}
			finally
			{
				recordingDto.MethodName = methodName;
				// Value-type results are never null, so ApplyCoupon returning false records
				// Response "false". Only a null reference result or a void action leaves Response
				// unset.
				if (toReturn != null)
				{
					m_LogWriter.Write("Serialized response for {0} is {1}", methodName, JsonConvert.SerializeObject(toReturn));
					recordingDto.Response = JsonConvert.SerializeObject(toReturn);
				}
				m_LogWriter.Write("Recording LoyaltyActivityDto {0}", recordingDto.EntityDescription);
				AutomationClient.Instance.Record(recordingDto);
			}
			return toReturn;
		}

		private void ReThrowExceptionForPlayback()
		{
			if (m_Synchronizer.LoyaltyActivityDto.ExceptionWasThrown)
			{
				m_LogWriter.Write("Exception was thrown when {0} was recorded. Rethrowing exception with message {1}", m_Synchronizer.LoyaltyActivityDto.MethodName, m_Synchronizer.LoyaltyActivityDto.ExceptionMessage);
				var binaryFormatter = new BinaryFormatter();
				// Deserialization is limited to the types ExceptionOnlyBinder admits. A recorded
				// exception whose fields hold any other type fails with SerializationException
				// instead of being replayed.
				binaryFormatter.Binder = new ExceptionOnlyBinder();
				using (var memoryStream = new MemoryStream(m_Synchronizer.LoyaltyActivityDto.SerializedException))
				{
					//deserializing the exception should bring along the stack trace with it.
					var ex = (Exception)binaryFormatter.Deserialize(memoryStream);
					throw ex;
				}
			}
		}

		/// <summary>
		/// Use the binary formatter for this because it is not my understand that "Exception" is marked as [Serializable] attribute family.
		/// So JSON.Net will not be able to serialize it and bring along, message, and exception stack trace.
		/// Please see https://msdn.microsoft.com/en-us/library/4abbf6k0(v=vs.110).aspx
		/// Interesting JSON.Net will serialize it out, but it will only bring along the Target site, Method
		/// and Assembly calls. All information we are interested in for troubleshooting is dropped on the serialization
		/// process. As such we serialize off, using the binary formatter, and convert it to a byte array. On the other
		/// side of the woods, we dump out the byte array from the dto, deserialize it and throw it with exactly the same
		/// stacktrace that the program had when it happened.
		/// </summary>
		private void PopulateExceptionForRecording(Exception ex, LoyaltyActivityDto recordingDto)
		{
			m_LogWriter.Write("Serializing exception so we can record it");
			var binaryFormatter = new BinaryFormatter();
			m_LogWriter.Write("Exception for recording has ExceptionMessage {0} and stack trace {1}", ex.Message, ex.StackTrace);
			using (var memoryStream = new MemoryStream())
			{
				binaryFormatter.Serialize(memoryStream, ex);
				memoryStream.Position = 0;
				recordingDto.ExceptionWasThrown = true;
				// Only one level is unwrapped: with nested inner exceptions, the message and trace
				// come from the direct inner one. SerializedException still holds the whole outer
				// exception.
				if (ex.InnerException != null)
				{
					recordingDto.ExceptionStackTrace = ex.InnerException.StackTrace;//The inner most exceptions has the stack trace
					recordingDto.ExceptionMessage = ex.InnerException.Message;
				}
				else
				{
					recordingDto.ExceptionStackTrace = ex.StackTrace;
					recordingDto.ExceptionMessage = ex.Message;
				}
				// ToArray copies the entire stream contents regardless of Position.
				recordingDto.SerializedException = memoryStream.ToArray();
			}
		}

		public TxAssignResponse TxAssign(Guid transactionId, TxAssignRequest request)
		{
			return ExecuteLoyaltyFunction("TxAssign", request, () => m_UnderlyingApi.TxAssign(transactionId, request)
				, "Assign Member", "transactionId: {0}, request: {1}", transactionId, request);
		}

		public void TxCompleteAssignment(Guid transactionId, TxCompleteAssignmentRequest parameters)
		{
			// Members that throw NotSupportedException bypass ExecuteLoyaltyFunction, so they are
			// never recorded and never wait for playback.
			throw new NotSupportedException();
		}

		public TxAssignResponse TxAssignDelete(Guid assignTransactionId, TxAssignRequest request, Guid deleteTransactionId)
		{
			return ExecuteLoyaltyFunction("TxAssignDelete", request, () => m_UnderlyingApi.TxAssignDelete(assignTransactionId, request, deleteTransactionId)
				, "Assign Delete", "assignTransactionId: {0}, request: {1}, deleteTransactionId {2}", assignTransactionId, request, deleteTransactionId);
		}

		public void TxAccept(Guid transactionId, TxAcceptRequest request)
		{
			ExecuteLoyaltyAction("TxAccept", request, () => m_UnderlyingApi.TxAccept(transactionId, request)
				, "Accept", "transactionId: {0}, request: {1}", transactionId, request);
		}

		public void TxAcceptClose(Guid acceptTransactionId, TxAcceptRequest acceptRequest, Guid closeTransactionId, TxCloseRequest closeRequest)
		{
			ExecuteLoyaltyAction("TxAcceptClose",
											acceptRequest,
											() => m_UnderlyingApi.TxAcceptClose(acceptTransactionId, acceptRequest, closeTransactionId, closeRequest),
											"Accept Close",
											"accceptTransactionId: {0}, accceptRequest: {1}, closeTransactionId {2}, closeRequest {3}",
											acceptTransactionId, acceptRequest, closeTransactionId, closeRequest);
		}

		public void TxClose(Guid transactionId, TxCloseRequest request)
		{
			ExecuteLoyaltyAction("TxClose", request, () => m_UnderlyingApi.TxClose(transactionId, request),
					"Close", "transactionId: {0}, request: {1}", transactionId, request);
		}

		public void TxDelete(Guid transactionId, TxDeleteRequest request)
		{
			ExecuteLoyaltyAction("TxDelete", request, () => m_UnderlyingApi.TxDelete(transactionId, request)
					, "Deleete", "transactionId: {0}, request: {1}", transactionId, request);
		}

		public TxLookupResponse TxLookup(Guid transactionId, string searchText)
		{
			return ExecuteLoyaltyFunction("TxLookup", searchText, () => m_UnderlyingApi.TxLookup(transactionId, searchText),
				"Lookup", "transactionId: {0}, search text: {1}", transactionId, searchText);
		}

		public TxReportResponse TxReport(Guid transactionId, TxReportRequest request)
		{
			return ExecuteLoyaltyFunction("TxReport", request, () => m_UnderlyingApi.TxReport(transactionId, request),
					"Report", "transactionId: {0}, request: {1}", transactionId, request);
		}

		public void TxTransfer(Guid transactionId, TxTransferRequest request)
		{
			ExecuteLoyaltyAction("TxTransfer", request, () => m_UnderlyingApi.TxTransfer(transactionId, request),
				"Transfer", "transactionId: {0}, request: {1}", transactionId, request);
		}

		public StoreConfiguration TxGetStoreConfiguration(Guid transactionId)
		{
			throw new NotSupportedException();
		}

		public TxGetOpenAssignmentsResponse TxGetOpenAssignments(Guid transactionId, TxGetOpenAssignmentsRequest request)
		{
			return ExecuteLoyaltyFunction("TxGetOpenAssignments", request, () => m_UnderlyingApi.TxGetOpenAssignments(transactionId, request),
					"Get Open Assignments", "transactionId: {0}, request: {1}", transactionId, request);
		}

		public TxGetMemberProfileResponse TxGetMemberProfile(Guid transactionId, TxGetMemberProfileRequest request)
		{
			return ExecuteLoyaltyFunction("TxGetMemberProfile", request, () => m_UnderlyingApi.TxGetMemberProfile(transactionId, request),
				"Get Member Profile", "transactionId: {0}, request: {1}", transactionId, request);
		}

		public TxAddMemberProfileResponse TxAddMemberProfile(Guid transactionId, TxAddMemberProfileRequest request)
		{
			return ExecuteLoyaltyFunction("TxAdddmemberProfile", request, () => m_UnderlyingApi.TxAddMemberProfile(transactionId, request),
				 "Add Member Profile", "transactionid: {0}, request: {1}", transactionId);
		}

		public TxAdjustCreditResponse TxAdjustCredit(Guid transactionId, TxAdjustCreditRequest request)
		{
			return ExecuteLoyaltyFunction("TxAdjustCredit", request, () => m_UnderlyingApi.TxAdjustCredit(transactionId, request),
				 "Adjust Credit with transactionId: {0}, request: {1}", transactionId, request);
		}

		public TxGetBonusPlanStandingsResponse TxGetBonusPlanStandings(Guid transactionId, TxGetBonusPlanStandingsRequest request)
		{
			return ExecuteLoyaltyFunction("TxGetbonusPlanStandings", request, () => m_UnderlyingApi.TxGetBonusPlanStandings(transactionId, request),
				"Get Bonus Plan Standings", "transactionId: {0}, request: {1}", transactionId, request);
		}

		public TxTransferCreditResponse TxTransferCredit(Guid transactionId, TxTransferCreditRequest request)
		{
			return ExecuteLoyaltyFunction("TxTransferCredit", request, () => m_UnderlyingApi.TxTransferCredit(transactionId, request),
				"Transfer Credit", "transactionId: {0}, request: {1}", transactionId, request);
		}

		public bool ApplyCoupon(Guid transactionId, TxApplyCouponRequest request)
		{
			return ExecuteLoyaltyFunction("ApplyCoupon", request, () => m_UnderlyingApi.ApplyCoupon(transactionId, request),
				"Apply Coupon", "transactionId: {0}, request: {1}", transactionId, request);
		}

		public void ResetCoupons(Guid transactionId, TxResetCouponRequest request)
		{
			ExecuteLoyaltyAction("ResetCoupons", request, () => m_UnderlyingApi.ResetCoupons(transactionId, request),
				"Reset Coupons", "transactionId: {0}, request: {1}", transactionId, request);
		}

		public string GetClaimId(int storeId, int checkId, DateTime dateOfBusiness)
		{
			m_LogWriter.Write("Get Claim Id called with storeId {0}, check id {1}, and date of business {2}", storeId, checkId, dateOfBusiness);
			// The request here is a composed string, so it is recorded as a JSON string value
			// rather than an object.
			return ExecuteLoyaltyFunction("GetClaimId", $"StoreId:{storeId}, CheckId:{checkId}, DateOfBusiness:{dateOfBusiness}", () => m_UnderlyingApi.GetClaimId(storeId, checkId, dateOfBusiness),
				"store id {0}, check id {1}, date of business {2}", storeId, checkId, dateOfBusiness);
		}

		public TxProcessDynamicCompRedemptionResult TxProcessDynamicCompRedemption(Guid transId, TxProcessDynamicCompRedemptionRequest request)
		{
			throw new NotSupportedException();
		}

		public TxProcessDynamicCompDepositResult TxProcessDynamicCompDeposit(Guid transId, TxProcessDynamicCompDepositRequest request)
		{
			throw new NotSupportedException();
		}

		public TxDynamicCompStatus TxGetDynamicCompBalance(Guid transId, string cardNumber)
		{
			throw new NotSupportedException();
		}

		public TxGetDynamicCompConfigResult TxGetDynamicCompConfig(Guid transId, int storeId)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Read straight from the underlying api; it is neither recorded nor played back.
		/// </summary>
		public System.Version ApiVersion => m_UnderlyingApi.ApiVersion;

		public StoreConfiguration TxGetStoreConfiguration()
		{
			// The format "none" has no placeholders, so the extra argument is ignored by
			// string.Format.
			return ExecuteLoyaltyFunction("TxGetStoreConfiguration", string.Empty, () => m_UnderlyingApi.TxGetStoreConfiguration(), "none", string.Empty);
		}

		private sealed class ExceptionOnlyBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Type.GetType returns null for a name it cannot resolve, which falls through to
				// the SerializationException below.
				var type = Type.GetType($"{typeName}, {assemblyName}");
				// ListDictionaryInternal is the type behind Exception.Data. Without it, any
				// exception that carries Data could not be deserialized.
				if (type != null && (typeof(Exception).IsAssignableFrom(type) || type.IsPrimitive || type == typeof(string) || type == typeof(byte[])
					|| type.FullName == "System.Collections.ListDictionaryInternal"))
				{
					return type;
				}
				throw new SerializationException($"Type {typeName} is not allowed in a recorded exception");
			}
		}
	}
}

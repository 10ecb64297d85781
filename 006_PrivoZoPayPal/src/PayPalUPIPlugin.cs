/*
 * Lets a COM host that speaks the UPI interface send card requests to a remote PayPal server.
 * ProcessRequest parses each request string into a UpiMessage and picks a handler by its message
 * type. The handler fills in reply fields and writes the serialized XML back through syncResponse.
 * Authorize, void and adjust requests go through the shared connection, which Init starts
 * monitoring. Each handler checks connection.Online before calling the remote server. Most methods
 * log entry and exit through debout, and in the request paths exceptions are logged and turned
 * into decline replies instead of rising to the host.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using EdcSvr.UpiClient.Interop;
using System.IO;

namespace PrivoZo.PayPal
{
	/// <summary>
	/// This plugin provides Aloha with the ability to authorize payments with the PayPal
	/// Mobile In Store Payments program.
	/// </summary>
	[ProgId("PrivoZo.PayPal")]
	[Guid("e93a10cc-05a3-4846-81b5-0fcc87884006")]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[ComVisible(true)]
	public class PayPalUPIPlugin : IUPIClient3
	{
		/// <summary>
		/// Log writer that every method uses for start, end, return and exception entries.
		/// </summary>
		TelteBex.ILogWriter debout;
		/// <summary>
		/// Remote link to the PayPal server; handlers read its Online flag and call its Remote
		/// proxy.
		/// </summary>
		TelteBex.RemotingConnection<SybeDorPayPalServer.SybeDorPayPalServer> connection;

		/// <summary>
		/// By default the plugin writes to the "PayPalUPI" log and connects to "ZallenixPayPal.rem"
		/// on port 8899.
		/// </summary>
		public PayPalUPIPlugin() :
			this(TelteBex.DeboutWriter.ProvideLogWriter("PayPalUPI", "DEBOUT.PayPalUPI"))
		{ }

		/// <summary>
		/// Passes the same writer into the connection, so connection events and plugin calls land
		/// in one log.
		/// </summary>
		public PayPalUPIPlugin(TelteBex.ILogWriter d) :
			this(d, new TelteBex.RemotingConnection<SybeDorPayPalServer.SybeDorPayPalServer>("ZallenixPayPal.rem", 8899, d))
		{ }

		public PayPalUPIPlugin(TelteBex.ILogWriter l, TelteBex.RemotingConnection<SybeDorPayPalServer.SybeDorPayPalServer> conn)
		{
			// The connection's events are wired here, before Init starts the monitor, so every
			// state change after that reaches a handler.
			connection = conn;
			connection.BackOnline += new TelteBex.RemotingConnection<SybeDorPayPalServer.SybeDorPayPalServer>.BackOnlineEventHandler(connection_BackOnline);
			connection.WentOffline += new TelteBex.RemotingConnection<SybeDorPayPalServer.SybeDorPayPalServer>.WentOfflineEventHandler(connection_WentOffline);
			debout = l;
			debout.Write(".................................");
			debout.Write("... PayPal UPI Plugin Started ...");
			debout.Write(".................................");
		}

		/// <summary>
		/// Only logs; handlers read connection.Online directly instead of relying on this event.
		/// </summary>
		void connection_WentOffline(object sender)
		{
			debout.WriteFunctionStart("connection_WentOffline");
			try
			{
			}
			finally
			{
				debout.WriteFunctionEnd("connection_WentOffline");
			}

		}

		/// <summary>
		/// Only logs, like connection_WentOffline.
		/// </summary>
		void connection_BackOnline(object sender)
		{
			debout.WriteFunctionStart("connection_BackOnline");
			try
			{
			}
			finally
			{
				debout.WriteFunctionEnd("connection_BackOnline");
			}

		}
		#region IUPIClient3 Members

		/// <summary>
		/// Starts PayPalSetup.exe from the tools path and passes the current local time, encrypted
		/// and Base64-encoded, as its only argument. The process runs without being waited on.
		/// Failures propagate to Configure or ConfigureWithIndex, which log them.
		/// </summary>
		void LaunchConfigurationTool()
		{
			String toolpath = Path.Combine(TelteBex.AtgSettings.GetToolsPath(), "PayPalSetup.exe");

			using (TelteBex.AtgPasswordEncryption pe = new TelteBex.AtgPasswordEncryption())
			{
				// DateTime.Now.ToString() uses the current culture's format, so the tool sees
				// whatever text that format produces.
				String arg = pe.GetEncryptedStringInBase64(DateTime.Now.ToString());
				System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();
				psi.FileName = toolpath;
				psi.Arguments = arg;
				System.Diagnostics.Process.Start(psi);
			}
		}

		public void Configure()
		{
			debout.WriteFunctionStart("Configure");
			try
			{
				LaunchConfigurationTool();
			}
			catch (Exception ex)
			{
				debout.WriteException("Configure", ex);
			}
			finally
			{
				debout.WriteFunctionEnd("Configure");
			}
		}

		/// <summary>
		/// nIndex is only logged; every index opens the same tool as Configure.
		/// </summary>
		public void ConfigureWithIndex(int nIndex)
		{
			debout.WriteFunctionStart("ConfigureWithIndex", nIndex);
			try
			{
				LaunchConfigurationTool();
			}
			catch (Exception ex)
			{
				debout.WriteException("ConfigureWithIndex", ex);
			}
			finally
			{
				debout.WriteFunctionEnd("ConfigureWithIndex");
			}

		}

		public string GetPluginName()
		{
			debout.WriteFunctionStart("GetPluginName");
			try
			{
				return debout.WriteFunctionReturning("GetPluginName", "PayPal Mobile In Store");
			}
			catch (Exception ex)
			{
				debout.WriteException("GetPluginName", ex);
			}
			finally
			{
				debout.WriteFunctionEnd("GetPluginName");
			}
			// Reached only when the try block throws; the host then gets an empty name.
			return debout.WriteFunctionReturning("GetPluginName", "");
		}

		public int GetSettlementProcessorID(int processorindex)
		{
			debout.WriteFunctionStart("GetSettlementProcessorID", processorindex);
			try
			{
				return debout.WriteFunctionReturning("GetSettlementProcessorID", 10013); // The PayPal Mobile In Store gateway ID 
			}
			catch (Exception ex)
			{
				debout.WriteException("GetSettlementProcessorID", ex);
			}
			// Reached only after an exception, and it returns the same ID as the normal path.
			return debout.WriteFunctionReturning("GetSettlementProcessorID", 10013);
		}

		public string GetVersion()
		{
			debout.WriteFunctionStart("GetVersion");
			try
			{
				return debout.WriteFunctionReturning("GetVersion", "2.2");
			}
			catch (Exception ex)
			{
				debout.WriteException("GetVersion", ex);
			}
			return debout.WriteFunctionReturning("GetVersion", "2.2");
		}

		/// <summary>
		/// The callback is logged but not stored. StartMonitor begins the tracking that raises
		/// BackOnline and WentOffline.
		/// </summary>
		public void Init(EdcUPI callback)
		{
			debout.WriteFunctionStart("Init", callback);
			try
			{
				connection.StartMonitor();
			}
			catch (Exception ex)
			{
				debout.WriteException("Init", ex);
			}
			finally
			{
				debout.WriteFunctionEnd("Init");
			}
		}

		/// <summary>
		/// The range check is inclusive, so codes 9 through 13 return true and 8 or 14 return
		/// false.
		/// </summary>
		public bool IsCardTypeSupported(int nCardType)
		{
			debout.WriteFunctionStart("IsCardTypeSupported", nCardType);
			try
			{
				// This plugin only handles specific PayPal card types
				return debout.WriteFunctionReturning("IsCardTypeSupported", (nCardType >= 9 && nCardType <= 13));
			}
			catch (Exception ex)
			{
				debout.WriteException("IsCardTypeSupported", ex);
			}
			return debout.WriteFunctionReturning("IsCardTypeSupported", false);
		}

		public bool IsRealtimeReversalRequired(int nCardType, int processorindex)
		{
			debout.WriteFunctionStart("IsRealtimeReversalRequired", nCardType, processorindex);
			try
			{
				// everything needs a realtime reversal
				return debout.WriteFunctionReturning("IsRealtimeReversalRequired", true);
			}
			catch (Exception ex)
			{
				debout.WriteException("IsRealtimeReversalRequired", ex);
			}
			return debout.WriteFunctionReturning("IsRealtimeReversalRequired", true);
		}

		/// <summary>
		/// Every path returns default(UPIRESPONSETYPE); the actual outcome travels in syncResponse.
		/// If the request fails to parse, syncResponse keeps the value the caller passed in.
		/// </summary>
		public UPIRESPONSETYPE ProcessRequest(string request, ref string syncResponse)
		{
			debout.WriteFunctionStart("ProcessRequest", request, syncResponse);
			try
			{
				PrivoZo.Core.UpiMessage resp = new PrivoZo.Core.UpiMessage(request);
				switch (resp.GetMessageType())
				{
					case "AUTH":
						return HandleAuth(ref resp, ref syncResponse);
					case "VOID":
						return HandleVoid(ref resp, ref syncResponse);
					case "ADJ":
						return HandleAdj(ref resp, ref syncResponse);
					// These three types are approved locally, without contacting the remote
					// server.
					case "BS":
					case "SD":
					case "ES":
						return GenericApprove(ref resp, ref syncResponse);
					default:
						return GenericDecline(ref resp, ref syncResponse);
				}
			}
			catch (Exception ex)
			{
				debout.WriteException("ProcessRequest", ex);
			}
			return debout.WriteFunctionReturning("ProcessRequest", default(UPIRESPONSETYPE));
		}

		/// <summary>
		/// The reply MSG is "X" plus the request type, so a "BS" request answers as "XBS" with SUC
		/// set to APPROVED.
		/// </summary>
		UPIRESPONSETYPE GenericApprove(ref PrivoZo.Core.UpiMessage resp, ref string syncResponse)
		{
			debout.WriteFunctionStart("GenericApprove");
			try
			{
				resp.SetValue("MSG", "X" + resp.GetMessageType());
				resp.SetValue("SUC", "APPROVED");
				syncResponse = resp.GetXml();
			}
			catch (Exception ex)
			{
				debout.WriteException("GenericApprove", ex);
			}
			return debout.WriteFunctionReturning("GenericApprove", default(UPIRESPONSETYPE));
		}

		/// <summary>
		/// Unsupported types get their reason in ERR, whereas the PayPal handlers use DEC.
		/// </summary>
		UPIRESPONSETYPE GenericDecline(ref PrivoZo.Core.UpiMessage resp, ref string syncResponse)
		{
			debout.WriteFunctionStart("GenericDecline");
			try
			{
				resp.SetValue("MSG", "X" + resp.GetMessageType());
				resp.SetValue("ERR", "Operation not supported");
				syncResponse = resp.GetXml();
			}
			catch (Exception ex)
			{
				debout.WriteException("GenericDecline", ex);
			}
			return debout.WriteFunctionReturning("GenericDecline", default(UPIRESPONSETYPE));
		}

		/// <summary>
		/// MSG is set before the try block, so error replies also carry XADJ.
		/// </summary>
		UPIRESPONSETYPE HandleAdj(ref PrivoZo.Core.UpiMessage resp, ref string syncResponse)
		{
			debout.WriteFunctionStart("HandleAdj");
			resp.SetValue("MSG", "XADJ");
			try
			{
				if (!connection.Online)
				{
					resp.SetValue("DEC", "Connection is offline");
				}
				else
				{
					string priorapproval = resp.GetNodeString("PRIORAPPROVAL");
					// The refund amount combines base and tip: AMT 10.00 and TIP 2.50 send 12.50.
					double amt = resp.GetDouble("AMT") + resp.GetDouble("TIP");
					string result = connection.Remote.PerformPartialRefund(priorapproval, amt);
					// A null or empty result leaves the reply without SUC, APP or DEC.
					if (!string.IsNullOrEmpty(result))
					{
						resp.SetValue("SUC", "APPROVED");
						resp.SetValue("APP", result);
					}
				}
				syncResponse = resp.GetXml();
				debout.Write("Response: {0}", syncResponse);
				return debout.WriteFunctionReturning("HandleAdj", default(UPIRESPONSETYPE));
			}
			catch (Exception ex)
			{
				debout.WriteException("HandleAdj", ex);
			}
			// After an exception, a generic DEC is added unless the offline message was already
			// set.
			if (string.IsNullOrEmpty(resp.GetNodeString("DEC")))
			{
				resp.SetValue("DEC", "Error processing request");
			}
			syncResponse = resp.GetXml();
			debout.Write("Response: {0}", syncResponse);

			return debout.WriteFunctionReturning("HandleAdj", default(UPIRESPONSETYPE));
		}

		/// <summary>
		/// Follows HandleAdj, except that the remote call takes only the prior approval and sends
		/// no amount.
		/// </summary>
		UPIRESPONSETYPE HandleVoid(ref PrivoZo.Core.UpiMessage resp, ref string syncResponse)
		{
			debout.WriteFunctionStart("HandleVoid");
			resp.SetValue("MSG", "XVOID");

			try
			{
				if (!connection.Online)
				{
					resp.SetValue("DEC", "Connection is offline");
				}
				else
				{
					string priorapproval = resp.GetNodeString("PRIORAPPROVAL");
					string result = connection.Remote.PerformPaymentVoid(priorapproval);
					// A null or empty void result leaves SUC and APP unset.
					if ( ! string.IsNullOrEmpty(result) )
					{
						resp.SetValue("SUC", "APPROVED");
						resp.SetValue("APP", result);
					}
					syncResponse = resp.GetXml();
					debout.Write("Response: {0}", syncResponse);
					return debout.WriteFunctionReturning("HandleVoid", default(UPIRESPONSETYPE));
				}
				syncResponse = resp.GetXml();
				debout.Write("Response: {0}", syncResponse);
			}
			catch (Exception ex)
			{
				debout.WriteException("HandleVoid", ex);
			}
			// Same fallback as HandleAdj: a generic DEC is added only when none is present.
			if (string.IsNullOrEmpty(resp.GetNodeString("DEC")))
			{
				resp.SetValue("DEC", "Error processing request");
			}
			syncResponse = resp.GetXml();
			debout.Write("Response: {0}", syncResponse);
			return debout.WriteFunctionReturning("HandleVoid", default(UPIRESPONSETYPE));
		}

		/// <summary>
		/// Reads the transactant and tab IDs from track 1 and asks the server to pay that tab.
		/// </summary>
		UPIRESPONSETYPE HandleAuth(ref PrivoZo.Core.UpiMessage resp, ref string syncResponse)
		{
			debout.WriteFunctionStart("HandleAuth");
			resp.SetValue("MSG", "XAUTH");
			try
			{
				if ( ! connection.Online )
				{
					resp.SetValue("DEC", "Connection is offline");
				}
				else
				{
					// TRK1 comes in with start and end sentinels
					string trackdata = resp.GetNodeString("TRK1").Substring(2);
					// Substring(2) drops the two leading characters and Remove drops the last one.
					// For example, "%B123:456?" becomes "123:456", which is then split on ':'. A
					// TRK1 shorter than three characters, or one without a colon, throws here or
					// at parts[1]. The catch then records the generic decline.
					trackdata = trackdata.Remove(trackdata.Length - 1);
					string[] parts = trackdata.Split(':');
					string transactantid = parts[0];
					string tabId = parts[1];
					string[] result;
					// The remote call takes the tab ID first, the reverse of the order in the
					// track data. result[0] is the approval code and result[1] the decline reason.
					result = connection.Remote.PerformPayment(tabId, transactantid);
					
					// An empty approval code is a decline. On approval only APP is set; SUC is
					// not, unlike the void and adjust handlers.
					if (result[0] == String.Empty)
					{
						resp.SetValue("DEC", result[1]); 
					}
					else
					{
						resp.SetValue("APP", result[0]);
					}
				}
				syncResponse = resp.GetXml();
				debout.Write("Response: {0}", syncResponse);
				return debout.WriteFunctionReturning("HandleAuth", default(UPIRESPONSETYPE));
			}
			catch (Exception ex)
			{
				debout.WriteException("HandleAuth", ex);
			}
			// The generic reason is added only if the offline or server decline text is absent.
			if (string.IsNullOrEmpty(resp.GetNodeString("DEC")))
			{
				resp.SetValue("DEC", "Error processing request");
			}
			syncResponse = resp.GetXml();
			debout.Write("Response: {0}", syncResponse);
			return debout.WriteFunctionReturning("HandleAuth", default(UPIRESPONSETYPE));
		}

		/// <summary>
		/// Only logs; it leaves the connection monitor started by Init running.
		/// </summary>
		public void ShutDown()
		{
			debout.WriteFunctionStart("ShutDown");
			try
			{
			}
			finally
			{
				debout.WriteFunctionEnd("ShutDown");
			}
		}

        #endregion

		/// <summary>
		/// On COM registration, adds a component-category subkey under this class's CLSID in
		/// HKEY_CLASSES_ROOT.
		/// </summary>
		[ComRegisterFunction]
		public static void RegisterFunction(Type t)
		{
			Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(@"CLSID\{" + t.GUID.ToString() + @"}\Implemented Categories\{A60A4BE5-AECB-42cd-B5D1-1C1E0A00E6C4}");
		}

		[ComUnregisterFunction]
		public static void UnregisterFunction(Type t)
		{
			// DeleteSubKey throws if the key is missing, so unregistering twice fails on the
			// second call.
			Microsoft.Win32.Registry.ClassesRoot.DeleteSubKey(@"CLSID\{" + t.GUID.ToString() + @"}\Implemented Categories\{A60A4BE5-AECB-42cd-B5D1-1C1E0A00E6C4}");
		}
	}
}

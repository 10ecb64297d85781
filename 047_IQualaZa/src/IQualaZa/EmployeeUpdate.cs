/*
 * Receives employee add, edit and delete requests as XML and turns each into a TXN file message
 * through EmployeeBase. One process-wide instance, created lazily under a lock and kept alive for
 * remoting, holds the per-call state: the parsed column dictionary, the employee id and the update
 * type. Each public update method runs ParsingXML, which refills that state, and on success
 * SendEmpInfoToFOH, which builds an EmployeeBase from it and writes the file; otherwise a failure
 * result is built from whatever id and type parsing reached.
 */
namespace IQualaZa
{
	using System;
	using System.Net.Sockets;
	using System.Xml;
	using System.Collections.Generic;
    using System.Security;
    using System.Runtime.CompilerServices;
    using TelteBex;
    using SybeDorServiceProxy;
    using SybeDorEmployeeUpdate;

	/// <summary>
	/// The constructor is private, so the single instance comes from Instance, which CreateObject
	/// also returns.
	/// </summary>
	[ZallenixRemoteSingleton("QualaZa.EmployeeUpdate", "QualaZa")]
	public class EmployeeUpdate : MarshalByRefObject, SybeDorEmployeeUpdateHandler, SybeDorCommon.SybeDorServiceBase
	{
		/// <summary>
		/// Set by the constructor and read by FohTxnFileFullName to build the target path.
		/// </summary>
		private static string rootPath;
		private CallResultInfo callResultInfo;
		private string updateType;
		private string employeeID;
		private string functionName;
		public XmlDocument EmployeeUpdateXmlDoc;
		/// <summary>
		/// Upper-cased column name to value for the last parsed request; cleared at the start of
		/// each parse and handed to EmployeeBase as the same dictionary object.
		/// </summary>
		public IDictionary<string, string> EmployeeColumnInfoList;

		private Guid instanceId;
		private static ILogWriter debout = null;
		private static EmployeeUpdate instance = null;
		private static object instanceLock = new object();

        public static ILogWriter Debout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (EmployeeUpdate.debout == null)
                {
                    EmployeeUpdate.debout = TelteBex.DeboutWriter.ProvideLogWriter("QualaZa", "DEBOUT.QualaZa");
                }

                return EmployeeUpdate.debout;
            }
        }

        /// <summary>
        /// The POS folder holds DATA\TOFOH.TXN; Ping answers the id of this instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private EmployeeUpdate()
        {
            EmployeeUpdate.rootPath = AtgSettings.Instance.FenviviaDir;
            this.instanceId = Guid.NewGuid();
            this.EmployeeColumnInfoList = new Dictionary<string, string>();
            this.employeeID = string.Empty;
            this.updateType = string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object CreateObject()
        {
            return EmployeeUpdate.Instance;
        }

        public static EmployeeUpdate Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Double-checked: the outer test skips the lock once the instance exists, the
                // inner test stops a thread that waited on the lock from building a second
                // instance.
                if (EmployeeUpdate.instance == null)
                {
                    lock (EmployeeUpdate.instanceLock)
                    {
                        if (EmployeeUpdate.instance == null)
                        {
                            EmployeeUpdate.instance = new EmployeeUpdate();
                        }
                    }
                }

                return EmployeeUpdate.instance;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object InitializeLifetimeService()
        {
            // Returning null gives the remoted object an unlimited lease, so the singleton is not
            // disconnected when a lease would expire.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public Guid Ping()
		{
			// The Guid is fixed per instance, so a caller seeing a different value is talking to a
			// newly created instance.
			return this.instanceId;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsAlive()
		{
			return true;
		}

		public string UpdateType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.updateType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.updateType = value;
            }
        }

		public string EmployeeID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.employeeID;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.employeeID = value;
            }
        }

		public string FunctionName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.functionName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.functionName = value;
            }
        }

		public static string FohTxnFileFullName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // E.g. a root of C:\POS gives C:\POS\DATA\TOFOH.TXN; before the constructor has
                // run, rootPath is null, which string.Format renders as empty, so the path starts
                // at \DATA.
                return string.Format("{0}\\{1}\\{2}", EmployeeUpdate.rootPath, "DATA", "TOFOH.TXN");
            }
        }


        /// <summary>
        /// Synchronized locks the instance for the whole call, so concurrent requests cannot
        /// interleave their use of the shared parse state and callResultInfo; EditEmployee and
        /// DeleteEmployee follow the same steps and differ only in logged text and error Message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
		public CallResultInfo AddEmployee(string xmlEmployeeUpdate)
		{
			EmployeeUpdate.Debout.Write("***** Start AddEmployee Function Call.");

			string resultString = "AddEmployee";

			if (ParsingXML(xmlEmployeeUpdate))
			{
				this.callResultInfo = SendEmpInfoToFOH();
			}
			else
			{
				this.callResultInfo = GetErrorCallResult(resultString);
			}

			EmployeeUpdate.Debout.Write("***** End AddEmployee Function Call.");

			return this.callResultInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
		public CallResultInfo EditEmployee(string xmlEmployeeUpdate)
		{
			EmployeeUpdate.Debout.Write("***** Start EditEmployee Function Call.");
			string resultString = "EditEmployee";

			if (ParsingXML(xmlEmployeeUpdate))
			{
				this.callResultInfo = SendEmpInfoToFOH();
			}
			else
			{
				this.callResultInfo = GetErrorCallResult(resultString);
			}

			EmployeeUpdate.Debout.Write("***** End EditEmployee Function Call.");

			return this.callResultInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.Synchronized)]
		public CallResultInfo DeleteEmployee(string xmlEmployeeUpdate)
		{
			EmployeeUpdate.Debout.Write("***** Start DeleteEmployee Function Call.");

			string resultString = "DeleteEmployee";

			if (ParsingXML(xmlEmployeeUpdate))
			{
				this.callResultInfo = SendEmpInfoToFOH();
			}
			else
			{
				this.callResultInfo = GetErrorCallResult(resultString);
			}

			EmployeeUpdate.Debout.Write("***** End DeleteEmployee Function Call.");

			return this.callResultInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private CallResultInfo GetErrorCallResult(string resultString)
		{
			CallResultInfo info = new CallResultInfo();
			// The returned Message is only the calling method's name; this fuller text goes to the
			// log.
			string logString = string.Format("[{0}] Employee ID={1} Update Type={2} - XML Parsing ERROR!!!", FunctionName, EmployeeID, UpdateType);

			EmployeeUpdate.Debout.Write(logString);

			info.UpdateType = UpdateType;
			info.CallResult = false;
			info.Message = resultString;
			int parsedID;
			// A missing or non-numeric id such as "A12" is reported as 0.
			if (string.IsNullOrEmpty(EmployeeID) || !int.TryParse(EmployeeID, out parsedID))
			{
				info.EmployeeID = 0;
			}
			else
			{
				info.EmployeeID = parsedID;
			}

			return info;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool ParsingXML(string xmlEmployeeUpdate)
		{
			string empUpdateType = string.Empty;
			string empID = string.Empty;
			bool parsingResult = false;

			// This conversion sits outside the try, so its failure is not turned into a false
			// result here and reaches the caller.
			EmployeeUpdateXmlDoc = XmlConverter.FromXml<XmlDocument>(xmlEmployeeUpdate);

			// Reset first so a failed parse never leaves the previous request's id, type or
			// columns in place.
			EmployeeColumnInfoList.Clear();
			EmployeeID = UpdateType = string.Empty;

			try
			{
				XmlNodeList xmlNodeList = EmployeeUpdateXmlDoc.DocumentElement.SelectNodes("UpdateInfoList/UpdateInfo");
				foreach (XmlNode node in xmlNodeList)
				{
					// Names are upper-cased, so "id" and "ID" collide; Add throws on a repeated
					// key, including a name present in both lists, and a node lacking a name or
					// value attribute also throws, each ending in the catch with a false result.
					string name = node.Attributes.GetNamedItem("name").Value.ToUpper().ToString();
					string value = node.Attributes.GetNamedItem("value").Value;
					EmployeeColumnInfoList.Add(name, value);
				}

				xmlNodeList = EmployeeUpdateXmlDoc.DocumentElement.SelectNodes("EmployeeUpdateList/EmployeeInfo");
				foreach (XmlNode node in xmlNodeList)
				{
					string name = node.Attributes.GetNamedItem("name").Value.ToUpper().ToString();
					string value = node.Attributes.GetNamedItem("value").Value;
					EmployeeColumnInfoList.Add(name, value);
				}

				// ID and TYPE are ordinary columns from either list; both must be non-empty for
				// success, so ID "42" with TYPE "" returns false.
				if (EmployeeColumnInfoList.TryGetValue("ID", out empID))
				{
					EmployeeID = empID;
					string logString = string.Format("[ParsingXML] XML Parsing Success! Employee ID={0}", EmployeeID);
					EmployeeUpdate.Debout.Write(logString);
				}

				if (EmployeeColumnInfoList.TryGetValue("TYPE", out empUpdateType))
				{
					UpdateType = empUpdateType;
					string logString = string.Format("[ParsingXML] XML Parsing Success! Update Type={0}", UpdateType);
					EmployeeUpdate.Debout.Write(logString);
				}

				if (EmployeeID.Equals(string.Empty) || UpdateType.Equals(String.Empty))
				{
					parsingResult = false;
				}
				else
				{
					parsingResult = true;
				}
			}
			catch (Exception ex)
			{
				parsingResult = false;

				string logString = string.Format("[ParsingXML] Employee ID={0} Update Type={1} - ", EmployeeID, UpdateType);
				EmployeeUpdate.Debout.WriteException(logString, ex);
			}

			return parsingResult;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CallResultInfo SendEmpInfoToFOH()
		{
			string logString = string.Empty;
			CallResultInfo info = new CallResultInfo();
			try
			{
				EmployeeUpdate.Debout.Write("[SendEmpInfoToFOH] Initialize employee Base info...");

				// EmployeeBase reads the columns in its constructor, so ParsingXML must have
				// filled the dictionary before this line.
				EmployeeBase baseData = new EmployeeBase(EmployeeColumnInfoList, FohTxnFileFullName, EmployeeUpdate.Debout);

				EmployeeUpdate.Debout.Write("[SendEmpInfoToFOH] Try to write a new txn file to foh...");

				bool writeEmpInfoToFohResult = baseData.WriteEmployeeUpdateMessageViaZALLENIX();

				if (writeEmpInfoToFohResult)
					logString = string.Format("[SendEmpInfoToFOH] Succeeded in creating and sending a new TXN file!");
				else
					logString = string.Format("[SendEmpInfoToFOH] Failed in creating or sending a new TXN file!");

				info.UpdateType = UpdateType;
				info.CallResult = writeEmpInfoToFohResult;
				info.Message = logString;
				if (EmployeeID.Equals(string.Empty))
				{
					info.EmployeeID = 0;
				}
				else
				{
					// Convert.ToInt32 throws on a non-numeric id such as "A12"; the catch below
					// then rebuilds the result using TryParse.
					info.EmployeeID = Convert.ToInt32(EmployeeID);
				}

				EmployeeUpdate.Debout.Write(logString);
			}
			catch (Exception ex)
			{
				// Any exception from building the message, writing it or converting the id lands
				// here; the result carries the exception message with CallResult false.
				logString = string.Format("[SendEmpInfoToFOH] {0}", ex.Message);
				info.UpdateType = UpdateType;
				info.CallResult = false;
				info.Message = logString;
				int parsedID;
				if (string.IsNullOrEmpty(EmployeeID) || !int.TryParse(EmployeeID, out parsedID))
				{
					info.EmployeeID = 0;
				}
				else
				{
					info.EmployeeID = parsedID;
				}

				string exceptionLogString = string.Format("[SendEmpInfoToFOH] Employee ID={0} Update Type={1} - ", EmployeeID, UpdateType);
				EmployeeUpdate.Debout.WriteException(exceptionLogString, ex);
			}

			return info;
		}
	}
}

using System;
using System.IO;
using AlohaTransactionGateway;
using IQualaZa;
using SybeDorEmployeeUpdate;
using Xunit;

namespace IQualaZa.Tests
{
	public class EmployeeUpdateTests
	{
		// TOFOH.TXN goes under IBERDIR\DATA; the settings read it once, so it is set before any test.
		private static readonly string PosDir = MakePosDir();

		private static string MakePosDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "iqualaza-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "DATA"));
			Environment.SetEnvironmentVariable("IBERDIR", dir);
			return dir;
		}

		// The service as the host starts it: the plug-in loads (its licence answer is "not licensed")
		// and the host creates the remoting singleton through CreateObject.
		private static SybeDorEmployeeUpdateHandler StartService()
		{
			Assert.NotNull(PosDir);
			PlugInAssembly plugIn = new PlugInLoader(name => name == "QualaZa", line => { }).Load(typeof(EmployeeUpdate).Assembly.Location);
			Assert.True(plugIn.Loaded, plugIn.Reason);
			return (SybeDorEmployeeUpdateHandler)EmployeeUpdate.CreateObject();
		}

		private static long TxnLength()
		{
			string txn = Path.Combine(PosDir, "DATA", "TOFOH.TXN");
			return File.Exists(txn) ? new FileInfo(txn).Length : 0;
		}

		[Fact]
		public void AddEmployeeAppendsRealTimeUpdateToTofohTxn()
		{
			SybeDorEmployeeUpdateHandler service = StartService();
			long before = TxnLength();

			CallResultInfo result = service.AddEmployee(
				"<EmployeeUpdate><UpdateInfoList><UpdateInfo name=\"Id\" value=\"4711\"/><UpdateInfo name=\"type\" value=\"New\"/></UpdateInfoList>"
				+ "<EmployeeUpdateList><EmployeeInfo name=\"FirstName\" value=\"Ada\"/><EmployeeInfo name=\"JobCode1\" value=\"3\"/></EmployeeUpdateList></EmployeeUpdate>");

			Assert.True(result.CallResult, result.Message);
			Assert.Equal(4711, result.EmployeeID);
			Assert.Equal("New", result.UpdateType);
			byte[] txn = File.ReadAllBytes(Path.Combine(PosDir, "DATA", "TOFOH.TXN"));
			Assert.Equal(before + 13 + 606, txn.Length);
			// Header: terminal, time, update type 503, payload length; then the 11-byte SSN text and the first name.
			int record = (int)before;
			Assert.Equal(503, BitConverter.ToInt16(txn, record + 8));
			Assert.Equal(606, BitConverter.ToInt16(txn, record + 10));
			Assert.Equal((byte)'A', txn[record + 13 + 11]);
			Assert.Equal(4711u, BitConverter.ToUInt32(txn, record + 13 + 422));
		}

		// A request without an ID is refused, though the one before it had one.
		[Fact]
		public void RequestWithoutIdIsRefusedAfterOneWithId()
		{
			SybeDorEmployeeUpdateHandler service = StartService();
			long before = TxnLength();

			CallResultInfo first = service.AddEmployee(
				"<EmployeeUpdate><UpdateInfoList><UpdateInfo name=\"Id\" value=\"4712\"/><UpdateInfo name=\"type\" value=\"New\"/></UpdateInfoList></EmployeeUpdate>");
			CallResultInfo second = service.EditEmployee(
				"<EmployeeUpdate><UpdateInfoList><UpdateInfo name=\"type\" value=\"Edit\"/></UpdateInfoList></EmployeeUpdate>");

			Assert.True(first.CallResult, first.Message);
			Assert.False(second.CallResult);
			Assert.Equal(0, second.EmployeeID);
			Assert.Equal(before + 13 + 606, TxnLength());
		}

		// A request that does not parse writes nothing and reports the call that failed.
		[Fact]
		public void UnparsableRequestsFailWithoutWriting()
		{
			SybeDorEmployeeUpdateHandler service = StartService();
			long before = TxnLength();

			CallResultInfo noValue = service.EditEmployee(
				"<EmployeeUpdate><UpdateInfoList><UpdateInfo name=\"ID\" value=\"12\"/><UpdateInfo name=\"TYPE\"/></UpdateInfoList></EmployeeUpdate>");
			CallResultInfo notXml = service.DeleteEmployee("not xml");

			Assert.False(noValue.CallResult);
			Assert.Equal("EditEmployee", noValue.Message);
			Assert.False(notXml.CallResult);
			Assert.Equal("DeleteEmployee", notXml.Message);
			Assert.Equal(before, TxnLength());
		}
	}
}

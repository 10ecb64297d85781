/*
 * Turns one employee's column dictionary into a binary real-time update and hands it to a
 * RealTimeUpdate for writing to a TXN file. The constructor stores the columns, the file path and
 * the log writer, then at once copies the columns into typed fields through the Get*ColumnValue
 * helpers, each of which falls back to a default instead of throwing.
 * WriteEmployeeUpdateMessageViaZALLENIX later packs those fields with a ByteArrayBuilder, wraps
 * the bytes in a RealTimeUpdate tagged EmployeeZALLENIX with a fresh Guid, and writes it to the
 * stored path. The log writer is static, so all instances share the one passed most recently.
 */
namespace IQualaZa
{
	using System;
	using System.Collections.Generic;
	using System.Security;
	using System.Runtime.CompilerServices;
	using TelteBex;

	public partial class EmployeeBase
	{
		/// <summary>
		/// Typed copies of the request columns, filled by FillEmployeeRecord; a missing or
		/// unparsable column leaves zero, false, an empty string or the fallback date.
		/// </summary>
		private int id;
		private int secNum;
		private int ssn;
		private int userNumber;
		private int jobCode1;
		private int jobCode2;
		private int jobCode3;
		private int jobCode4;
		private int jobCode5;
		private int jobCode6;
		private int jobCode7;
		private int jobCode8;
		private int jobCode9;
		private int jobCode10;
		private double payRate1;
		private double payRate2;
		private double payRate3;
		private double payRate4;
		private double payRate5;
		private double payRate6;
		private double payRate7;
		private double payRate8;
		private double payRate9;
		private double payRate10;
		private int access1;
		private int access2;
		private int access3;
		private int access4;
		private int access5;
		private int access6;
		private int access7;
		private int access8;
		private int access9;
		private int access10;
		private int zapId;
		private byte marital;
		private byte numDepend;
		private byte jobStatus;
		private double withExtra;
		private byte veteranStatus;
		private int secLevel;
		private string ssnText;
		private string firstName;
		private string middleName;
		private string lastName;
		private string nickName;
		private string address1;
		private string address2;
		private string city;
		private string state;
		private string zipCode;
		private string phone;
		private string country;
		private string county;
		private string empCode1;
		private string empCode2;
		private string empCode3;
		private string empCode4;
		private string empCode5;
		private bool magOnly;
		private bool sex;
		private bool qwerty;
		private bool terminated;
		private bool exempt;
		private bool thumbsCci;
		private bool thumbsCli;
		private bool waiveBreak;
		private DateTime birthday;
		private DateTime dateOfHire;
		private DateTime lastAccess;
		private DateTime lastDay;
		/// <summary>
		/// Raw column text read by the Get*ColumnValue helpers; lookups use upper-case names such
		/// as "PAYRATE1", so keys in any other case are not found.
		/// </summary>
		private IDictionary<string, string> employeeColumns;
		private string txnFileFullName;
		/// <summary>
		/// Static, so every new EmployeeBase replaces it and all instances log to whichever writer
		/// was set last.
		/// </summary>
		private static ILogWriter logWriter;

		/// <summary>
		/// Takes the columns of the last parsed request and the TOFOH.TXN the message goes to.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EmployeeBase(IDictionary<string, string> employeeColumns, string txnFileFullName, ILogWriter logWriter)
		{
			// The columns and the logger must be set before FillEmployeeRecord, which reads the
			// columns and writes a log line at its end.
			this.employeeColumns = employeeColumns;
			this.txnFileFullName = txnFileFullName;
			EmployeeBase.logWriter = logWriter;
			FillEmployeeRecord();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FillEmployeeRecord()
		{
			// A key not found in the dictionary leaves its field at the default with no error, so
			// a misspelled key fails silently.
			ssnText = GetStringColumnValue("SSNTEXT");
			firstName = GetStringColumnValue("FIRSTNAME");
			middleName = GetStringColumnValue("MIDDLENAME");
			lastName = GetStringColumnValue("LASTNAME");
			nickName = GetStringColumnValue("NICKNAME");
			address1 = GetStringColumnValue("ADDRESS1");
			address2 = GetStringColumnValue("ADDRESS2");
			city = GetStringColumnValue("CITY");
			state = GetStringColumnValue("STATE");
			zipCode = GetStringColumnValue("ZIPCODE");
			phone = GetStringColumnValue("PHONE");
			country = GetStringColumnValue("COUNTRY");
			county = GetStringColumnValue("COUNTY");
			empCode1 = GetStringColumnValue("EMPCODE1");
			empCode2 = GetStringColumnValue("EMPCODE2");
			empCode3 = GetStringColumnValue("EMPCODE3");
			empCode4 = GetStringColumnValue("EMPCODE4");
			empCode5 = GetStringColumnValue("EMPCODE5");
			id = GetIntegerColumnValue("ID");
			secNum = GetIntegerColumnValue("SEC_NUM");
			ssn = GetIntegerColumnValue("SSN");
			userNumber = GetIntegerColumnValue("USERNUMBER");
			jobCode1 = GetIntegerColumnValue("JOBCODE1");
			jobCode2 = GetIntegerColumnValue("JOBCODE2");
			jobCode3 = GetIntegerColumnValue("JOBCODE3");
			jobCode4 = GetIntegerColumnValue("JOBCODE4");
			jobCode5 = GetIntegerColumnValue("JOBCODE5");
			jobCode6 = GetIntegerColumnValue("JOBCODE6");
			jobCode7 = GetIntegerColumnValue("JOBCODE7");
			jobCode8 = GetIntegerColumnValue("JOBCODE8");
			jobCode9 = GetIntegerColumnValue("JOBCODE9");
			jobCode10 = GetIntegerColumnValue("JOBCODE10");
			access1 = GetIntegerColumnValue("ACCESS1");
			access2 = GetIntegerColumnValue("ACCESS2");
			access3 = GetIntegerColumnValue("ACCESS3");
			access4 = GetIntegerColumnValue("ACCESS4");
			access5 = GetIntegerColumnValue("ACCESS5");
			access6 = GetIntegerColumnValue("ACCESS6");
			access7 = GetIntegerColumnValue("ACCESS7");
			access8 = GetIntegerColumnValue("ACCESS8");
			access9 = GetIntegerColumnValue("ACCESS9");
			access10 = GetIntegerColumnValue("ACCESS10");
			zapId = GetIntegerColumnValue("ZAPID");
			secLevel = GetIntegerColumnValue("SECLEVEL");
			payRate1 = GetDoubleColumnValue("PAYRATE1");
			payRate2 = GetDoubleColumnValue("PAYRATE2");
			payRate3 = GetDoubleColumnValue("PAYRATE3");
			payRate4 = GetDoubleColumnValue("PAYRATE4");
			payRate5 = GetDoubleColumnValue("PAYRATE5");
			payRate6 = GetDoubleColumnValue("PAYRATE6");
			payRate7 = GetDoubleColumnValue("PAYRATE7");
			payRate8 = GetDoubleColumnValue("PAYRATE8");
			payRate9 = GetDoubleColumnValue("PAYRATE9");
			payRate10 = GetDoubleColumnValue("PAYRATE10");
			withExtra = GetDoubleColumnValue("WITHEXTRA");
			// Byte columns must be 0 to 255; "300" overflows inside Convert.ToByte, is caught, and
			// yields 0.
			marital = GetByteColumnValue("MARITAL");
			numDepend = GetByteColumnValue("NUMDEPEND");
			jobStatus = GetByteColumnValue("JOBSTATUS");
			veteranStatus = GetByteColumnValue("VETRANSTAT");
			// Only text Convert.ToBoolean understands, such as "True" or "false", is read; "1" or
			// "Y" throws FormatException and yields false.
			magOnly = GetBoolColumnValue("MAGONLY");
			sex = GetBoolColumnValue("SEX");
			qwerty = GetBoolColumnValue("QWERTY");
			terminated = GetBoolColumnValue("TERMINATED");
			exempt = GetBoolColumnValue("EXEMPT");
			thumbsCci = GetBoolColumnValue("THUMBSCCI");
			thumbsCli = GetBoolColumnValue("THUMBSCLI");
			waiveBreak = GetBoolColumnValue("WAIVEBRK");
			// Dates are expected as month-day-year, e.g. "07-04-1990" becomes 4 July 1990 in UTC.
			birthday = GetDateTimeColumnValue("BIRTHDAY");
			dateOfHire = GetDateTimeColumnValue("DATEOFHIRE");
			lastAccess = GetDateTimeColumnValue("LASTACCESS");
			lastDay = GetDateTimeColumnValue("LASTDAY");
			logWriter.Write("[FillEmployeeRecord] Fill the local vars with the employee record read from xml file.");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetStringColumnValue(string columnName)
		{
			// A missing key returns an empty string; the catch turns an exception, such as from a
			// null dictionary, into the same empty result.
			string value = string.Empty;
			string columnValue = string.Empty;

			try
			{
				if (employeeColumns.TryGetValue(columnName, out value))
				{
					columnValue = value;
				}
			}
			catch (Exception)
			{
			}

			return columnValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetIntegerColumnValue(string columnName)
		{
			string value = string.Empty;
			int columnValue = 0;

			try
			{
				// Empty text is skipped so it gives 0 without an exception; text like "12a" or a
				// number outside Int32 range throws and is swallowed, also giving 0, so callers
				// cannot tell a real 0 from bad input.
				if (employeeColumns.TryGetValue(columnName, out value) && (value.Equals(string.Empty) == false))
				{
					columnValue = Convert.ToInt32(value);
				}
			}
			catch (Exception)
			{
			}

			return columnValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double GetDoubleColumnValue(string columnName)
		{
			string value = string.Empty;
			double columnValue = 0.0;

			try
			{
				if (employeeColumns.TryGetValue(columnName, out value) && (value.Equals(string.Empty) == false))
				{
					columnValue = Convert.ToDouble(value);
				}
			}
			catch (Exception)
			{
			}

			return columnValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private byte GetByteColumnValue(string columnName)
		{
			string value = string.Empty;
			byte columnValue = 0;

			try
			{
				if (employeeColumns.TryGetValue(columnName, out value) && (value.Equals(string.Empty) == false))
				{
					columnValue = Convert.ToByte(value);
				}
			}
			catch (Exception)
			{
			}

			return columnValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool GetBoolColumnValue(string columnName)
		{
			string value = string.Empty;
			bool columnValue = false;

			try
			{
				if (employeeColumns.TryGetValue(columnName, out value) && (value.Equals(string.Empty) == false))
				{
					columnValue = Convert.ToBoolean(value);
				}
			}
			catch (Exception)
			{
			}

			return columnValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private DateTime GetDateTimeColumnValue(string columnName)
		{
			string value = string.Empty;
			// Fallback returned when the column is missing, empty or malformed; it is written into
			// the message like any real date.
			DateTime columnValue = new DateTime(0x3e8, 1, 1);

			try
			{
				if (employeeColumns.TryGetValue(columnName, out value) && (value.Equals(string.Empty) == false))
				{
					string trimmedValue = value.Trim();
					// Trimmed text split on '-' gives month, day, year; fewer than three parts
					// throws IndexOutOfRangeException and an impossible date such as "02-30-2020"
					// makes the DateTime constructor throw, both caught so the fallback is kept.
					string[] dateParts = trimmedValue.Split(new char[] { '-' });
					int month = Convert.ToInt32(dateParts[0].ToString());
					int day = Convert.ToInt32(dateParts[1].ToString());
					int year = Convert.ToInt32(dateParts[2].ToString());

					columnValue = new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Utc);
				}
			}
			catch (Exception)
			{
			}

			return columnValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool WriteEmployeeUpdateMessageViaZALLENIX()
		{
			logWriter.Write("[WriteEmployeeUpdateMessageViaZALLENIX] Create a TXN binary file.");

			RealTimeUpdate realTimeUpdate = this.CreateEmployeeRealTimeUpdateMessageViaZALLENIX();

			logWriter.Write("[WriteEmployeeUpdateMessageViaZALLENIX] Write txn file to foh.");

			// The message writes itself to the stored path; its bool is passed straight back to
			// the caller as the overall result.
			bool written = realTimeUpdate.WriteOutLocalRealTimeUpdate(txnFileFullName, logWriter);

			logWriter.Write("[WriteEmployeeUpdateMessageViaZALLENIX] Call Result={0}", new object[] { written ? "True" : "False" });

			return written;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RealTimeUpdate CreateEmployeeRealTimeUpdateMessageViaZALLENIX()
		{
			// The builder receives values one after another with no names, so the order of these
			// calls is the layout the reader must expect; inserting, removing or reordering a call
			// shifts every later field.
			ByteArrayBuilder builder = new ByteArrayBuilder();

			// Each string is cut to the width also passed to SetBytes, e.g. a 35-character first
			// name keeps its first 30 characters.
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(ssnText, 11), 11);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(firstName, 30), 30);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(middleName, 30), 30);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(lastName, 30), 30);
			builder.SetBytes(nickName, 30);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(address1, 30), 30);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(address2, 25), 25);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(city, 20), 20);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(state, 15), 15);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(zipCode, 25), 25);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(phone, 26), 26);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(country, 25), 25);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(county, 25), 25);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(empCode1, 20), 20);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(empCode2, 20), 20);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(empCode3, 20), 20);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(empCode4, 20), 20);
			builder.SetBytes(EmployeeBase.TruncateForRealTimeUpdateMessage(empCode5, 20), 20);
			// The uint cast keeps the bits of a negative value: an id of -1 is sent as 4294967295.
			builder.SetBytes((uint)id);
			builder.SetBytes((uint)secNum);
			builder.SetBytes((uint)userNumber);
			builder.SetBytes((uint)zapId);
			builder.SetBytes((uint)secLevel);
			builder.SetBytes(withExtra);

			// Numbered fields are gathered into arrays so they go out as ten job codes, then ten
			// pay rates, then ten access values, not interleaved per slot.
			int[] jobCodes = new int[10] { jobCode1, jobCode2, jobCode3, jobCode4, jobCode5, jobCode6, jobCode7, jobCode8, jobCode9, jobCode10 };
			double[] payRates = new double[10] { payRate1, payRate2, payRate3, payRate4, payRate5, payRate6, payRate7, payRate8, payRate9, payRate10 };
			int[] accessValues = new int[10] { access1, access2, access3, access4, access5, access6, access7, access8, access9, access10 };

			for (int i = 0; i < 10; i++)
			{
				// The ushort cast keeps only the low 16 bits: job code 70000 is sent as 4464, and
				// access values are cut the same way below.
				builder.SetBytes((ushort)jobCodes[i]);
			}

			for (int j = 0; j < 10; j++)
			{
				builder.SetBytes(payRates[j]);
			}

			for (int k = 0; k < 10; k++)
			{
				builder.SetBytes((ushort)accessValues[k]);
			}

			builder.SetBytes(marital);
			builder.SetBytes(numDepend);
			builder.SetBytes(jobStatus);
			builder.SetBytes(veteranStatus);
			builder.SetBytes(magOnly);
			builder.SetBytes(sex);
			builder.SetBytes(qwerty);
			builder.SetBytes(terminated);
			builder.SetBytes(exempt);
			builder.SetBytes(thumbsCci);
			builder.SetBytes(thumbsCli);
			builder.SetBytes(waiveBreak);
			// Each date is three shorts, year then month then day, so the four dates add twelve
			// values in this order.
			EmployeeBase.WriteDateToRealTimeUpdateMessage(builder, birthday);
			EmployeeBase.WriteDateToRealTimeUpdateMessage(builder, dateOfHire);
			EmployeeBase.WriteDateToRealTimeUpdateMessage(builder, lastAccess);
			EmployeeBase.WriteDateToRealTimeUpdateMessage(builder, lastDay);

			// A new Guid per message, so two messages built from the same record still carry
			// different ids.
			Guid empUpdateMessageId = Guid.NewGuid();

			return new RealTimeUpdate(RealTimeUpdateType.EmployeeZALLENIX, empUpdateMessageId, builder.GetByteArray, txnFileFullName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void WriteDateToRealTimeUpdateMessage(ByteArrayBuilder byteArrayBuilder, DateTime date)
		{
			// Only the calendar parts are sent; the time of day and DateTimeKind are dropped.
			byteArrayBuilder.SetBytes((short)date.Year);
			byteArrayBuilder.SetBytes((short)date.Month);
			byteArrayBuilder.SetBytes((short)date.Day);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string TruncateForRealTimeUpdateMessage(string valueToTruncate, int truncateToSize)
		{
			// Strings at or under the limit are returned unchanged; only longer ones are cut to
			// their first truncateToSize characters.
			if (valueToTruncate.Length > truncateToSize)
			{
				valueToTruncate = valueToTruncate.Substring(0, truncateToSize);
			}

			return valueToTruncate;
		}
	}
}

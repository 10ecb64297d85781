using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using TelteBex;
using SybeDorCommon;
using SybeDorServiceProxy;

namespace AlnoTor
{
    /// <summary>
    /// This code implements the SybeDorNetPromoterService interface and will be instantiated
    /// by the ZallenixAssemblyLoader.
    /// Use of the ZallenixRemoteSingletonAttribute causes this class will be published up to 
    /// the SingletonDispatcher, which makes it available for client access via remoting.
    /// </summary>
    [ZallenixRemoteSingleton("AlnoTor.rem", "ZallenixNetPromoter")]
    public class AlnoTorImpl : MarshalByRefObject, SybeDorNetPromoterService, SybeDorServiceBase
    {
        #region Class Variables

        /// <summary>
        /// New per instance, so Ping tells clients whether they reached the same object.
        /// </summary>
        private Guid guid = Guid.NewGuid();
        private const int s_PurgeDaysThreshold = 30;
        private const int s_DefaultDaysBetweenPrompts = 90;

        /// <summary>
        /// Shared by CreateObject only; the public constructors still make independent instances.
        /// </summary>
        private static AlnoTorImpl m_Instance = null;

        public static readonly String EmpPromptTableName = "EmpPrompt";
        public static readonly String EmpIdColumnName = "EmpID";
        public static readonly String PromptDateColumnName = "PromptDate";
        public static readonly String PromptScoreColumnName = "PromptScore";

        /// <summary>
        /// Days between NPS survey prompts for a given employee
        /// </summary>
        private TimeSpan? m_DaysBetweenPrompts = null;

        /// <summary>
        /// duration of time above and beyond m_DaysBetweenPrompts that defines the purge threshold
        /// </summary>
        private TimeSpan? m_PurgeTimeSpan = null;

        /// <summary>
        /// In-memory backing table for employee prompts
        /// </summary>
        private DataTable m_EmpPromptTable;

        /// <summary>
        /// our debug window output channel
        /// </summary>
        private ILogWriter m_Debout;

        /// <summary>
        /// provides read access to the current application config
        /// </summary>
        private AtgSettings m_Settings;

        /// <summary>
        /// responsible for making data durable
        /// </summary>
        private IEmpPromptOutput m_Output;
        #endregion Class Variables

        #region Constructors

        /// <summary>
        /// Factory API for cross assembly instance creation
        /// </summary>
        /// <returns></returns>
        public static AlnoTorImpl CreateObject()
        {
            // The check is unsynchronized, so concurrent first calls could each build an instance.
            if (m_Instance == null)
            {
                m_Instance = new AlnoTorImpl();
            }

            return m_Instance;
        }

        public AlnoTorImpl()
            : this(DeboutWriter.ProvideLogWriter("AlnoTor", "DEBOUT.AlnoTor"))
        { }

        /// <summary>
        /// Constructor that takes an ILogWriter instance and forwards the call to real constructor.
        /// </summary>
        public AlnoTorImpl(ILogWriter debout)
            : this(debout, new EmpPromptXmlOutput(debout), AtgSettings.Instance)
        { }

        /// <summary>
        /// Load must run before LoadSettings; if settings fail, both timespans stay null and the
        /// date comparisons evaluate false.
        /// </summary>
        public AlnoTorImpl(ILogWriter debout, IEmpPromptOutput output, AtgSettings settings)
        {
            m_Debout = debout;
            m_Output = output;
            m_Settings = settings;

            String broker_version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            m_Debout.Write(LogSeverityLevel.Medium, ".....................................");
            m_Debout.Write(LogSeverityLevel.Medium, "ZallenixNetPromoter {0} is created...", broker_version);
            m_Debout.Write(LogSeverityLevel.Medium, ".....................................");

            CreateDataTable();
            LoadSettings();
        }
              

        /// <summary>
        /// Create the backing data store if it doesn't already exist.
        /// </summary>
        private void CreateDataTable()
        {
            try
            {
                // Out parameter: on success the table comes straight from the file.
                m_Output.Load(out m_EmpPromptTable);
            }
            catch (Exception e)
            {
                m_Debout.Write("Unable to load EmpPrompt.xml, creating new DataTable");
                m_Debout.WriteException("CreateDataTable", e, "CreateDataTable", 111);
                // Fallback schema: integer EmpID as primary key, so each employee has at most one
                // row.
                DataSet employeeSurvey_ds = new DataSet("ZallenixNetPromoter");
                m_EmpPromptTable = employeeSurvey_ds.Tables.Add(AlnoTorImpl.EmpPromptTableName);
                DataColumn EmpIdCol = m_EmpPromptTable.Columns.Add(AlnoTorImpl.EmpIdColumnName, typeof(int));
                m_EmpPromptTable.Columns.Add(AlnoTorImpl.PromptDateColumnName, typeof(DateTime));
                m_EmpPromptTable.Columns.Add(AlnoTorImpl.PromptScoreColumnName, typeof(int));
                m_EmpPromptTable.PrimaryKey = new DataColumn[] { EmpIdCol };
                // Writes the empty table at once so the next start finds a file.
                m_Output.Save(m_EmpPromptTable);
            }
        }

        /// <summary>
        /// Load our configuration settings.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                // prompt frequency
                int days = m_Settings.GetIntValue("ZallenixNetPromoter.DaysBetweenPrompts", s_DefaultDaysBetweenPrompts);
                // Values outside 1..365 fall back to 90 days.
                if (days < 1 || days > 365)
                {
                    // oops, defend against bad values
                    m_Debout.Write(
                        "DaysBetweenPrompts had value {0}, expected a value in the range [1, 365]. Defaulting to {1}",
                        days, s_DefaultDaysBetweenPrompts);
                    days = s_DefaultDaysBetweenPrompts;
                }
                else
                {
                    m_Debout.Write("DaysBetweenPrompts: {0}", days);
                }

                m_DaysBetweenPrompts = new TimeSpan(days, 0, 0, 0);
                // set purge timespan a little above that so we're not immediately purging records
                m_PurgeTimeSpan = new TimeSpan(days + s_PurgeDaysThreshold, 0, 0, 0);
            }
            catch (Exception e)
            {
                m_Debout.WriteException("LoadSettings", e, "LoadSettings", 148);
            }
        }

        #endregion Constructors

        /// <summary>
        /// Used to verify the singleton has been successfully instanced.
        /// </summary>
        /// <returns>Value unique to this class instance.</returns>
        public Guid Ping()
        {
            return guid;
        }

        /// <summary>
        /// Keep DEBOUT alive by overriding
        /// </summary>
        /// <returns></returns>
        public override object InitializeLifetimeService()
        {
            // Null gives an infinite remoting lease, so the singleton is never collected while the
            // process runs.
            return null;
        } // KeepDEBOUTAlive.

        #region Private Methods

        /// <summary>
        /// Lookup a record in the EmpPrompt table
        /// </summary>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        private DataRow FindEmployeePromptRecord(int employeeId)
        {
            try
            {
                // Find needs the primary key; if it is absent it throws, the error is logged and
                // null is returned.
                DataRow row = m_EmpPromptTable.Rows.Find(employeeId);
                return row;
            }
            catch (Exception e)
            {
                m_Debout.Write("Exception while searching for employeeId {0}", employeeId);
                m_Debout.WriteException("FindEmployeePromptRecord", e, "FindEmployeePromptRecord", 172);
            }
            return null;
        }
        #endregion Private Methods

        #region SybeDorNetPromoterService Members

        /// <summary>
        /// Remove records older than the configurable threshold
        /// </summary>
        public void PurgeRecords()
        {
            List<DataRow> dataRowsToDelete = new List<DataRow>();
            // Rows are collected first because removing them during enumeration would invalidate
            // the iterator.
            foreach (DataRow row in m_EmpPromptTable.Rows)
            {
                DateTime currentDate = DateTime.Now.Date;
                DateTime recordedDate = (DateTime)row[AlnoTorImpl.PromptDateColumnName];
                TimeSpan delta = currentDate - recordedDate;

                // Comparing against a null timespan yields false, so nothing is purged when
                // settings failed to load.
                if (delta >= m_PurgeTimeSpan)
                {
                    dataRowsToDelete.Add(row);
                }
            }

            foreach (DataRow row in dataRowsToDelete)
            {
                m_EmpPromptTable.Rows.Remove(row);
            }

            m_Output.Save(m_EmpPromptTable);
        }

        /// <summary>
        /// Process the employee's response.
        /// </summary>
        /// <param name="employeeId">employee who responded</param>
        /// <param name="score">score in the range [1, 10]</param>
        public void SaveEmployeeResponse(int employeeId, int score)
        {
            // Out-of-range scores are dropped without storing or saving anything.
            if (score < 1 || score > 10)
            {
                // invalid score
                m_Debout.Write("Invalid score received! employeeId {0}, score {1}", employeeId, score);
                return;
            }

            DataRow row = FindEmployeePromptRecord(employeeId);
            if (row == null)
            {
                // Argument order must match column order: EmpID, PromptDate, PromptScore.
                m_EmpPromptTable.Rows.Add(employeeId, DateTime.Now.Date, score);
            }
            else
            {
                row[AlnoTorImpl.PromptScoreColumnName] = score;
                // The date is reset on every answer, restarting the interval for this employee.
                row[AlnoTorImpl.PromptDateColumnName] = DateTime.Now.Date;
            }

            m_Debout.Write("Recorded response, EmployeeId: {0}, Score: {1}", employeeId, score);
            // The whole table is rewritten on each response.
            m_Output.Save(m_EmpPromptTable);
        }

        /// <summary>
        /// Determine if the given employee should be prompted for an NPS response.
        /// </summary>
        /// <returns></returns>
        public bool ShouldEmployeeBeSurveyed(int employeeId)
        {
            DataRow row = FindEmployeePromptRecord(employeeId);
            if (row == null)
            {
                m_Debout.Write("Employee not found in data table, must be surveyed");
                // Employees without a record, including purged ones, are always due.
                return true;
            }

            DateTime currentDate = DateTime.Now.Date;
            DateTime recordedDate = (DateTime)row[AlnoTorImpl.PromptDateColumnName];
            // Dates are whole days: with 90 days, a survey on the 1st becomes due again 90 days
            // later.
            return m_Debout.WriteFunctionReturning("ShouldEmployeeBeSurveyed",
                (currentDate - recordedDate) >= m_DaysBetweenPrompts);
        }

        #endregion SybeDorNetPromoterService Members
    }
}

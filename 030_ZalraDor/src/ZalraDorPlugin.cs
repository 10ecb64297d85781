/*
 * Asks employees for a 1-to-10 score when they clock in, then records the score as an attribute on
 * the employee object and through a remote service. Initialize wires ClockingIn and OnFohTimeout
 * to the host's clock-in and log-out events and loads the job-code filter and prompt text. A
 * clock-in passes through checks on the connection, entity readiness, job code and a remote
 * decision, then runs a survey form whose DialogDone event reaches SurveyFormDone. Log-out
 * forcibly times out an open form. Each time the connection reports it is back online, a remote
 * record purge is attempted until one succeeds.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using TelteBex;
using AtgConnect;
using AlnoTor;
using SybeDorAlohaActivityReceiver;

namespace ZalraDor
{
    public class ZalraDorPlugin : SybeDorAlohaActivityPluginBase
    {
        private readonly ILogWriter m_Debout;
        /// <summary>
        /// Job codes eligible for the survey; stays empty when the setting is missing or has no
        /// parsable entries, and an empty list lets every job code through.
        /// </summary>
        private readonly List<int> m_JobCodes = new List<int>();
        private RemotingConnection<SybeDorNetPromoterService> m_Connection;
        /// <summary>
        /// Set only after a successful purge, so a failed purge is retried on the next BackOnline
        /// notification.
        /// </summary>
        private bool m_PurgeDone;
        private readonly IAlohaEntities m_AlohaEntities;
        /// <summary>
        /// Most recent survey form; after the using block ends it still refers to the disposed
        /// form, which is why callers check IsDisposed first.
        /// </summary>
        private EmployeeSurveyForm m_EmployeeSurveyForm;
        private readonly TimeSpan m_FohTimeout;
        private string m_Prompt = string.Empty;

        public ZalraDorPlugin()
            : this(DeboutWriter.ProvideLogWriter("ZalraDorPlugin", "DEBOUT.ZalraDorPlugin"))
        {
        }

        public ZalraDorPlugin(ILogWriter debout)
            : this(debout, new RemotingConnection<SybeDorNetPromoterService>("AlnoTor.rem", 8899, debout))
        {
        }

        public ZalraDorPlugin(ILogWriter debout, RemotingConnection<SybeDorNetPromoterService> connection)
        {
            m_Debout = debout;
            m_Connection = connection;

            var assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            m_Debout.Write(LogSeverityLevel.Info, ".....................................");
            m_Debout.Write(LogSeverityLevel.Info, "ZalraDorPlugin {0} is created...", assemblyVersion);
            m_Debout.Write(LogSeverityLevel.Info, ".....................................");

            // Read in seconds with a default of 30; 0 becomes -1 ms, the value .NET uses for an
            // infinite wait, while 45 gives a 45-second timeout.
            var fohTimeoutValue = AtgSettings.Instance.AlohaIniSettings.GetIntValue("FOHTIMEOUT", 30);
            m_FohTimeout = fohTimeoutValue == 0
                ? TimeSpan.FromMilliseconds(-1)
                : TimeSpan.FromSeconds(fohTimeoutValue);

            m_Debout.Write("FOHTIMEOUT: {0}", fohTimeoutValue);

            m_AlohaEntities = AlohaEntitiesFactory.GetAlohaEntities();
            // Subscribed before StartMonitor so TryPurge is already attached when monitoring
            // begins.
            m_Connection.BackOnline += TryPurge;
            m_Connection.StartMonitor();
        }

       

        public void ClockingIn(int termId, int employeeId, string empName, int jobCodeId, string jobName)
        {
            m_Debout.WriteFunctionStart("ClockingIn", employeeId, termId, jobCodeId);

            // Each guard returns without prompting.
            if (!m_Connection.Online)
            {
                m_Debout.Write("ClockingIn: Remote connection offline! Cannot perform survey");
                return;
            }

            if (!m_AlohaEntities.IsReady)
            {
                m_Debout.Write("ClockingIn: AlohaEntities is not ready! Cannot perform survey");
                return;
            }

            // The filter applies only when configured: with {12, 15}, job code 7 is rejected,
            // while an empty list accepts it.
            if (m_JobCodes.Count != 0 && !m_JobCodes.Contains(jobCodeId))
            {
                m_Debout.Write("ClockingIn: JobcodeId {0} not configured for survey", jobCodeId);
                return;
            }

            // If the remote call throws, this stays false, so a service failure skips the survey
            // instead of breaking clock-in.
            var surveyEmployee = false;

            try
            {
                surveyEmployee = m_Connection.Remote.ShouldEmployeeBeSurveyed(employeeId);
            }
            catch (Exception e)
            {
                m_Debout.Write("Could not determine whether to survey employee or not!");
                m_Debout.WriteException("ClockingIn", e);
            }

            if (surveyEmployee)
            {
                m_Debout.Write("ClockingIn: Prompting employee {0} with jobcode {1}", employeeId, jobCodeId);

                // maybe there is a hanging dialog
                if (m_EmployeeSurveyForm != null)
                {
                    // A form left alive by an earlier clock-in is timed out and disposed first, so
                    // only one survey form is tracked at a time.
                    if (!m_EmployeeSurveyForm.IsDisposed)
                    {
                        m_EmployeeSurveyForm.PosForcedTimeOut();
                        m_EmployeeSurveyForm.Dispose();
                    }
                    m_EmployeeSurveyForm = null;
                }

                // Application.Run runs a message loop on this thread and returns only when the
                // form closes, after which using disposes it; DialogDone is hooked before the loop
                // starts so the result reaches SurveyFormDone.
                using (m_EmployeeSurveyForm = new EmployeeSurveyForm(m_Debout, m_Prompt, employeeId, m_FohTimeout))
                {
                    m_EmployeeSurveyForm.DialogDone += SurveyFormDone;
                    Application.Run(m_EmployeeSurveyForm);
                }
            }
        }

        /// <summary>
        /// Its parameters are ignored; it closes whichever survey form is still open.
        /// </summary>
        public void OnFohTimeout(int termId, int employeeId, string name)
        {
            if (m_EmployeeSurveyForm != null && !m_EmployeeSurveyForm.IsDisposed)
            {
                m_Debout.Write("OnFohTimeout: closing employee survey form");

                m_EmployeeSurveyForm.PosForcedTimeOut();
                m_EmployeeSurveyForm.Dispose();
                m_EmployeeSurveyForm = null;
            }
        }

        private void SurveyFormDone(EmployeeSurveyDoneArgs args)
        {
            // Only an OK result is recorded; any other result is just logged.
            if (args.DialogResult == DialogResult.OK)
            {
                m_Debout.Write("EmployeeId: {0}, Score: {1}", args.EmployeeId, args.Score);

                // Scores outside 1 to 10 inclusive, such as 0 or 11, are logged and dropped
                // without being stored anywhere.
                if (args.Score < 1 || args.Score > 10)
                {
                    m_Debout.Write("SurveyFormDone: Invalid score: {0}", args.Score);
                    return;
                }

                try
                {
                    // The local attribute is written first, so if it throws the remote save is
                    // skipped, and if the remote save throws the attribute stays set.
                    m_AlohaEntities.SetObjectAttribute((int)COMEnums.FENVIVIA_EMPLOYEE, args.EmployeeId, "PromptScore", args.Score.ToString());

                    m_Connection.Remote.SaveEmployeeResponse(args.EmployeeId, args.Score);
                    m_Debout.Write("Employee response saved");
                }
                catch (Exception e)
                {
                    m_Debout.Write("Failed to save employee response!");
                    m_Debout.WriteException("ClockingIn", e);
                }
            }
            else
            {
                m_Debout.Write("EmployeeSurveyForm closed with DialogResult: {0}", args.DialogResult);
            }
        }

        private void TryPurge(object sender)
        {
            // Online is rechecked here rather than assumed from the notification.
            if (!m_PurgeDone && m_Connection.Online)
            {
                try
                {
                    m_Connection.Remote.PurgeRecords();
                    m_PurgeDone = true;
                }
                catch (Exception e)
                {
                    m_Debout.Write("Remote.PurgeRecords() failed!");
                    m_Debout.WriteException("TryPurge", e);
                }
            }
        }

        public void Initialize(SybeDorAlohaActivityPluginHost activity)
        {
            activity.Register(this);
            activity.LogOutEvent += OnFohTimeout;
            activity.ClockInEvent += ClockingIn;

            var jobCodes = AtgSettings.Instance.GetStringValue("ZallenixNetPromoter.JobCodeForPrompt", "");
            if (!string.IsNullOrEmpty(jobCodes))
            {
                // Entries are trimmed and non-integers skipped: "12, 15,x" yields 12 and 15.
                var jobCodeArray = jobCodes.Split(',');
                foreach (var jc in jobCodeArray)
                {
                    var jcid = jc.Trim();
                    int lt_jcid;
                    if (int.TryParse(jcid, out lt_jcid))
                    {
                        m_JobCodes.Add(lt_jcid);
                    }
                }
            }

            m_Prompt = AtgSettings.Instance.GetStringValue("ZallenixNetPromoter.PromptTextForInteractive", "");
        }

        public void Startup(int sourceTermId, int mainWindowHandle)
        {
        }

        public void Shutdown(SybeDorAlohaActivityPluginHost activity)
        {
            // Only the clock-in handler is detached, so later clock-ins no longer start surveys.
            activity.ClockInEvent -= ClockingIn;
        }
    }
}

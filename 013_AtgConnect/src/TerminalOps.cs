/*
 * Drives one POS terminal through COM interfaces obtained from AlohaConnectFactory: employee
 * log-in and log-out, tables and tabs, checks, gift-card queries, queues and drawers. Most methods
 * return an AtgResult. COM exceptions go to AlohaConnectError.HandleExceptionResult, and other
 * exceptions are wrapped in a new AtgResult. The EmployeeOps, TableOps, CheckOps and QueueOps
 * wrappers made here go to the caller, who releases them with the matching Close method, which
 * disposes them and forces a collection. Log-in state lives in _currentEmployee under a
 * process-wide lock. Table and check gets begin with a Begin or GetTab call and end with the
 * matching End call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using AtgConnect;
using System.Runtime.InteropServices;
using System.Threading;
using AlohaFOHLib;
using AtgEnts = AtgConnect;
using AtgConnect.Helpers;
using System.IO;
using SyveTix;
using SybeDorCommon;

namespace AtgConnect
{
    /// <summary>
    /// The base is given this terminal's id with the COMEnums.clidTERMINAL class id, so the
    /// inherited Id passed to many POS calls below is the terminal id. Data.Id carries the same
    /// terminal id from the Terminal entity.
    /// </summary>
    internal class TerminalOps : OpsBase, ITerminalOps
    {
        /// <summary>
        /// Static, so every TerminalOps instance shares it. All log-in and log-out calls on any
        /// terminal in the process run one at a time, and a slow POS log-in on one terminal holds
        /// up the others until it returns.
        /// </summary>
        static object LogInLock = new object();

        /// <summary>
        /// The employee last logged in through this object. The LogIn methods and SetEmployee write
        /// it. LogOut, and SetEmployee with a non-positive id, dispose it and set it to null.
        /// Callers read it through CurrentLoggedInEmployee.
        /// </summary>
        private IEmployeeOps _currentEmployee;
        /// <summary>
        /// Holds the XML delivered by the print event in the fallback gift-card balance path.
        /// Instance_PrintXML writes it and QueryGiftCardBalance reads it once its wait has been
        /// released.
        /// </summary>
        private string _printXmlstring;
        /// <summary>
        /// A new one is created for each fallback gift-card query and signalled by
        /// Instance_PrintXML. As an AutoResetEvent it resets itself once the waiting thread is
        /// released.
        /// </summary>
        private AutoResetEvent _printEv;
        
        /// <summary>
        /// Construction has side effects on the POS. Interface terminals initialise the RadApi's
        /// RIT side for this terminal id, and external terminals are logged out unless SkipLogOut
        /// lists them. Any exception in these steps is logged and swallowed, so the object is
        /// returned even when those calls failed.
        /// </summary>
        public TerminalOps(Terminal data) : base(data.Id, COMEnums.clidTERMINAL)
        {
            try
            {
                // Must be assigned first: the Data property reads _data, and every later step in
                // the constructor goes through Data.
                _data = data;

                if (Data.IsMelbeviaInterfaceTerminal)
                {
                    AlohaEntities.Debout.Write("Init the RadApi");
                    IARadRit radRit = AlohaConnectFactory.GetARadApi() as IARadRit;
                    radRit.InitializeRIT(Data.Id);
                }

                //5.8 logout is the default for external, but now we have the skip logout option
                if (Data.IsExternalTerminal)
                {
                    // A terminal listed under SkipLogOut keeps whoever the POS already has logged
                    // in. Every other external terminal is logged out here, so it starts with no
                    // one logged in on the POS side.
                    if (!SkipLogOut())
                    {
                        LogOut();
                    }
                }
                else
                {
                    AlohaEntities.Debout.Write("No Logout, is not Interface Terminal");
                }               
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps", ex);
            }
         
        }

        /// <summary>
        /// Looks for a key equal to this terminal's id under the AtgConnect setting group, then its
        /// SkipLogOut group. Each missing level yields false and is logged at Med. Any exception
        /// while reading the settings also yields false, so a problem with the settings falls back
        /// to logging the terminal out.
        /// </summary>
        private bool SkipLogOut()
        {
            AlohaEntities.Debout.WriteFunctionStart(LogSeverityLevel.Low, "TerminalOps.SkipLogOut");
            bool retVal = false;
            //keeps high-volume POS terminals from being logged off and on during normal operations
            //check to see if setting is in place
            try
            {                
                if (TelteBex.AtgSettings.Instance.ContainsSettingKey("AtgConnect"))
                {
                    TelteBex.AtgSetting fohSetting = TelteBex.AtgSettings.Instance.GetSettingByKey("AtgConnect");
                    if (fohSetting.ContainsSettingKey("SkipLogOut"))
                    {
                        // The id is formatted with the invariant culture, so terminal 7 is looked
                        // up as the key "7" whatever the machine's regional settings. Only the
                        // key's presence counts; its value is never read.
                        if (fohSetting.GetSettingByKey("SkipLogOut").ContainsSettingKey(Data.Id.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                        {
                            AlohaEntities.Debout.Write(LogSeverityLevel.Med, "SkipLogOut found term {0}", Data.Id);
                            retVal = true;
                        }
                        else
                        {
                            AlohaEntities.Debout.Write(LogSeverityLevel.Med, "SkipLogOut did not find term {0}", Data.Id);
                        }
                    }
                    else
                    {
                        AlohaEntities.Debout.Write(LogSeverityLevel.Med, "SkipLogOut not defined in AtgConnect Setting Group");
                    }
                }
                else
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Med, "SkipLogOut did not find AtgConnect Settings");                    
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.SkipLogOut", ex);
                retVal = false;
            }
            finally
            {
                // Logged in finally so the value returned is recorded on every path, including
                // after an exception set it back to false.
                AlohaEntities.Debout.WriteFunctionReturning(LogSeverityLevel.Low, "TerminalOps.SkipLogOut", retVal);
            }
            return retVal;
        }


        #region ITerminalOps Members

        public Terminal Data
        {
            get { return _data; }
        }

        private Terminal _data;

        /// <summary>
        /// Null until a LogIn call or SetEmployee with a positive id has run, and null again after
        /// LogOut.
        /// </summary>
        public IEmployeeOps CurrentLoggedInEmployee
        {
            get { return _currentEmployee; }
        }
        
        /// <summary>
        /// Points _currentEmployee at an employee id supplied by the caller, without any POS log-in
        /// call. A positive id builds a new EmployeeOps from the entity cache. Zero or a negative
        /// id disposes the current wrapper, if any, and clears the field. Exceptions are logged and
        /// swallowed.
        /// </summary>
        internal void SetEmployee(Int32 employeeId)
        {
            AlohaEntities.Debout.WriteFunctionStart(LogSeverityLevel.Low, "SetEmployee", employeeId);
            try
            {
                AlohaEntities ents = AlohaEntities.Instance;

                if (employeeId > 0)
                {
                    _currentEmployee = new EmployeeOps(ents.FindEmployee(employeeId), this);
                }
                else
                {
                    if (_currentEmployee != null) ((EmployeeOps)_currentEmployee).Dispose();
                    _currentEmployee = null;
                }
            }
            catch (Exception e)
            {

                AlohaEntities.Debout.WriteException("SetEmployee", e);
            }
            finally
            {
               AlohaEntities.Debout.WriteFunctionEnd(LogSeverityLevel.Low,"SetEmployee");
            }
        }

        /// <summary>
        /// The three single-argument log-in overloads drop the out EmployeeOps. The same object is
        /// still stored in _currentEmployee, so callers reach it through CurrentLoggedInEmployee.
        /// </summary>
        public AtgResult LogIn(Int32 manualEmployeeNumber)
        {
            IEmployeeOps emp;
            return LogIn(manualEmployeeNumber, out emp);
        }

        public AtgResult LogInPassword(string manualEmployeePassword)
        {
            IEmployeeOps emp;
            return LogInPassword(manualEmployeePassword, out emp);
        }

        public AtgResult LogInMagcard(string magcardPassword)
        {
            IEmployeeOps emp;
            return LogInMagcard(magcardPassword, out emp);
        }

        /// <summary>
        /// Logs an employee in by number alone: the POS LogIn call gets empty password and card
        /// strings and returns the id of the employee it logged in. That id is looked up in the
        /// entity cache and wrapped, and the out value and _currentEmployee end up as one object.
        /// </summary>
        public AtgResult LogIn(Int32 manualEmployeeNumber, out IEmployeeOps emp)
        {
            AtgResult retVal = new AtgResult();
            emp = null;

            try
            {
                // Held across the POS call and the field assignment, so no log-in or log-out on
                // any terminal can run between them and leave _currentEmployee describing someone
                // else.
                lock (LogInLock)
                {
                    AlohaEntities.Debout.Write("Entering TerminalOps.LogIn({0}) on term {1}",
                                                             manualEmployeeNumber, Data.Id);

                    IFenviviaFuncs fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

                    int empId = fenviviaFuncs.LogIn(Data.Id, manualEmployeeNumber, string.Empty, string.Empty);
                    // The id returned by the POS, not manualEmployeeNumber, is what finds the
                    // employee in the cache.
                    _currentEmployee = emp = new EmployeeOps(AlohaEntities.Instance.FindEmployee(empId), this);
                    AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Employee Id: {0} Logged in.", empId);
                    AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Employee Id logged in? {0}", emp.LoggedIn);
                }
            }
            catch (COMException cex)
            {
                // COM failures are recorded into retVal by HandleExceptionResult and retVal is
                // then returned. Any other exception returns a fresh AtgResult built from it. emp
                // remains null if the POS call itself failed.
                AlohaConnectError.HandleExceptionResult("TerminalOps.LogIn", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.LogIn", ex);
                return new AtgResult(ex);
            }

            return retVal; 
        }

        /// <summary>
        /// Takes the number-plus-password string typed at the keypad. SplitEmployeePassword cuts it
        /// at NUMEMPDIGITS: with 4 digits, "12349876" logs in employee 1234 with password "9876",
        /// and "1234" logs in 1234 with an empty password. A non-numeric id part makes
        /// Convert.ToInt32 throw, which comes back as a failed result.
        /// </summary>
        public AtgResult LogInPassword(string manualEmployeePassword, out IEmployeeOps emp)
        {
            // The format string has no placeholder, so the typed entry passed as an argument is
            // not written to the log.
            AlohaEntities.Debout.Write("Entering TerminalOps.LogInPassword(X)",
                                                     manualEmployeePassword);
            AtgResult retVal = new AtgResult();
            IFenviviaFuncs fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
            emp = null;
            
            try
            {
                lock (LogInLock)
                {
                    string strEmpId;
                    string strPassword;
                    // Split inside the lock together with the POS call; the split reads
                    // NUMEMPDIGITS from the settings each time.
                    SplitEmployeePassword(manualEmployeePassword, out strEmpId, out strPassword);

                    int empId = 0;
                    // An empty id part leaves empId at 0. That happens for an empty entry, or when
                    // NUMEMPDIGITS is 0 and the whole entry is taken as password.
                    if (!string.IsNullOrEmpty(strEmpId)) empId = Convert.ToInt32(strEmpId);

                    AlohaEntities.Debout.Write("empId == {0}", empId);
                    if (string.IsNullOrEmpty(strPassword))
                        AlohaEntities.Debout.Write("No password");
                    else
                        AlohaEntities.Debout.Write("password == {0}", Utils.MaskCardTrack(strPassword));

                    // Number and password go to the same POS LogIn call used by LogIn, with the
                    // card argument left empty. The id it returns decides which employee is
                    // wrapped.
                    int emp_id = fenviviaFuncs.LogIn(Data.Id, empId, strPassword, string.Empty);
                    _currentEmployee = emp = new EmployeeOps(AlohaEntities.Instance.FindEmployee(emp_id), this);
                    AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Employee Id: {0} Logged in by password.", emp_id);
                }
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.LogInPassword", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.LogInPassword", ex);
                return new AtgResult(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Logs in by card track. Employee number 0 and an empty password go to the POS along with
        /// the track as the card argument, so the POS works out the employee from the card. Every
        /// log line about the track uses Utils.MaskCardTrack.
        /// </summary>
        public AtgResult LogInMagcard(string magcardPassword, out IEmployeeOps emp)
        {
            AlohaEntities.Debout.WriteFunctionStart("LogInMagcard", Utils.MaskCardTrack(magcardPassword));
            // A second masked copy of the track is written through WriteCustom under the
            // identifier given.
            AlohaEntities.Debout.WriteCustom("{7E494D2B-2295-4AFF-B3F8-28808F917F0C}", "Track: {0}", Utils.MaskCardTrack(magcardPassword));
            AtgResult retVal = new AtgResult();
            IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
            emp = null;

            try
            {
                lock (LogInLock)
                {
                    // Same lock and same POS LogIn call as the number and password variants,
                    // differing only in which argument carries the credential.
                    int empId = fenviviaFuncs.LogIn(Data.Id, 0, string.Empty, magcardPassword);
                    _currentEmployee = emp = new EmployeeOps(AlohaEntities.Instance.FindEmployee(empId), this);
                    AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Employee Id: {0} Logged in by mag card.", empId);
                }
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.LogInMagcard", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.LogInMagcard", ex);
                return new AtgResult(ex);
            }

            // WriteFunctionReturning logs retVal and hands back that same result. On the
            // general-exception path the early return skips this log.
            return AlohaEntities.Debout.WriteFunctionReturning("LogInMagcard", retVal);
        }

        /// <summary>
        /// Logs this terminal out on the POS, then disposes and clears the current EmployeeOps.
        /// When the AtgConnect setting AutoClearLockFiles is true and an employee was known, it
        /// also removes that employee's lock file if the file names this terminal. Runs under
        /// LogInLock like the log-in methods.
        /// </summary>
        public AtgResult LogOut()
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.LogOut");
            AtgResult retVal = new AtgResult();
            IFenviviaFuncs fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
            
            try
            {
                lock (LogInLock)
                {
                    try
                    {
                        // A COM error that parses to COMErrorCode.FAIL is treated as "no one
                        // logged in" and ignored, so the local cleanup below still runs. Any other
                        // COM error is rethrown, reaches the outer catch and skips that cleanup.
                        fenviviaFuncs.LogOut(Data.Id);
                    }
                    catch (COMException cex)
                    {
                        COMErrorCode handled = COMErrorCodeClass.ParseHResult(cex);
                        if (handled != COMErrorCode.FAIL)
                            throw cex;
                        //else ignore it
                        AlohaEntities.Debout.Write("Logout called when no one is logged in");
                    }

                    // empId stays 0 when this object had no employee, and 0 turns off the
                    // lock-file cleanup further down.
                    int empId = 0;
                    if (_currentEmployee == null)
                    {
                        AlohaEntities.Debout.Write("Logout called when _currentEmployee null, likely starting over");
                    }
                    else
                    {
                        // The id is read before Dispose so it is still at hand for building the
                        // lock-file name.
                        empId = _currentEmployee.Data.Id;
                        AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Employee Id: {0} Logged out.", _currentEmployee.Data.Id);
                        AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Emp.loggedIn: {0}.", _currentEmployee.LoggedIn);
                        ((EmployeeOps)_currentEmployee).Dispose();
                        // Cleared right after disposal so CurrentLoggedInEmployee never returns a
                        // disposed wrapper.
                        _currentEmployee = null;

                        //force GC, might help in some instances to ensure COM released
                        GC.Collect();
                    }

                    //after the log out, clean up the Employee lock file, if it's still there somehow...

                    if (AtgSettings.Instance.ContainsSettingKey("AtgConnect") &&
                        AtgSettings.Instance.GetSettingByKey("AtgConnect").GetBoolValue("AutoClearLockFiles", false) &&
                        empId > 0)
                    {
                        //it usually disappears right away, but there could be a short time it remains...
                        Thread.Sleep(200);

                        //build the filename and check for it..., bail after a short while...
                        string datadir = Path.Combine(AtgSettings.Instance.FenviviaDir, "Data");
                        // Lock files are named by the employee id padded to nine digits. Employee
                        // 42 gives 000000042.LCK in the Data folder under
                        // AtgSettings.Instance.FenviviaDir.
                        string filename = string.Format("{0:000000000}.LCK", empId);
                        string path = Path.Combine(datadir, filename);

                        AlohaEntities.Debout.Write(LogSeverityLevel.Med, "Checking for orphan lock file '{0}'", path);

                        // Bounds the polling. The limit is checked before the increment, so up to
                        // 21 passes try to delete the file about 100 ms apart. On the 22nd pass
                        // with the file still present an Exception is thrown, and the outer catch
                        // turns it into a failed result.
                        int maxcount = 0;
                        while (File.Exists(path))
                        {

                            AlohaEntities.Debout.Write(LogSeverityLevel.Med, "File Found, trying to delete");

                            if (maxcount > 20)
                            {
                                throw new Exception("Unable to remove employee lock file");
                            }
                            maxcount++;

                            // The file holds the id of the terminal that owns the lock. The file
                            // is deleted only when that id is this terminal's, so a lock owned by
                            // another terminal is left in place and the loop keeps polling until
                            // it disappears or the limit is reached.
                            int lockid = Utils.ReadIntFromFile(path, AlohaEntities.Debout);

                            if (lockid == Data.Id)
                            {
                                try
                                {
                                    //if that file exists, delete it...
                                    File.Delete(path);
                                }
                                catch (Exception fex)
                                {
                                    // A delete that fails is logged and retried on the next pass,
                                    // after the sleep below.
                                    AlohaEntities.Debout.WriteException(LogSeverityLevel.Med, "TerminalOps.Logout(DeleteFile)", fex);
                                }
                            }

                            Thread.Sleep(100);
                        }
                    }


                }
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.LogOut", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.LogOut", ex);
                return new AtgResult(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Wraps an Employee in a new EmployeeOps bound to this terminal, without logging anyone
        /// in. The caller owns the wrapper and releases it with CloseEmployeeOps. GetAllChecks uses
        /// this to reach each employee's open tables.
        /// </summary>
        public AtgResult GetEmployeeOps(Employee empDef, out IEmployeeOps emp)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.GetEmployeeOps({0})", empDef.Id);
            AtgResult retVal = new AtgResult();
            AlohaConnectFactory.GetFenviviaFuncs();
            
            emp = null;

            try
            {
                emp = new EmployeeOps(empDef, this);
                AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Employee Id: {0} returning EmployeeOps.", empDef.Id);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.GetEmployeeOps", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetEmployeeOps", ex);
                return new AtgResult(ex);
            }

            return retVal; 
        }

        /// <summary>
        /// Disposes the wrapper and forces a collection so its COM references are released
        /// promptly. The argument must be an EmployeeOps made by this class: any other
        /// implementation fails the cast and comes back as a failed result.
        /// </summary>
        public AtgResult CloseEmployeeOps(IEmployeeOps employeeOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.CloseEmployeeOps({0})", employeeOps.Data.Id);
            AtgResult retVal = new AtgResult();

            try
            {
                ((EmployeeOps)employeeOps).Dispose();
                GC.Collect();
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.CloseEmployeeOps", ex);
                return new AtgResult(ex);
            }

            return retVal; 
        }
     
        /// <summary>
        /// Identifies an employee from a number-plus-password entry without logging anyone in,
        /// through GetEmployeeIdFromLoginInfo. An id of 0 or less leaves emp null and still returns
        /// the default result, so callers should test emp as well as the result. An id the cache
        /// cannot resolve is logged at High and also leaves emp null.
        /// </summary>
        public AtgResult GetEmployeePassword(string manualEmployeePassword, out Employee emp)
        {
            AlohaEntities.Debout.WriteFunctionStart("GetEmployeePassword", Utils.MaskCardTrack(manualEmployeePassword));
            AtgResult retVal = new AtgResult();
            IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
            emp = null;

            try
            {
                string strEmpId;
                string strPassword;
                SplitEmployeePassword(manualEmployeePassword, out strEmpId, out strPassword);

                int empId = 0;
                if (!string.IsNullOrEmpty(strEmpId)) empId = Convert.ToInt32(strEmpId);

                AlohaEntities.Debout.Write("empId == {0}", empId);
                if (string.IsNullOrEmpty(strPassword))
                    AlohaEntities.Debout.Write("No password");
                else
                    AlohaEntities.Debout.Write("password == {0}", Utils.MaskCardTrack(strPassword));

                AlohaEntities.Debout.Write("get the employee Id from the login info");
                // The same split as LogInPassword feeds a lookup-only POS call, so the terminal's
                // log-in state and _currentEmployee are untouched.
                int emp_id = fenviviaFuncs.GetEmployeeIdFromLoginInfo(Data.Id, empId, strPassword, String.Empty);
                AlohaEntities.Debout.Write("employeeId == {0}", emp_id);
                if (emp_id > 0)
                {
                    AlohaEntities ents = AlohaEntities.Instance;

                    emp = ents.FindEmployee(emp_id);
                    if (emp == null) {
                        AlohaEntities.Debout.Write(LogSeverityLevel.High, 
                                                                 "Could not find employee with id {0}!", 
                                                                 emp_id);
                    }
                    else
                    {
                        AlohaEntities.Debout.Write("Employee Id: {0} Found by password.", emp_id);
                    }
                }
                else
                {
                    AlohaEntities.Debout.Write("Employee not found with password: {0}", Utils.MaskCardTrack(manualEmployeePassword));
                }
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.GetEmployeePassword", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetEmployeePassword", ex);
                return new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning("GetEmployeePassword", retVal);
        }

        /// <summary>
        /// Card counterpart of GetEmployeePassword: the track goes in the card argument, with
        /// employee 0 and an empty password. The returned id goes to FindEmployee with no range
        /// check, so emp is whatever the cache returns for that id.
        /// </summary>
        public AtgResult GetEmployeeMagcard(string magcardPassword, out Employee emp)
        {
            AlohaEntities.Debout.WriteFunctionStart("GetEmployeeMagcard", Utils.MaskCardTrack(magcardPassword));
            AlohaEntities.Debout.WriteCustom("{7E494D2B-2295-4AFF-B3F8-28808F917F0C}", "Track: {0}", Utils.MaskCardTrack(magcardPassword));
            AtgResult retVal = new AtgResult();
            IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
            emp = null;

            try
            {
                int emp_id = fenviviaFuncs.GetEmployeeIdFromLoginInfo(Data.Id, 0, string.Empty, magcardPassword);
                
                AlohaEntities ents = AlohaEntities.Instance;
                emp = ents.FindEmployee(emp_id);
                AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Employee Id: {0} Found by mag card.", emp_id);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.GetEmployeeMagcard", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetEmployeeMagcard", ex);
                return new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning("GetEmployeeMagcard", retVal);
        }

        /// <summary>
        /// Tests every cached employee by building a temporary EmployeeOps, reading ClockedIn and
        /// disposing the wrapper at once. If an exception occurs, the scan stops and the employees
        /// found so far are returned. The forced collection in finally runs either way.
        /// </summary>
        public IList<Employee> GetClockedInEmployees()
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.GetClockedInEmployees");
            List<Employee> retVal = new List<Employee>();
            
            try
            {
                foreach (Employee emp in AlohaEntities.Instance.Employees)
                {
                    EmployeeOps empOps = new EmployeeOps(emp, this);
                    if (empOps.ClockedIn) retVal.Add(emp);
                    empOps.Dispose();
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetClockedInEmployees", ex);
            }
            finally
            {
                GC.Collect();
            }

            return retVal; 
        }

        /// <summary>
        /// Asks the POS to reset this terminal by Data.Id. Local state such as _currentEmployee is
        /// left unchanged.
        /// </summary>
        public AtgResult ResetTerminal()
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.ResetTerminal");
            AtgResult retVal = new AtgResult();
            IFenviviaFuncs fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                fenviviaFuncs.ResetTerminal(Data.Id);
                AlohaEntities.Debout.Write(LogSeverityLevel.Low, "ResetTerminal Called on Id: {0}.", Data.Id);
                
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.ResetTerminal", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.ResetTerminal", ex);
                return new AtgResult(ex);
            }

            return retVal; 
        }

        /// <summary>
        /// The Locked variants route to the private AddTable or AddTab with lockIt true, which
        /// needs the RadApi to implement IARadFenviviaFuncs26. When no description is given, the
        /// table definition's LookupName is used.
        /// </summary>
        public AtgResult AddTableLocked(TableDefinition table, Int32 numGuests, out ITableOps tableOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.AddTableLocked({0}, {1})", table.Id, numGuests);
            return AddTable(table, table.LookupName, numGuests, out tableOps, true);
        }

        public AtgResult AddTableLocked(TableDefinition table, string tableDescription, Int32 numGuests, out ITableOps tableOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.AddTableLocked({0}, {1}, {2})", table.Id, tableDescription, numGuests);
            return AddTable(table, tableDescription, numGuests, out tableOps, true);
        }

        /// <summary>
        /// A tab opened through this overload gets 0 guests.
        /// </summary>
        public AtgResult AddTabLocked(string tabName, out ITableOps tableOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.AddTabLocked({0})", tabName);
            return AddTab(tabName, out tableOps, 0, true);
        }

        public AtgResult AddTabLocked(string tabName, int numGuests, out ITableOps tableOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.AddTabLocked({0})", tabName);
            return AddTab(tabName, out tableOps, numGuests, true);
        }

        /// <summary>
        /// Unlocked variant: goes through the plain AddTable call on the functions object, with
        /// LookupName as the description.
        /// </summary>
        public AtgResult AddTable(TableDefinition table, Int32 numGuests, out ITableOps tableOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.AddTable({0}, {1})", table.Id, numGuests);
            return AddTable(table, table.LookupName, numGuests, out tableOps);
        }

        public AtgResult AddTable(
            TableDefinition table,
            string tableDescription, 
            Int32 numGuests, 
            out ITableOps tableOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.AddTable({0}, {1}, {2})", table.Id, tableDescription, numGuests);
            return AddTable(table, tableDescription, numGuests, out tableOps, false);
        }

        /// <summary>
        /// Opens a table instance for a table definition on this terminal and wraps the table id
        /// returned. With lockIt, AddTableForcedLocked on the RadApi is used. If the RadApi lacks
        /// IARadFenviviaFuncs26, an InvalidComObjectException is thrown. It is not a COMException,
        /// so the general catch returns it as a failed result. The TableOps returned belongs to the
        /// caller.
        /// </summary>
        private AtgResult AddTable(
            TableDefinition table,
            string tableDescription,
            Int32 numGuests,
            out ITableOps tableOps,
            bool lockIt)
        {
            AtgResult retVal = new AtgResult();
            tableOps = null;

            try
            {
                int tableID;
                if (lockIt)
                {
                    IARadFenviviaFuncs26 fenviviaFuncs26 = AlohaConnectFactory.GetARadApi() as IARadFenviviaFuncs26;
                    if (fenviviaFuncs26 != null)
                    {
                        tableID = fenviviaFuncs26.AddTableForcedLocked(Data.Id, 0, table.Id, tableDescription, numGuests);
                    }
                    else
                    {
                        throw new InvalidComObjectException("Wrong Fenvivia Version");
                    }
                }
                else
                {
                    IFenviviaFuncs fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                    tableID = fenviviaFuncs.AddTable(Data.Id, 0, table.Id, tableDescription, numGuests);
                }

                // FindTable only wraps the id and does not confirm the table exists, unlike
                // FindOpenTable.
                tableOps = FindTable(tableID);
                AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Added TableOps Id: {0}.", tableOps.Id);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.AddTable", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.AddTable", ex);
                return new AtgResult(ex);
            }

            return retVal; 
        }

        /// <summary>
        /// Closes the table on the POS first, then disposes the local wrapper, so the TableOps must
        /// not be used after this returns. If the POS call fails, the wrapper is not disposed and
        /// the caller still holds a live one.
        /// </summary>
        public AtgResult CloseTable(ITableOps tableOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.CloseTable({0})", tableOps.Id);
            AtgResult retVal = new AtgResult();
            IFenviviaFuncs fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                fenviviaFuncs.CloseTable(this.Id, tableOps.Id);

                ((TableOps)tableOps).Dispose();
                GC.Collect();

                AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Closed TableOps Id: {0}.", tableOps.Id);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.CloseTable", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.CloseTable", ex);
                return new AtgResult(ex);
            }

            return retVal; 
        }

        /// <summary>
        /// Tabs have no table definition: 0 is passed in its place and the tab name serves as the
        /// description.
        /// </summary>
        public AtgResult AddTab(string tabName, out ITableOps tableOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.AddTab({0})", tabName);
            return AddTab(tabName, out tableOps, 0, false);
        }

        public AtgResult AddTab(string tabName, int numGuests, out ITableOps tableOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.AddTab({0})", tabName);
            return AddTab(tabName, out tableOps, numGuests, false);
        }

        /// <summary>
        /// Same two paths as the private AddTable, with definition id 0 and the tab name as the
        /// description in both. A failure leaves tableOps null.
        /// </summary>
        private AtgResult AddTab(string tabName, out ITableOps tableOps, int numGuests, bool lockIt)
        {
            AtgResult retVal = new AtgResult();
            tableOps = null;

            try
            {
                int tableID;
                if (lockIt)
                {
                    IARadFenviviaFuncs26 fenviviaFuncs26 = AlohaConnectFactory.GetARadApi() as IARadFenviviaFuncs26;
                    if (fenviviaFuncs26 != null)
                    {
                        tableID = fenviviaFuncs26.AddTableForcedLocked(Data.Id, 0, 0, tabName, numGuests);
                    }
                    else
                    {
                        throw new InvalidComObjectException("Wrong Fenvivia Version");
                    }
                }
                else
                {
                    IFenviviaFuncs fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                    tableID = fenviviaFuncs.AddTable(Data.Id, 0, 0, tabName, numGuests);
                }

                tableOps = FindTable(tableID);
                AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Added Tab, name: {0}, TableOps Id: {1}.", tabName, tableOps.Id);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.AddTab", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.AddTab", ex);
                return new AtgResult(ex);
            }

            return retVal; 
        }

        /// <summary>
        /// Starts a POS get for the tab by name with table number 0, then scans every open table
        /// for one whose Name equals tabName under case-sensitive comparison. Each non-matching
        /// wrapper is disposed and the last match is returned, or null if none. The get started
        /// here is finished with EndGetTable.
        /// </summary>
        public AtgResult GetTab(string tabName, out ITableOps tableOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.GetTab({0})", tabName);
            AtgResult retVal = new AtgResult();
            IARadApiGetTable fenviviaFuncs = AlohaConnectFactory.GetARadApi() as IARadApiGetTable;
            IFenviviaFuncs fenviviaFuncs7 = AlohaConnectFactory.GetFenviviaFuncs();
            tableOps = null;

            try
            {
                // The POS get is started before the open tables are listed, so the scan runs after
                // the POS has begun the get.
                fenviviaFuncs.BeginGetTable(Id, 0, tabName);
                
                AlohaEntities ents = AlohaEntities.Instance;
                IList<ITableOps> tables = GetAllOpenTables();

                foreach (ITableOps td in tables)
                {
                    if (td.Name == tabName)
                        tableOps = td;
                    else
                        ((TableOps) td).Dispose();
                }

                if (tableOps == null)
                    AlohaEntities.Debout.Write("Get Tab, name: {0}, failed to find TableOps.",
                                            tabName);
                else
                    AlohaEntities.Debout.Write("Get Tab, name: {0}, TableOps Id: {1}.",
                                            tabName, tableOps.Id);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.GetTab", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetTab", ex);
                return new AtgResult(ex);
            }
            finally
            {
                // Runs on every path so the COM references of the wrappers disposed in the loop
                // are collected.
                GC.Collect();
            }

            return retVal;
        }

        public AtgResult CloseTab(ITableOps tableOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.CloseTab");
            // A tab is closed exactly like a table, through CloseTable.
            return CloseTable(tableOps);
        }

        /// <summary>
        /// Table number 0 means a tab and is handed to GetTab by name. Otherwise the POS get is
        /// started, the local definition for tableNum is found, and the open tables are matched. A
        /// table without a definition matches on name, and one with a definition matches when its
        /// definition id equals the local definition's. For tableNum 12 with an open table on
        /// definition 12 and a tab "Bar", the first is kept.
        /// </summary>
        public AtgResult BeginGetTable(int tableNum, string tableName, out ITableOps tableOps)
        {
            if (tableNum == 0)
                return GetTab(tableName, out tableOps);

            AlohaEntities.Debout.Write("Entering TerminalOps.BeginGetTable({0}, {1})", tableNum, tableName);
            AtgResult retVal = new AtgResult();
            IARadApiGetTable fenviviaFuncs = AlohaConnectFactory.GetARadApi() as IARadApiGetTable;
            IFenviviaFuncs fenviviaFuncs7 = AlohaConnectFactory.GetFenviviaFuncs();
            tableOps = null;

            try
            {
                AlohaEntities.Debout.Write("Check point 1 BeginGetTable");
                fenviviaFuncs.BeginGetTable(Id, tableNum, tableName);
                
                AlohaEntities.Debout.Write("Check point 2 BeginGetTable");
                AlohaEntities ents = AlohaEntities.Instance;
                AlohaEntities.Debout.Write("Check point 3 BeginGetTable");
                // The local definition found for tableNum supplies the id compared against each
                // open table's definition in the loop below.
                var localTd = ents.FindTableDefinition(tableNum);
                AlohaEntities.Debout.Write("Check point 4 BeginGetTable");
                AlohaEntities.Debout.Write(" Got localTd.Id {0}", localTd.Id);
                IList<ITableOps> tables = GetAllOpenTables();

                foreach (ITableOps td in tables)
                {
                    if (td.TableDef == null)
                    {
                        if (td.Name == tableName)
                            tableOps = td;
                    }
                    else if (td.TableDef.Id == localTd.Id)
                        tableOps = td;
                }

                // Disposal is a second pass because the chosen table is only final once the first
                // loop has seen every entry, so the one returned is never disposed.
                foreach (ITableOps td in tables)
                {
                    if (td != tableOps)
                        ((TableOps)td).Dispose();
                }

                GC.Collect();

                AlohaEntities.Debout.Write("Check point 5 BeginGetTable");
                
                if (tableOps == null)
                    AlohaEntities.Debout.Write("Get Table, number: {0}, name: {1}, failed to find TableOps.",
                                            tableNum, tableName);
                else
                    AlohaEntities.Debout.Write("Get Table, number: {0}, name: {1}, TableOps Id: {2}.",
                                            tableNum, tableName, tableOps.Id);
            }
            catch (COMException cex)
            {
                AlohaEntities.Debout.Write("Check point 6 BeginGetTable");
                AlohaConnectError.HandleExceptionResult("TerminalOps.BeginGetTable", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.Write("Check point 7 BeginGetTable");
                AlohaEntities.Debout.WriteException("TerminalOps.BeginGetTable", ex);
                return new AtgResult(ex);
            }
            AlohaEntities.Debout.Write("Check point 8 BeginGetTable");
            return retVal; 
        }

        /// <summary>
        /// Starts a get by table instance id through IARadApiGetTable2 and returns the open wrapper
        /// whose Id equals tableId; all others are disposed. A general exception is stored in
        /// retVal rather than returned early, so WriteFunctionReturning logs every outcome.
        /// </summary>
        public AtgResult BeginGetTable(int tableId, out ITableOps tableOps)
        {
            AlohaEntities.Debout.WriteFunctionStart(LogSeverityLevel.Low, "TerminalOps.BeginGetTable", tableId);
            AtgResult retVal = new AtgResult();
            IARadApiGetTable2 fenviviaFuncs = AlohaConnectFactory.GetARadApi() as IARadApiGetTable2;
            tableOps = null;

            try
            {
                fenviviaFuncs.BeginGetTable2(Id, tableId);
                
                AlohaEntities ents = AlohaEntities.Instance;
                IList<ITableOps> tables = GetAllOpenTables();
                foreach (ITableOps td in tables)
                {
                    if (td.Id == tableId)
                        tableOps = td;
                    else
                        ((TableOps) td).Dispose();
                }

                GC.Collect();

                if (tableOps == null)
                    AlohaEntities.Debout.Write("Get Table, Id: {0}, failed to find TableOps.",
                                            tableId);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.BeginGetTable", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.BeginGetTable", ex);
                retVal = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning(LogSeverityLevel.Low, "TerminalOps.BeginGetTable", retVal); 

        }

        /// <summary>
        /// Ends the get started by GetTab or a BeginGetTable overload. tableOps is only
        /// null-checked and logged: the POS call takes just this terminal's id. The wrapper is not
        /// disposed here, so the caller still releases it with CloseTableOps.
        /// </summary>
        public AtgResult EndGetTable(ITableOps tableOps)
        {
            //guards against a blank payments screen for select table orders
            if (tableOps == null)
            {
                AlohaEntities.Debout.Write(LogSeverityLevel.Med, "EndGetTable called with null tableOps value");
                return new AtgResult(new ArgumentNullException("tableOps"));
            }

            AlohaEntities.Debout.Write("Entering TerminalOps.EndGetTable({0})", tableOps.Id);
            AtgResult retVal = new AtgResult();
            IARadApiGetTable fenviviaFuncs = AlohaConnectFactory.GetARadApi() as IARadApiGetTable;
            IFenviviaFuncs fenviviaFuncs7 = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                fenviviaFuncs.EndGetTable(Id);
                AlohaEntities.Debout.Write("EndGetTable, TableOps Id: {0}.",
                                        tableOps.Id);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.EndGetTable", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.EndGetTable", ex);
                return new AtgResult(ex);
            }

            return retVal; 
        }

        /// <summary>
        /// Builds a CheckOps for the check to learn its table id, then asks the POS to recall that
        /// table into this terminal's queue, Data.QueueId. The CheckOps is handed to the caller,
        /// who releases it with CloseCheckOps. If only the recall call fails with a COM error,
        /// checkOps is already set.
        /// </summary>
        public AtgResult RecallOrder(Int32 checkId, out ICheckOps checkOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.RecallOrder({0})", checkId);
            AtgResult retVal = new AtgResult();
            IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
            checkOps = null;

            try
            {
                checkOps = new CheckOps(checkId, this);
                Int32 tableId = checkOps.TableId;
                // The queue comes from the terminal entity, so a recall always lands in this
                // terminal's own queue.
                int queueId = _data.QueueId;
                
                fenviviaFuncs.RecallOrder(Id, queueId, tableId);

                AlohaEntities.Debout.Write("RecallOrder called, queueId: {0} tableId {1}.",
                                        queueId, tableId);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.RecallOrder", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.RecallOrder", ex);
                return new AtgResult(ex);
            }

            return retVal; 
        }

        /// <summary>
        /// Recalls only after the POS authorizes a manager override from a number-plus-password
        /// string, split as in LogInPassword. A non-zero flag value means authorized. Zero returns
        /// code -1 with a user message and leaves checkOps null. Exceptions are logged and returned
        /// as a failed result.
        /// </summary>
        public AtgResult RecallOrderMgrPassword(Int32 checkId, string managerPassword, out ICheckOps checkOps)
        {
            AlohaEntities.Debout.WriteFunctionStart("RecallOrderMgrPassword", checkId, Utils.MaskCardTrack(managerPassword));
            AtgResult retVal = new AtgResult();
            checkOps = null;
            try
            {
                IFenviviaFuncs8 fenviviaFuncs8 = AlohaConnectFactory.GetFenviviaFuncs();
                string empIdStr;
                string password;
                SplitEmployeePassword(managerPassword, out empIdStr, out password);

                int empId = 0;
                if (!string.IsNullOrEmpty(empIdStr)) empId = Convert.ToInt32(empIdStr);

                AlohaEntities.Debout.Write("empId == {0}", empId);
                if (string.IsNullOrEmpty(password))
                    AlohaEntities.Debout.Write("No password");
                else
                    AlohaEntities.Debout.Write("password == {0}", Utils.MaskCardTrack(password));

                // Only whether the returned flags value is zero matters. No individual bit is
                // read.
                int flags = fenviviaFuncs8.AuthorizeOverrideMgr(Id, empId, password, String.Empty);
                
                if (flags != 0)
                {
                    retVal = RecallOrder(checkId, out checkOps);
                }
                else
                {
                    retVal = new AtgResult(-1, "Manager not logged in", "Manager Password incorrect", false);
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("RecallOrderMgrPassword", ex);
                retVal = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning("RecallOrderMgrPassword", retVal); 
        }

        /// <summary>
        /// Card form of RecallOrderMgrPassword. Employee 0 and an empty password go with the card
        /// data. A zero flags value gives code -1 with a mag-card message instead of a recall, and
        /// any exception becomes a failed result without an early return.
        /// </summary>
        public AtgResult RecallOrderMgrMagcard(Int32 checkId, string managerMagCard, out ICheckOps checkOps)
        {
            AlohaEntities.Debout.WriteFunctionStart("RecallOrderMgrMagcard");
            AtgResult retVal = new AtgResult();
            checkOps = null;
            try
            {
                IFenviviaFuncs8 fenviviaFuncs8 = AlohaConnectFactory.GetFenviviaFuncs();
                
                int flags = fenviviaFuncs8.AuthorizeOverrideMgr(Id, 0, string.Empty, managerMagCard);
                
                if (flags != 0)
                {
                    retVal = RecallOrder(checkId, out checkOps);
                }
                else
                {
                    retVal = new AtgResult(-1, "Manager not logged in", "Manager mag card incorrect", false);
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("RecallOrderMgrMagcard", ex);
                retVal = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning("RecallOrderMgrMagcard", retVal); 
        }

        /// <summary>
        /// Starts a POS get for one check, then wraps it. If the POS call throws, no wrapper is
        /// made and checkOps stays null. Pair each call with EndGetCheck.
        /// </summary>
        public AtgResult BeginGetCheck(Int32 checkId, out ICheckOps checkOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.BeginGetCheck({0})", checkId);
            AtgResult retVal = new AtgResult();
            IFenviviaFuncs17 fenviviaFuncs17 = AlohaConnectFactory.GetFenviviaFuncs();

            checkOps = null;

            try
            {
                fenviviaFuncs17.BeginGetCheck(Id, checkId);
                checkOps = new CheckOps(checkId, this);

                AlohaEntities.Debout.Write("Get Check called, checkId: {0}.", checkId);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.GetCheck", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetCheck", ex);
                return new AtgResult(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Ends the POS check get for this terminal and disposes the given CheckOps, so the caller
        /// does not need a separate CloseCheckOps for it. A failure in EndGetCheck skips the
        /// disposal.
        /// </summary>
        public AtgResult EndGetCheck(ICheckOps checkOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.EndGetCheck({0})", checkOps.Id);
            AtgResult retVal = new AtgResult();
            IFenviviaFuncs17 fenviviaFuncs17 = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                fenviviaFuncs17.EndGetCheck(Id);
                AlohaEntities.Debout.Write("EndGetCheck called, checkId: {0}.", checkOps.Id);

                ((CheckOps)checkOps).Dispose();

                GC.Collect();
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.GetCheck", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetCheck", ex);
                return new AtgResult(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Wraps a check id with no POS get call. The caller releases the wrapper with
        /// CloseCheckOps.
        /// </summary>
        public AtgResult GetCheckOps(Int32 checkId, out ICheckOps checkOps)
        {
            AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Entering TerminalOps.GetCheckOps({0})", checkId);
            AtgResult retVal = new AtgResult();
            checkOps = null;

            try
            {
                checkOps = new CheckOps(checkId, this);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.GetCheckOps", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetCheckOps", ex);
                return new AtgResult(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Disposes a CheckOps made by this class and forces a collection. Another ICheckOps
        /// implementation fails the cast and returns a failed result.
        /// </summary>
        public AtgResult CloseCheckOps(ICheckOps checkOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.CloseCheckOps({0})", checkOps.Id);
            AtgResult retVal = new AtgResult();

            try
            {
                ((CheckOps)checkOps).Dispose();
                GC.Collect();
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.CloseCheckOps", ex);
                return new AtgResult(ex);
            }

            return retVal;
        }
        
        /// <summary>
        /// Makes one TableOps per open table id from GetAllOpenTableIds. The table id source
        /// depends on whether IAlohaData is available. Each wrapper is live, even though the list
        /// is read-only. An empty id list gives an empty list.
        /// </summary>
        public IList<ITableOps> GetAllOpenTables()
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.GetAllOpenTables");
            //must dispose of this object, can be done with the CloseTables method
            IList<int> tableIds = GetAllOpenTableIds();

            List<ITableOps> retVal = new List<ITableOps>();

            foreach (int id in tableIds)
            {
                TableOps table = new TableOps(id, this);
                retVal.Add(table);
            }
            AlohaEntities.Debout.Write("Found {0} tables", retVal.Count);
            return retVal.AsReadOnly();
        }

        /// <summary>
        /// Collects tables from an enum read on each cached employee's depot object, wrapping each
        /// entry's ID in a TableOps the caller must release. A COM error inside one employee's enum
        /// is ignored, and any other error there is logged. Either way the next employee is tried.
        /// An error finding the employee object itself reaches the outer catch and ends the scan
        /// with what was gathered.
        /// </summary>
        public IList<ITableOps> GetAllClosedTables()
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.GetAllClosedTables");
            List<ITableOps> retVal = new List<ITableOps>();
            AtgEnts.AlohaEntities ents = AtgEnts.AlohaEntities.Instance;

            try
            {
                foreach (Employee empDef in ents.Employees)
                {
                    var localEmp = AlohaEntities.Instance.FenviviaDepot.FindObjectFromId
                    ((int)COMEnums.FENVIVIA_EMPLOYEE, empDef.Id).First();

                    FenviviaEnum fenviviaClosedTables = null;
                    try
                    {
                        fenviviaClosedTables = localEmp.GetEnum(502);
                        foreach (FenviviaObject t in fenviviaClosedTables)
                        {
                            TableOps tableOps = new TableOps(t.GetLongVal("ID"), this);
                            retVal.Add(tableOps);
                        }
                    }
                    catch (COMException)
                    {
                        // COM errors are ignored here
                    }
                    catch (Exception ex)
                    {
                        AlohaEntities.Debout.WriteException("TableOps.GetAllClosedTables", ex);
                    }
                }
            }
            catch (COMException)
            {
                // COM errors are ignored here
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.GetAllClosedTables", ex);
            }
            AlohaEntities.Debout.Write("Found {0} tables", retVal.Count);
            return retVal.AsReadOnly();
        }        

        /// <summary>
        /// Disposes one TableOps made by this class and forces a collection. Other ITableOps
        /// implementations fail the cast and return a failed result.
        /// </summary>
        public AtgResult CloseTableOps(ITableOps tableOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.CloseTableOps({0})", tableOps.Id);
            AtgResult retVal = new AtgResult();

            try
            {
                ((TableOps)tableOps).Dispose();
                GC.Collect();
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.CloseTableOps", ex);
                return new AtgResult(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Disposes each wrapper in turn, then collects once for the whole list. The first Dispose
        /// that throws stops the loop and a failed result is returned.
        /// </summary>
        public AtgResult CloseTableOps(IList<ITableOps> tables)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.CloseTableOps.List({0})", tables.Count);
            AtgResult retVal = new AtgResult();

            try
            {   
                foreach (ITableOps tableOps in tables)
                {
                    ((TableOps)tableOps).Dispose();
                }

                GC.Collect();

            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.CloseTableOps.List", ex);
                return new AtgResult(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Gathers a CheckOps for every open check; the caller owns each one. In table service it
        /// walks each cached employee: checks listed on the employee, then checks on each of the
        /// employee's open tables through a temporary EmployeeOps. Otherwise it walks queues, the
        /// orders held in each queue, and each order's open checks. A failure for one employee is
        /// logged and the next is tried.
        /// </summary>
        public IList<ICheckOps> GetAllChecks()
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.GetAllChecks");
            List<ICheckOps> retVal = new List<ICheckOps>();
            AtgEnts.AlohaEntities ents = AtgEnts.AlohaEntities.Instance;

            try {
                // IsTableService picks the walk: employees for table service, queues for
                // everything else.
                if (AlohaEntities.Instance.IsTableService)
                {
                    foreach (Employee empDef in ents.Employees)
                    {
                        try
                        {
                            var localEmp = AlohaEntities.Instance.FenviviaDepot.FindObjectFromId
                                ((int)COMEnums.FENVIVIA_EMPLOYEE, empDef.Id).First();
                            //Open checks at the employee
                            FenviviaEnum fenviviaOpenChecks = null;
                            try
                            {
                                fenviviaOpenChecks = localEmp.GetEnum(506);
                                foreach (FenviviaObject t in fenviviaOpenChecks)
                                {
                                    CheckOps checkOps = new CheckOps(t.GetLongVal("ID"), this);
                                    retVal.Add(checkOps);
                                }
                            }
                            catch (COMException cex)
                            {
                                // The generic COM failure HRESULT 0x80004005 (E_FAIL) is treated
                                // as an empty list, and the table checks below still run. Any
                                // other COM error is rethrown, and the per-employee catch logs it
                                // and moves on.
                                uint failCode = 0x80004005;
                                if (cex.ErrorCode != (int)failCode)
                                    throw;
                            }

                            //Checks on the tables open at the employee
                            IEmployeeOps empOps;
                            // Each EmployeeOps is closed after its tables are read. The tables and
                            // checks reached through it are used only for their ids, and fresh
                            // CheckOps bound to this terminal are created from them.
                            if (GetEmployeeOps(empDef, out empOps).Code == 0)
                            {
                                foreach (var t in empOps.OpenTables)
                                {
                                    foreach (var c in t.GetChecks())
                                    {
                                        CheckOps checkOps = new CheckOps(c.Id, this);
                                        retVal.Add(checkOps);
                                    }
                                }
                                CloseEmployeeOps(empOps);
                            }
                        }
                        catch (Exception ex)
                        {
                            AlohaEntities.Debout.WriteException("TerminalOps.GetAllChecks", ex);
                        }
                    }
                }
                else
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Getting checks from Queues!");
                    int qiberClass = (int)COMEnums.BOH_QUEUE;
                    int qiberId = (int)COMEnums.DLT_RNGOFHELDORDERID;
                    // Fetched outside the inner try, so a failure here reaches the outer catch,
                    // where COM errors are ignored, and an empty list comes back.
                    var f = AlohaEntities.Instance.FenviviaDepot.GetEnum(qiberClass);
                    try
                    {
                        AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Found queue enum.");

                        // The helper methods turn any exception into null. Each while loop
                        // therefore ends when First or Next throws or returns null, and a missing
                        // child enum only skips that level.
                        var queues = GetFirstObject(f);
                        while (queues != null)
                        {
                            AlohaEntities.Debout.Write(LogSeverityLevel.Med, "Found Queue Object");
                            var c = GetEnum(queues, qiberId);
                            if (c != null)
                            {
                                AlohaEntities.Debout.Write(LogSeverityLevel.Med, "Found order enum");
                                var orders = GetFirstObject(c);
                                while (orders != null)
                                {
                                    AlohaEntities.Debout.Write(LogSeverityLevel.Med, "Found Order Object");
                                    var d = GetEnum(orders, (int)COMEnums.ENUM_TABLE_OPEN_CHECKS);
                                    if (d != null)
                                    {
                                        AlohaEntities.Debout.Write(LogSeverityLevel.Med, "Found Check Enum");
                                        var check = GetFirstObject(d);
                                        while (check != null)
                                        {
                                            AlohaEntities.Debout.Write(LogSeverityLevel.Med, "Found Check Object");
                                            Int32 checkID = check.GetLongVal("ID");
                                            AlohaEntities.Debout.Write(LogSeverityLevel.Med, "Creating CheckOps for id {0}", checkID);
                                            retVal.Add(new CheckOps(checkID, this));
                                            // Next is always taken from the same enum object, so
                                            // the queue, order and check enums each keep their own
                                            // position across the nested loops.
                                            check = GetNextObject(d);
                                        }
                                    }
                                    orders = GetNextObject(c);
                                }
                            }
                            queues = GetNextObject(f);
                        }
                    }
                    catch (COMException cex)
                    {
                        // E_FAIL is only logged at Low, and other COM errors end the queue walk
                        // silently. In every case the checks gathered so far are returned.
                        uint failCode = 0x80004005;
                        if (cex.ErrorCode == (int)failCode)
                            AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Fail called from GetAllChecks");
                    }
                    catch (Exception ex)
                    {
                        AlohaEntities.Debout.WriteException("TerminalOps.GetAllChecks", ex);
                    }
                }

            }
            catch (COMException)
            {
                // COM errors are ignored here
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.GetAllChecks", ex);
            }
            AlohaEntities.Debout.Write("Found {0} checks", retVal.Count);
            return retVal.AsReadOnly();
        }

        /// <summary>
        /// Returns null instead of throwing, so the loops in GetAllChecks can use null as their
        /// single end condition.
        /// </summary>
        private FenviviaObject GetFirstObject(FenviviaEnum e)
        {
            try
            {
                return e.First();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same exception-to-null rule as GetFirstObject, applied to advancing an enum.
        /// </summary>
        private FenviviaObject GetNextObject(FenviviaEnum e)
        {
            try
            {
                return e.Next();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A field with no enum, or any error reading it, gives null, and the caller skips that
        /// level.
        /// </summary>
        private FenviviaEnum GetEnum(FenviviaObject o, int fieldId)
        {
            try
            {
                return o.GetEnum(fieldId);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks the payment up in the depot as a check-tender object by id and converts the first
        /// object found with CheckOps.GetPayment. Any failure leaves payment null.
        /// </summary>
        public AtgResult GetPayment(Int32 paymentId, out Payment payment)
        {
            AlohaEntities.Debout.WriteFunctionStart("GetPayment", paymentId);
            AtgResult retVal = new AtgResult();
            payment = null;
            IFenviviaDepot fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();

            try
            {
                FenviviaEnum f = fenviviaDepot.FindObjectFromId((int)COMEnums.COMCHECK_TENDERS, paymentId);
                FenviviaObject o2 = f.First();
                payment = CheckOps.GetPayment(o2);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.GetPayment", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetPayment", ex);
                return new AtgResult(ex);
            }
            return retVal;
        }

        /// <summary>
        /// Returns the balance reply as XML by starting the POS query and blocking until an event
        /// delivers the answer. With IARadGiftCardBalance, the reply comes through
        /// AlohaActivityHandler and its reset event, with a default wait of 30000 ms. Without it,
        /// the gift-card functions object is called and the PrintXML event is caught, with a
        /// default wait of 5000 ms. A timeout throws TimeoutException, giving a failed result and
        /// null xmlValue.
        /// </summary>
        public AtgResult QueryGiftCardBalance(string giftCardData, bool isSwipe, out string xmlValue)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.QueryGiftCardBalance({0})", isSwipe);
            xmlValue = null;
            AtgResult retVal = new AtgResult();

            SybeDorAlohaActivityReceiver.PrintXMLWrapper helpObj = new SybeDorAlohaActivityReceiver.PrintXMLWrapper();

            try
            {
                IARadGiftCardBalance fenvivia = AlohaConnectFactory.GetARadApi<IARadGiftCardBalance>();
                if (fenvivia != null)
                {
                    // The wait time can be overridden by the AtgConnect.GetGiftCardBalanceWaitTime
                    // setting.
                    int timeoutMilliseconds = AtgSettings.Instance.GetIntValue("AtgConnect.GetGiftCardBalanceWaitTime", 30000);

                    AlohaEntities.Debout.Write("QueryGiftCardBalance calling IARadGiftCardBalance");
                    // Reset and clear happen before the call, so a signal or details left from an
                    // earlier query cannot satisfy this wait. Both are static on
                    // AlohaActivityHandler and so are shared by every terminal.
                    AlohaActivityHandler.GiftCardBalanceResetEvent.Reset();
                    AlohaActivityHandler.GiftCardDetails = string.Empty;

                    // This interface takes the swipe flag as 1 or 0, while the fallback path
                    // passes the bool itself.
                    fenvivia.GetGiftCardBalance(Data.Id, giftCardData, isSwipe ? 1 : 0);
                    
                    AlohaEntities.Debout.Write("QueryGiftCardBalance GetGiftCardBalance called, waiting for {0}", timeoutMilliseconds);
                    if (!AlohaActivityHandler.GiftCardBalanceResetEvent.WaitOne(timeoutMilliseconds))
                    {
                        AlohaEntities.Debout.Write("QueryGiftCardBalance Timeout reached");
                        throw new TimeoutException();
                    }

                    AlohaEntities.Debout.Write("QueryGiftCardBalance Wait done, got result");
                    xmlValue = AlohaActivityHandler.GiftCardDetails;
                }
                else
                {
                    // The fallback's wait can be overridden by the
                    // AtgConnect.GetPrintCheckWaitTime setting.
                    int timeoutMilliseconds = AtgSettings.Instance.GetIntValue("AtgConnect.GetPrintCheckWaitTime", 5000);
                    IFenviviaGiftCardActivation fenvivia2 = AlohaConnectFactory.GetFenviviaFuncsGC();
                    
                    // The event and both handlers are set up before QueryGiftCardBalance is
                    // called, so a reply raised during or right after the call is not missed. The
                    // remote's PrintXMLEvent feeds helpObj, which raises PrintXML into
                    // Instance_PrintXML.
                    _printEv = new AutoResetEvent(false);
                    ((SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents)AlohaActivityHandler.ActivityConnection.Remote).PrintXMLEvent += helpObj.PrintXMLHandler;
                    helpObj.PrintXML += Instance_PrintXML;

                    AlohaEntities.Debout.Write("QueryGiftCardBalance event handler set, Calling Print");
                    fenvivia2.QueryGiftCardBalance(Data.Id, giftCardData, isSwipe);
                    
                    AlohaEntities.Debout.Write("QueryGiftCardBalance print called, waiting for {0}", timeoutMilliseconds);
                    // With a single handle, WaitAny returns WaitTimeout only when the time ran
                    // out. Otherwise Instance_PrintXML has already stored the XML before
                    // signalling.
                    if (AutoResetEvent.WaitAny(new WaitHandle[] { _printEv }, timeoutMilliseconds) == AutoResetEvent.WaitTimeout)
                    {
                        AlohaEntities.Debout.Write("QueryGiftCardBalance Timeout reached");
                        throw new TimeoutException();
                    }

                    AlohaEntities.Debout.Write("QueryGiftCardBalance Wait done, got result");
                    xmlValue = _printXmlstring;
                }

                AlohaEntities.Debout.Write(LogSeverityLevel.Med, "xmlValue == {0}", xmlValue);

            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.QueryGiftCardBalance", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.QueryGiftCardBalance", ex);
                return new AtgResult(ex);
            }
            finally
            {
                ((SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents)AlohaActivityHandler.ActivityConnection.Remote).PrintXMLEvent -= helpObj.PrintXMLHandler;
                // Both handlers are detached in finally on every path, so helpObj and this object
                // stop receiving print events once the query is over.
                helpObj.PrintXML -= Instance_PrintXML;
            }

            return retVal;
        }

        /// <summary>
        /// Stores the XML before setting the event, so the thread released from the wait in
        /// QueryGiftCardBalance reads the new value rather than an older one.
        /// </summary>
        void Instance_PrintXML(ref SybeDorAlohaActivityReceiver.PrintXMLArgs args)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.Instance_PrintXML");
            _printXmlstring = args.InXML;
            _printEv.Set();
            AlohaEntities.Debout.Write("GetPrintCheck Event Handler Called");
        }

        /// <summary>
        /// Makes the same gift-card balance query as the fallback path of QueryGiftCardBalance. It
        /// does not subscribe to events or wait, and returns as soon as the POS call does.
        /// </summary>
        public AtgResult PrintGiftCardBalance(string giftCardData, bool isSwipe)
        {
            AtgResult retVal = new AtgResult();
            try
            {
                AlohaEntities.Debout.WriteFunctionStart(LogSeverityLevel.Low, "PrintGiftCardBalance",
                                     Utils.MaskCardTrack(giftCardData), isSwipe);

                IFenviviaGiftCardActivation fenviviaGiftCards = AlohaConnectFactory.GetFenviviaFuncsGC();
                fenviviaGiftCards.QueryGiftCardBalance(Id, giftCardData, isSwipe);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("PrintGiftCardBalance", ex);
                retVal = new AtgResult(ex);
            }
            finally
            {
                AlohaEntities.Debout.WriteFunctionReturning(LogSeverityLevel.Low, "PrintGiftCardBalance", retVal);
            }
            return retVal;
        }

        /// <summary>
        /// status is the POS call's return value and result its out text. When the call fails they
        /// stay at 0 and null.
        /// </summary>
        public AtgResult GetGiftCardActivationStatus(int giftCardId, out string result, out Int32 status)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.GetGiftCardActivationStatus({0})", giftCardId);
            result = null;
            status = 0;
            AtgResult retVal = new AtgResult();
            IFenviviaGiftCardActivation fenviviaGiftCards = AlohaConnectFactory.GetFenviviaFuncsGC();

            try
            {
                status = fenviviaGiftCards.GetGiftCardActivationStatus(Data.Id, giftCardId, out result);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.GetGiftCardActivationStatus", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetGiftCardActivationStatus", ex);
                return new AtgResult(ex);
            }

            return retVal;
        }


        /// <summary>
        /// Reads the extended error text for this terminal from IARadApi13. errorMsg stays empty if
        /// the call fails, and the failure goes into the result without an early return.
        /// </summary>
        public AtgResult GetExtendedEFreqError(out string errorMsg)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.GetExtendedEFreqError");
            AtgResult retVal = new AtgResult();

            IARadApi13 fenvivia = AlohaConnectFactory.GetARadApi() as IARadApi13;
            errorMsg = string.Empty;

            try
            {
                errorMsg = fenvivia.GetExtendedEFreqError(Id);
                AlohaEntities.Debout.Write("GetExtendedEFreqError returned: {0}", errorMsg);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.GetExtendedEFreqError", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetExtendedEFreqError", ex);
                retVal = new AtgResult(ex);
            }
            return retVal;
        }

        /// <summary>
        /// Sends the account id to PMSInquiry on the IUpiFohUtil3 object for this terminal and
        /// passes its reply back through xmlResponse. xmlResponse stays empty if the call fails.
        /// </summary>
        public AtgResult PMSInquiry(string AccountID, out string xmlResponse)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.PMSInquiry({0})", AccountID);
            AtgResult retVal = new AtgResult();

            IUpiFohUtil3 fenvivia = AlohaConnectFactory.GetUpiFohUtil() as IUpiFohUtil3;
            xmlResponse = string.Empty;

            try
            {
                fenvivia.PMSInquiry(this.Id, AccountID, out  xmlResponse);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.PMSInquiry", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.PMSInquiry", ex);
                retVal = new AtgResult(ex);
            }
            return retVal;
        }

        /// <summary>
        /// Scans a depot enum for the first entry whose TABLEDEF_ID equals the definition's id and
        /// wraps that entry's ID. Returns null when nothing matches; a non-null wrapper belongs to
        /// the caller.
        /// </summary>
        public ITableOps FindTableByDefNumber(TableDefinition tableDef)
        {
            IFenviviaDepot fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
            FenviviaEnum enumTables = fenviviaDepot.GetEnum(520);

            foreach (FenviviaObject table in enumTables)
            {
                if (table.GetLongVal("TABLEDEF_ID") == tableDef.Id)
                    return new TableOps(table.GetLongVal("ID"), this);
            }

            return null;
        }

        /// <summary>
        /// Same scan as FindTableByDefNumber, matching the NAME field against tabName with ordinal,
        /// case-sensitive equality. Returns null when nothing matches.
        /// </summary>
        public ITableOps FindTableByTabName(string tabName)
        {
            IFenviviaDepot fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
            FenviviaEnum enumTables = fenviviaDepot.GetEnum(520);

            foreach (FenviviaObject table in enumTables)
            {
                if (table.GetStringVal("NAME") == tabName)
                    return new TableOps(table.GetLongVal("ID"), this);
            }

            return null;
        }

        /// <summary>
        /// Wraps the id without checking that the table exists. FindOpenTable is the checked form.
        /// </summary>
        public ITableOps FindTable(int tableId)
        {
            return new TableOps(tableId, this);
        }

        /// <summary>
        /// Disposes the wrapper and returns null when DoesEntityExist reports no such table. A
        /// non-null result therefore referred to an existing table at the moment of the check.
        /// </summary>
        public ITableOps FindOpenTable(int tableId)
        {
            
            TableOps tTableOps = new TableOps(tableId, this);
            if (!tTableOps.DoesEntityExist())
            {
                AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Table with id {0} could not be found", tableId);
                tTableOps.Dispose();
                return null;
            }

            return tTableOps;
        }

        public IList<Entry> GetCheckEntries(Int32 checkId)
        {
            AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Entered TerminalOps.GetCheckEntries with id {0}", checkId);
            // Static helpers on CheckOps do the work. The check entries and balance calls receive
            // this terminal's id; the totals and promotions calls take only the check id.
            return CheckOps.GetEntries(Id, checkId);
        }

        public AtgResult GetCheckTotals(Int32 checkId, out double tax, out double subtotal, out double total)
        {
            AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Entered TerminalOps.GetCheckTotals with id {0}", checkId);
            return CheckOps.GetCheckTotals(checkId, out tax, out subtotal, out total);
        }

        public AtgResult GetCheckBalance(Int32 checkId, out double balance)
        {
            AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Entered TerminalOps.GetCheckBalance with id {0}", checkId);
            return CheckOps.GetCheckBalance(Id, checkId, out balance);
        }

        public IList<CheckPromotion> GetCheckPromotions(Int32 checkId)
        {
            AlohaEntities.Debout.WriteFunctionStart("TerminalOps.GetCheckPromotions",checkId);
            return CheckOps.GetPromotions(checkId);
        }

        /// <summary>
        /// Splits a keypad entry into employee number and appended password using the NUMEMPDIGITS
        /// setting. With 3 digits, "1234567" gives id "123" and password "4567"; "12" or "123"
        /// become the id with an empty password. With 0 digits any non-empty entry becomes all
        /// password with an empty id. Digits are not validated here; callers parse the id with
        /// Convert.ToInt32.
        /// </summary>
        internal static void SplitEmployeePassword(string manualEmployeePassword, out string empId, out string password)
        {
            AlohaEntities.Debout.WriteFunctionStart("SplitEmpPassword", Utils.MaskCardTrack(manualEmployeePassword));
            empId = String.Empty;
            password = String.Empty;

            int numDigits = TelteBex.AtgSettings.Instance.AlohaIniSettings.GetIntValue("NUMEMPDIGITS");
            AlohaEntities.Debout.Write("numDigits == {0}", numDigits);
            if (manualEmployeePassword.Length <= numDigits)
            {
                AlohaEntities.Debout.Write("Password less than or equal to numDigits, no appended password found");
                empId = manualEmployeePassword;
                password = string.Empty;
                AlohaEntities.Debout.WriteFunctionEnd("SplitEmpPassword");
                return;
            }

            empId = manualEmployeePassword.Substring(0, numDigits);
            password = manualEmployeePassword.Substring(numDigits);
            AlohaEntities.Debout.WriteFunctionEnd("SplitEmpPassword");
        }

        /// <summary>
        /// Hands the XML unchanged to the printer object's PrintStream. The full XML is written to
        /// the log at start and again before printing.
        /// </summary>
        public AtgResult PrintXMLString(string xmlString)
        {
            AlohaEntities.Debout.WriteFunctionStart("PrintXMLString", xmlString);
            AtgResult retVal = new AtgResult();
            IFenviviaPrinter fenviviaPrinter = AlohaConnectFactory.GetFenviviaPrinter();

            try
            {
                AlohaEntities.Debout.Write("xml to print: {0}", xmlString);
                fenviviaPrinter.PrintStream(xmlString);
                AlohaEntities.Debout.Write("PrintXMLString called");
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.PrintXMLString", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.PrintXMLString", ex);
                retVal = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning("PrintXMLString", retVal);
        }

        /// <summary>
        /// Starts a manager confirmation dialog on this terminal and returns without waiting for an
        /// answer. A non-null callback is wrapped in ManagerConfirmationDialogCallbackWrapper to
        /// match the COM callback type, and a null callback is passed as null. The function type
        /// goes to the POS as its integer value.
        /// </summary>
        public AtgResult BeginManagerConfirmationDialogForFunction(
            string message,
            ManagerFunctionTypes function,
            IManagerConfirmationDialogCallback callback)
        {
            AlohaEntities.Debout.WriteFunctionStart("BeginManagerConfirmationDialogForFunction", message, function.ToString());
            AtgResult retVal = new AtgResult();
            
            try
            {
                SybeDorManagerConfirmDialog fenvivia = AlohaConnectFactory.GetARadApi() as SybeDorManagerConfirmDialog;
                SybeDorManagerConfirmDialogCallback callbackObj = null;
                if (callback != null)
                {
                    callbackObj = new ManagerConfirmationDialogCallbackWrapper(callback);
                }                
                fenvivia.BeginManagerConfirmDialog(this.Id, message, (int)function, callbackObj);
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.BeginManagerConfirmationDialogForFunction", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.BeginManagerConfirmationDialogForFunction", ex);
                return new AtgResult(ex);
            }
            return retVal; 
        }

        public AtgResult SetObjectAttribute(COMEnums objectClassId, Int32 objectId, string name, string value)
        {
            // Both attribute methods delegate to AlohaEntities with the class id cast to int; no
            // terminal state is involved.
            return AlohaEntities.Instance.SetObjectAttribute((int)objectClassId, objectId, name, value);
        }

        public AtgResult GetObjectAttribute(COMEnums objectClassId, Int32 objectId, string name, out string value)
        {
            return AlohaEntities.Instance.GetObjectAttribute((int)objectClassId, objectId, name, out value);
        }

        /// <summary>
        /// Maps the drawer ids returned by IFenviviaFuncs20 to cached Drawer objects, skipping ids
        /// the cache does not know. drawers is a list in every case, empty on failure. If the
        /// functions object lacks IFenviviaFuncs20, the result has code -1.
        /// </summary>
        public AtgResult GetDrawersAssignedToEmployee(Employee employee, out IList<Drawer> drawers)
        {
            AlohaEntities.Debout.WriteFunctionStart(TelteBex.LogSeverityLevel.Low, "GetDrawersAssignedToEmployee", employee);
            AtgResult retVal = new AtgResult();
            IFenviviaFuncs20 fenvivia = AlohaConnectFactory.GetFenviviaFuncs() as IFenviviaFuncs20;
            drawers = new List<Drawer>();

            try
            {
                if (fenvivia != null)
                {
                    int[] dids = fenvivia.GetDrawersAssignedToEmployee(employee.Id);
                    
                    AlohaEntities ents = AlohaEntities.Instance;
                    Drawer d;
                    foreach (int did in dids)
                    {
                        d = ents.FindDrawer(did);
                        if (d != null)
                        {
                            AlohaEntities.Debout.Write(LogSeverityLevel.Med, "Found {0}", d);
                            drawers.Add(d);
                        }
                    }
                    AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Got {0} drawers", drawers.Count);
                }
                else
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.High, "IFenviviaFuncs20 Interface not found!");
                    retVal = new AtgResult(-1L, "IFenviviaFuncs20 Interface not found", "Wrong Aloha Version", false);
                }
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("GetDrawersAssignedToEmployee", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("GetDrawersAssignedToEmployee", ex);
                retVal = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning(TelteBex.LogSeverityLevel.Low, "GetDrawersAssignedToEmployee", retVal);
        }

        /// <summary>
        /// Mirror of GetDrawersAssignedToEmployee: employee ids for the drawer are mapped through
        /// the cache, and unknown ids are skipped. A missing IFenviviaFuncs20 gives code -1, and
        /// employees is never null.
        /// </summary>
        public AtgResult GetEmployeesAssignedToDrawer(Drawer drawer, out IList<Employee> employees)
        {
            AlohaEntities.Debout.WriteFunctionStart(TelteBex.LogSeverityLevel.Low, "GetEmployeesAssignedToDrawer", drawer);
            AtgResult retVal = new AtgResult();
            IFenviviaFuncs20 fenvivia = AlohaConnectFactory.GetFenviviaFuncs() as IFenviviaFuncs20;
            employees = new List<Employee>();

            try
            {
                if (fenvivia != null)
                {
                    int[] eids = fenvivia.GetEmployeesAssignedToDrawer(drawer.Id);

                    AlohaEntities ents = AlohaEntities.Instance;
                    Employee e;
                    foreach (int eid in eids)
                    {
                        e = ents.FindEmployee(eid);
                        if (e != null)
                        {
                            AlohaEntities.Debout.Write(LogSeverityLevel.Med, "Found {0}", e);
                            employees.Add(e);
                        }
                    }
                    AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Got {0} employees", employees.Count);
                }
                else
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.High, "IFenviviaFuncs20 Interface not found!");
                    retVal = new AtgResult(-1L, "IFenviviaFuncs20 Interface not found", "Wrong Aloha Version", false);
                }
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("GetEmployeesAssignedToDrawer", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("GetEmployeesAssignedToDrawer", ex);
                retVal = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning(TelteBex.LogSeverityLevel.Low, "GetEmployeesAssignedToDrawer", retVal);
        }

        /// <summary>
        /// A value above 0 from IsEmployeeMagneticCardEnabled counts as required. Zero or a
        /// negative value leaves the state false. The POS is asked a second time only to produce
        /// the log line.
        /// </summary>
        public AtgResult GetMagCardRequirement(out bool magCardRequirementState)
        {
            magCardRequirementState = false;
            AtgResult retVal = new AtgResult();
            try
            {
                AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Entering GetMagCardRequirement...");
                IARadApiEmployeeMagneticCard fenvivia = AlohaConnectFactory.GetARadApi() as IARadApiEmployeeMagneticCard;
                magCardRequirementState = fenvivia.IsEmployeeMagneticCardEnabled() > 0 ? true : false;
                AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Magnetic card requirement : {0}", fenvivia.IsEmployeeMagneticCardEnabled().ToString());
                AlohaEntities.Debout.Write(LogSeverityLevel.Low, "Leaving GetMagCardRequirement...");
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.GetMagCardRequirement", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetMagCardRequirement", ex);
                return new AtgResult(ex);
            }
            return retVal;
        }


        #endregion

        #region Disposable members

        /// <summary>
        /// Logs the terminal id, then leaves all release work to OpsBase.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            AlohaEntities.Debout.Write(LogSeverityLevel.Med, "TerminalOps Disposing {0}", Id);
            base.Dispose(disposing);
        }


        #endregion

        #region internal private methods 

        /// <summary>
        /// Lazily yields a QueueOps for each BOH_QUEUE object in the depot. Nothing runs until
        /// enumeration starts, and each QueueOps belongs to whoever consumes it. Failing to get the
        /// enum or its first object yields nothing, and a failure or null from Next ends the
        /// sequence.
        /// </summary>
        internal IEnumerable<IQueueOps> QueueEnum
        {
            get
            {
                FenviviaEnum enumQueues;
                FenviviaObject currentQueue;

                try
                {
                    enumQueues = AlohaConnectFactory.GetFenviviaDepot().GetEnum((int)COMEnums.BOH_QUEUE);
                    currentQueue = enumQueues.First();
                }
                catch (Exception)
                {
                    yield break;
                }

                // The yield sits outside the try blocks because C# does not allow yield return
                // inside a try that has a catch clause. That is why First is fetched before the
                // loop and Next in its own try.
                do
                {
                    yield return new QueueOps(currentQueue, this);
                    try
                    {
                        currentQueue = enumQueues.Next();
                    }
                    catch (Exception)
                    {
                        break;
                    }

                } while (currentQueue != null);
            }
        }

        #endregion

        #region IQueueOps

        /// <summary>
        /// Runs QueueEnum to completion, so every queue wrapper is created now. Release them with
        /// the list overload of CloseQueueOps.
        /// </summary>
        public IList<IQueueOps> GetAllQueues()
        {
            List<IQueueOps> retval = new List<IQueueOps>();

            foreach (var item in QueueEnum)
            {
                retval.Add(item);
            }

            return retval;
        }

        /// <summary>
        /// Checks the definition cache first. An unknown id returns code -1 with a message in both
        /// Message and UserMessage, queue stays null, and no wrapper is made. The collection in
        /// finally runs on that early return as well.
        /// </summary>
        public AtgResult GetQueue(int queueId, out IQueueOps queue)
        {
            AtgResult retval = new AtgResult();
            queue = null;

            try
            {
                var d = AlohaEntities.Instance.FindQueueDefinition(queueId);
                if (d == null)
                {
                    retval.Code = -1;
                    retval.Message = retval.UserMessage = string.Format("Queue with ID {0} not found", queueId);
                    return retval;
                }
                queue = new QueueOps(queueId, this);
            }
            catch (Exception ex)
            {
                retval = new AtgResult(ex);
            }
            finally
            {
                GC.Collect();
            }
            return retval;
        }

        /// <summary>
        /// Disposes one QueueOps made by this class and forces a collection. Other IQueueOps
        /// implementations fail the cast and return a failed result.
        /// </summary>
        public AtgResult CloseQueueOps(IQueueOps queueOps)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.CloseQueueOps({0})", queueOps.Id);
            AtgResult retVal = new AtgResult();

            try
            {
                ((QueueOps)queueOps).Dispose();
                GC.Collect();
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.CloseQueueOps", ex);
                return new AtgResult(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Disposes each queue wrapper, then collects once. The first Dispose that throws stops the
        /// loop and returns a failed result.
        /// </summary>
        public AtgResult CloseQueueOps(IList<IQueueOps> queues)
        {
            AlohaEntities.Debout.Write("Entering TerminalOps.CloseQueueOps.List({0})", queues.Count);
            AtgResult retVal = new AtgResult();

            try
            {
                foreach (IQueueOps queueOps in queues)
                {
                    ((QueueOps)queueOps).Dispose();
                }

                GC.Collect();

            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.CloseQueueOps.List", ex);
                return new AtgResult(ex);
            }

            return retVal;
        }

        #endregion

        #region Aloha 8 API methods

        /// <summary>
        /// With IAlohaData available, result is the negation of the IsUsed flag on the serialized
        /// TableDefinition. Without it, result becomes true when any open table instance uses this
        /// definition, and every wrapper from GetAllOpenTables is disposed in the same loop.
        /// </summary>
        public AtgResult IsTableOpen(TableDefinition tableDef, out bool result)
        {
            AtgResult retVal = new AtgResult();
            result = false;
            AlohaEntities.Debout.WriteFunctionStart("IsTableOpen", tableDef.Id);

            IAlohaData iAlohaData;

            try
            {
                iAlohaData = AlohaConnectFactory.GetAlohaData();
                if (iAlohaData != null)
                {
                    // GetObjectById returns the serialized definition, which
                    // TableDefinitionDto.Deserialize turns into an object with the IsUsed flag
                    // read below.
                    Aloha.TableDefinitionDto tableDefItem = Aloha.TableDefinitionDto.Deserialize(iAlohaData.GetObjectById("TableDefinition", tableDef.Id));
                    AlohaEntities.Debout.Write(LogSeverityLevel.Med, "tableDef.IsUsed == {0}", tableDefItem.IsUsed);
                    result = !tableDefItem.IsUsed;
                }
                else
                {
                    IList<ITableOps> tableOpsList = GetAllOpenTables();
                    foreach(ITableOps tOps in tableOpsList)
                    {
                        if (tOps.TableDef != null && tOps.TableDef.Id == tableDef.Id)
                        {
                            result = true;
                        }
                        ((TableOps)tOps).Dispose();
                    }
                }
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.IsTableOpen", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.IsTableOpen", ex);
                return AlohaEntities.Debout.WriteFunctionReturning("IsTableOpen", new AtgResult(ex));
            }
            finally
            {
                // Runs on every path so the COM references of the disposed wrappers are collected.
                GC.Collect();
            }
            return AlohaEntities.Debout.WriteFunctionReturning("IsTableOpen", retVal);
        }


        #endregion

        #region Aloha 8.5 API methods

        /// <summary>
        /// Calls the RadApi only if it implements SybeDorFenviviaHelper. Otherwise it returns code
        /// -1 with a not-supported message in both Message and UserMessage and makes no call.
        /// </summary>
        public AtgResult ResetLogoutTimer()
        {
            AtgResult retVal = new AtgResult();
            try
            {
                SybeDorFenviviaHelper helper = AlohaConnectFactory.GetARadApi() as SybeDorFenviviaHelper;
                if (helper != null)
                {
                    helper.ResetLogoutTimer(this.Id);
                }
                else
                {
                    retVal.Code = -1;
                    retVal.Message = retVal.UserMessage = "SybeDorFenviviaHelper is not supported.";
                }
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("TerminalOps.GetMagCardRequirement", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TerminalOps.GetMagCardRequirement", ex);
                return new AtgResult(ex);
            }
            return retVal;
        }

        #endregion
        #region Aloha 12.2.2 ITerminalOps Members

        /// <summary>
        /// Moves the seat selection on this terminal through IARadApiSeats2. If that interface is
        /// missing, the fact is only logged and the default result is returned, the same result a
        /// completed change gives.
        /// </summary>
        public AtgResult ChangeCurrentlySelectedSeat(int seatIndex)
        {
            AlohaEntities.Debout.WriteFunctionStart("ChangeCurrentlySelectedSeat", seatIndex);
            AtgResult retVal = new AtgResult();
            try
            {
                IARadApiSeats2 fenvivia = AlohaConnectFactory.GetARadApi<IARadApiSeats2>();
                if (fenvivia != null)
                {
                    fenvivia.ChangeCurrentlySelectedSeat(this.Id, seatIndex);
                }
                else
                { 
                    AlohaEntities.Debout.Write("ChangeCurrentlySelectedSeat not available");
                }
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("ChangeCurrentlySelectedSeat", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("ChangeCurrentlySelectedSeat not supported in this version of POS", ex);
                return AlohaEntities.Debout.WriteFunctionReturning("ChangeCurrentlySelectedSeat", new AtgResult(ex));
            }

            return AlohaEntities.Debout.WriteFunctionReturning("ChangeCurrentlySelectedSeat", retVal);
        }
        #endregion

        /// <summary>
        /// Converts each CombinedTableGroupDetails for this terminal into a CombinedTableGroup. The
        /// definition id array is copied with Clone, so the groups returned do not share the array
        /// from the COM result. Errors are logged and the groups built so far are returned. A
        /// missing interface or a null array gives an empty list.
        /// </summary>
        public IList<CombinedTableGroup> CombinedTableGroups()
        {
            AlohaEntities.Debout.WriteFunctionStart("CombinedTableGroups");
            List<CombinedTableGroup> tableGroupList = new List<CombinedTableGroup>();
            try
            {
                IARadCombineTables fenvivia = AlohaConnectFactory.GetARadApi<IARadCombineTables>();
                if (fenvivia != null)
                {
                    CombinedTableGroupDetails[] tableGroups = fenvivia.GetAllCombinedTableGroups(this.Id);

                    if (tableGroups != null)
                    {
                        CombinedTableGroup combinedTableGroup;
                        foreach (CombinedTableGroupDetails groupDetail in tableGroups)
                        {
                            combinedTableGroup = new CombinedTableGroup()
                                                                {
                                                                    PrimaryTableDefinitionId = groupDetail.TableDefId,
                                                                    EmployeeOwnerId = groupDetail.EmployeeId,
                                                                    TableInstanceId = groupDetail.TableId,
                                                                    TableDefinitionIdsInGroup = (int[])groupDetail.CombinedTableDefIdList.Clone()
                                                                };
                            tableGroupList.Add(combinedTableGroup);
                        }
                    }
                }
                else
                { 
                    AlohaEntities.Debout.WriteFunctionStart("GetAllCombinedTableGroups not available");
                }
            }
            catch (COMException cex)
            {
                // The AtgResult passed here is created only for HandleExceptionResult and then
                // dropped, since this method returns only the list.
                AlohaConnectError.HandleExceptionResult("GetAllCombinedTableGroups", new AtgResult(), cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("GetAllCombinedTableGroups not supported in this version of POS", ex);
            }
            return tableGroupList;
        }

        /// <summary>
        /// Prints the named template on this terminal through IARadCustomReport. Without that
        /// interface nothing is printed, the fact is logged, and the default result comes back.
        /// </summary>
        public AtgResult PrintCustomReport(string templateName)
        {
            AtgResult retVal = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart("PrintCustomReport");
            try
            {
                IARadCustomReport fenvivia = AlohaConnectFactory.GetARadApi<IARadCustomReport>();
                if (fenvivia != null)
                {
                    fenvivia.PrintCustomReport(_data.Id, templateName);
                }
                else
                {
                    AlohaEntities.Debout.WriteFunctionStart("PrintCustomReport not available");
                }
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("PrintCustomReport", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("PrintCustomReport", ex);
                retVal = new AtgResult(ex);
            }
            return retVal;
        }

        /// <summary>
        /// Asks IARadSurcharge for the surcharge on amount for tender tenderId at this terminal.
        /// surcharge stays 0 when the interface is missing or the call fails.
        /// </summary>
        public AtgResult GetTenderSurcharge(int tenderId, double amount, out double surcharge)
        {
            AlohaEntities.Debout.WriteFunctionStart("GetTenderSurcharge", tenderId, amount);
            AtgResult retVal = new AtgResult();
            surcharge = 0;
            try
            {
                IARadSurcharge fenvivia = AlohaConnectFactory.GetARadApi<IARadSurcharge>();
                if (fenvivia != null)
                {                    
                    surcharge = fenvivia.GetTenderSurcharge(Id, tenderId, amount);
                }
                else
                {
                    AlohaEntities.Debout.WriteFunctionStart("GetTenderSurcharge not available");
                }
            }
            catch (COMException cex)
            {
                AlohaConnectError.HandleExceptionResult("GetTenderSurcharge", retVal, cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("GetTenderSurcharge", ex);
                retVal = new AtgResult(ex);
            }
            return retVal;
        }

        /// <summary>
        /// Filters every open table wrapper. Tabs are dropped unless includeTabs is set, tables
        /// unless includeTables is set, and the rest are matched against nameOrNumber. Each dropped
        /// or unmatched wrapper is disposed, and the matches returned belong to the caller. On an
        /// exception the matches gathered so far are returned.
        /// </summary>
        public IList<ITableOps> GetOpenTablesBySearchString(string nameOrNumber, bool isPartialSearch, bool includeTabs, bool includeTables)
        {
            AlohaEntities.Debout.WriteFunctionStart("GetOpenTablesBySearchString", nameOrNumber, isPartialSearch, includeTabs, includeTables);

            IList<ITableOps> retVal = new List<ITableOps>();
            try
            {
                IList<ITableOps> openTableOps = this.GetAllOpenTables();
                bool tabCondition;
                bool tableCondition;
                foreach (TableOps tableopsItem in openTableOps)
                {
                    // Table types other than Tab and Table are never dropped by these two flags.
                    tabCondition = (!includeTabs && tableopsItem.Type == (int)AlohaEntities.TableType.Tab);
                    tableCondition = (!includeTables && tableopsItem.Type == (int)AlohaEntities.TableType.Table);
                    if (tabCondition || tableCondition)
                    {
                        tableopsItem.Dispose();
                        continue;
                    }

                    if (isPartialSearch)
                    {
                        // Partial search: the name matches when it contains the search text after
                        // both are lowercased, or when the definition id's decimal text contains
                        // the search text. Searching "1" keeps a tab named "Patio1" and the table
                        // on definition 12.
                        if ((tableopsItem.Name.ToLower().Contains(nameOrNumber.ToLower())) || ((tableopsItem.TableDef != null) && (Convert.ToString(tableopsItem.TableDef.Id).Contains(nameOrNumber))))
                        {
                            retVal.Add(tableopsItem);
                        }
                        else
                        {
                            tableopsItem.Dispose();
                        }
                    }
                    else
                    {
                        // Exact search: the name must equal the search text ignoring case under
                        // the current culture, or the search text must equal the definition id's
                        // text exactly. "12" matches definition 12, but "012" does not.
                        if (nameOrNumber.Equals(tableopsItem.Name, StringComparison.CurrentCultureIgnoreCase) || ((tableopsItem.TableDef != null) && (nameOrNumber.Equals(Convert.ToString(tableopsItem.TableDef.Id)))))
                        {
                            retVal.Add(tableopsItem);
                        }
                        else
                        {
                            tableopsItem.Dispose();
                        }
                    }

                }
                
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("GetOpenTablesBySearchString", ex);                
            }

            return retVal;
        }


        /// <summary>
        /// This items serialize and deserialize XML pipeline related functions
        /// </summary>
        #region "TerminalOps Serialization/Deserialization pipeline methods"

        /// <summary>
        /// Use the status according to the method used (through Deserialization pipeline or standard pipeline)
        /// </summary>
        /// <returns></returns>
        private IList<int> GetAllOpenTableIds()
        {
            // Picks the source on each call. With IAlohaData present, the serialized employee data
            // is read; otherwise each cached employee is visited through the depot. Either way the
            // ids of all employees' open tables are returned.
            IAlohaData alohaData = AlohaConnectFactory.GetAlohaData();
            if (alohaData == null)
            {
                return GetAllOpenTableIdsViaFenviviaDepot();
            }
            else
            {
                return GetAllOpenTableIdsViaSerialization();
            }
        }

        /// <summary>
        /// Load through the Aloha-generated XMl pipeline composed by XML file which store the required objects
        /// </summary>
        /// <returns>Table ID list</returns>
        private IList<int> GetAllOpenTableIdsViaSerialization()
        {
            // Deserializes the whole Employee collection and appends every employee's OpenTableIds
            // in employee order, each cast to int. Failures are logged (a COM E_FAIL silently),
            // and the ids gathered so far, possibly none, are returned.
            AlohaEntities.Debout.WriteFunctionStart(LogSeverityLevel.Low, "GetAllOpenTableIdsViaSerialization ");

            List<int> retVal = new List<int>();
            IAlohaData alohaData;

            try
            {

                alohaData = AlohaConnectFactory.GetAlohaData();
                // Checked again because this method fetches its own IAlohaData instead of
                // receiving the one GetAllOpenTableIds tested.
                if (alohaData == null)
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Med, "Serialization disabled or not supported; no table ids will be returned");
                }
                else
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Low, "GetAllOpenTableIdsViaSerialization: Loaded AlohaData interface.");

                    try
                    {

                        var employeeCollection = Aloha.EmployeeCollectionDto.Deserialize(alohaData.GetAllObjects("Employee"));

                        AlohaEntities.Debout.Write(LogSeverityLevel.Low, "GetAllOpenTableIdsViaSerialization: Deserialized employee {0} correctly.", this.Id);

                        foreach (Aloha.EmployeeDto employeeItem in employeeCollection.Items)
                        {
                            retVal.AddRange(employeeItem.OpenTableIds.ConvertAll<int>(i => (int)i));
                        }

                    }
                    catch (Exception ex)
                    {
                        AlohaEntities.Debout.Write(LogSeverityLevel.High, "Exception in GetAllOpenTableIdsViaSerialization while deserializing employee contents.");
                        AlohaEntities.Debout.WriteException("GetAllOpenTableIdsViaSerialization", ex);
                    }
                }
            
            }
            catch (COMException cex)
            {
                uint failCode = 0x80004005;
                if (cex.ErrorCode != (int)failCode)
                    AlohaEntities.Debout.WriteException("GetAllOpenTableIdsViaSerialization", cex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("GetAllOpenTableIdsViaSerialization", ex);
            }

            // WriteFunctionReturning logs the list and returns it unchanged. Every exception is
            // caught above, so this line is reached on all paths.
            return AlohaEntities.Debout.WriteFunctionReturning(LogSeverityLevel.Low, "GetAllOpenTableIdsViaSerialization", retVal);
        }


        /// <summary>
        /// Obtains the table ID list through Iberdepot
        /// </summary>
        /// <returns>Table ID List</returns>
        private IList<int> GetAllOpenTableIdsViaFenviviaDepot()
        {
            // Visits each cached employee's depot object and reads its OPEN_TABLES enum, adding
            // each entry's ID. A COM error reading one employee's enum is ignored, other errors
            // there are logged, and the next employee is tried. An error finding the employee
            // object itself ends the scan with what was gathered.
            AlohaEntities.Debout.WriteFunctionStart(LogSeverityLevel.Low, "GetAllOpenTableIdsViaFenviviaDepot");

            IList<int> retVal = new List<int>();
            AtgEnts.AlohaEntities ents = AtgEnts.AlohaEntities.Instance;
            try
            {
                foreach (Employee empDef in ents.Employees)
                {
                    var localEmp = AlohaEntities.Instance.FenviviaDepot.FindObjectFromId
                    ((int)COMEnums.FENVIVIA_EMPLOYEE, empDef.Id).First();
                    //Get the tables the employee is assigned to
                    FenviviaEnum fenviviaData = null;
                    try
                    {
                        fenviviaData = localEmp.GetEnum(FenviviaEmployee.OPEN_TABLES); //open tables
                        foreach (FenviviaObject t in fenviviaData)
                        {
                            retVal.Add(t.GetLongVal("ID"));
                        }
                    }
                    catch (COMException)
                    {
                        // COM errors are ignored here
                    }
                    catch (Exception ex)
                    {
                        AlohaEntities.Debout.WriteException("TableOps.GetOpenTableIdsViaFenviviaDepot", ex);
                    }
                }
            }
            catch (COMException)
            {
                // COM errors are ignored here
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("TableOps.GetOpenTableIdsViaFenviviaDepot", ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning(LogSeverityLevel.Low, "GetAllOpenTableIdsViaFenviviaDepot", retVal);
        }

        #endregion

    }
}

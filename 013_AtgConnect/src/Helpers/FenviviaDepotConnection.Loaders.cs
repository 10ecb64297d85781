/*
 * Builds the Employee, exception ModifierGroup, JobCode and LaborCategory objects this connection
 * works with, from two kinds of source: records from the Fenvivia depot, read field by field
 * through GetLongVal, GetStringVal and GetBoolVal, and DTOs handed to the Convert overrides. The
 * exception group, job code and labor category loaders each walk one depot enumeration in
 * LoadWithFenviviaDepot and add every mapped record to a dictionary keyed by its id through
 * CatchDuplicates. Employee mapping resolves job code and access level ids against the _jobcodes
 * and _accessLevels collections, so those have to be filled before employees are mapped. Once all
 * employees exist, UpdateList turns the m_teamPeople groups into each employee's TeamMembers
 * lists, using each job code's TeamCheck and TeamLabor settings and the categories in
 * _laborCategories. Terminated employees are not mapped on either path.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using AtgConnect;
using AlohaFOHLib;
using TelteBex;
using Aloha;



namespace AtgConnect.Helpers
{
    internal partial class FenviviaDepotConnection
    {
        private partial class EmployeeLoader : GenericLoader<EmployeeCollectionDto, EmployeeDto, Employee>
        {
            /// <summary>
            /// Maps one depot employee record to an Employee, or returns null for a terminated one.
            /// Most properties copy one named record field each. The numbered job code slots are
            /// then resolved into EmployeeJob entries through AssignJobCode.
            /// </summary>
            private Employee GetEmployee(FenviviaObject employeeObject)
            {
                if (GetBoolVal(employeeObject, "TERMINATED"))
                    return null; // don't load terminated employees


                // Because terminated records have already returned null, every Employee built from
                // here on gets Terminated = false further down.
                Employee newEmployee = new Employee();

               // Employee Identification
                newEmployee.Id = GetLongVal(employeeObject, "ID");
			    // Both mapping paths set IsAutomationEmployee to false, so an employee loaded by
			    // either path is never flagged as an automation employee.
			    newEmployee.IsAutomationEmployee = false;
                newEmployee.Usernumber = GetLongVal(employeeObject, "USERNUMBER");
                newEmployee.SecNum = GetLongVal(employeeObject, "SEC_NUM");

                newEmployee.FirstName = GetStringVal(employeeObject, "FIRSTNAME");
                newEmployee.MiddleName = GetStringVal(employeeObject, "MIDDLENAME");
                newEmployee.LastName = GetStringVal(employeeObject, "LASTNAME");
                newEmployee.NickName = GetStringVal(employeeObject, "NICKNAME");
                // The four address fields are appended in order, empty ones included, so this path
                // adds four entries to Addresses for every employee it maps.
                newEmployee.Addresses.Add(GetStringVal(employeeObject, "ADDRESS1"));
                newEmployee.Addresses.Add(GetStringVal(employeeObject, "ADDRESS2"));
                newEmployee.Addresses.Add(GetStringVal(employeeObject, "ADDRESS3"));
                newEmployee.Addresses.Add(GetStringVal(employeeObject, "ADDRESS4"));
                newEmployee.City = GetStringVal(employeeObject, "CITY");
                newEmployee.State = GetStringVal(employeeObject, "STATE");
                newEmployee.Zip = GetStringVal(employeeObject, "ZIPCODE");
                newEmployee.Phone = GetStringVal(employeeObject, "PHONE");
                newEmployee.Country = GetStringVal(employeeObject, "COUNTRY");
                newEmployee.CountryCode = GetLongVal(employeeObject, "COUNTRYCDE");
                newEmployee.LocaleId = GetLongVal(employeeObject, "LOCALEID");
                newEmployee.Birthday = GetStringVal(employeeObject, "BIRTHDAY");
                newEmployee.DateOfHire = GetStringVal(employeeObject, "DATEOFHIRE");
                newEmployee.LastAccess = GetStringVal(employeeObject, "LASTACCESS");
                newEmployee.Security = (uint)GetLongVal(employeeObject, "SECURITY");

                // Pay
                newEmployee.Tips = GetDoubleVal(employeeObject, "TIPS");

                // Control
                newEmployee.Qwerty = GetBoolVal(employeeObject, "QWERTY");
                newEmployee.MealDisc = GetBoolVal(employeeObject, "MEALS");
                // In C#'s default unchecked context a byte cast keeps only the low eight bits, so
                // values 0 to 255 pass unchanged and a stored 300 would become 44. The same
                // applies to NumJobcodes and JobCode.Tabs, and the uint casts turn negative values
                // into large positive ones.
                newEmployee.MealPercent = (byte)GetLongVal(employeeObject, "MEALPCNT");
                newEmployee.Terminated = GetBoolVal(employeeObject, "TERMINATED");
                newEmployee.MagcardOnlyLogin = GetBoolVal(employeeObject, "MAGONLY");
                newEmployee.Sex = GetBoolVal(employeeObject, "SEX");

                // Schedule
                newEmployee.StartTime = GetStringVal(employeeObject, "STARTTIME");
                newEmployee.EndTime = GetStringVal(employeeObject, "ENDTIME");

                // Aloha 5
                newEmployee.LastPasswordChangedDate = GetStringVal(employeeObject, "PWDCHANGE");
                newEmployee.TeamTableSort = (uint)GetLongVal(employeeObject, "TEAMSORT");
                newEmployee.TeamLimitRevenue = GetBoolVal(employeeObject, "TEAMLMTREV");
                newEmployee.County = GetStringVal(employeeObject, "COUNTY");
                newEmployee.TypeId = GetLongVal(employeeObject, "EMPTYPEID");
                newEmployee.Remarks = GetStringVal(employeeObject, "REMARKS");
                newEmployee.FirstScheduleDay = GetStringVal(employeeObject, "SCHEDSTART");
                newEmployee.LastScheduleDay = GetStringVal(employeeObject, "SCHEDEND");
                newEmployee.DefaultTerminal = (uint)GetLongVal(employeeObject, "DEFAULT_TERMINAL");
                newEmployee.PasswordChanged = GetBoolVal(employeeObject, "PASSWORD_CHANGED");
                newEmployee.PasswordProcessed = GetBoolVal(employeeObject, "PASSWORD_PROCESSED");
                newEmployee.NumJobcodes = (byte)GetLongVal(employeeObject, "NUM_JOBCODES");
                newEmployee.Selected = GetBoolVal(employeeObject, "SELECTED");
                newEmployee.FastRing = GetBoolVal(employeeObject, "FASTRING");
                newEmployee.ClearTips = GetBoolVal(employeeObject, "CLEARTIPS");

                // Field names are 1-based: i = 0 reads JOBCODE1 and ACCESS1, and i = 9 reads
                // JOBCODE10 and ACCESS10. A slot whose job code id is 0 or negative counts as
                // empty and its ACCESS field is not read. For example, if JOBCODE1 is 12 and
                // JOBCODE2 is 0, only job 12 is assigned, with the access level from ACCESS1.
                for (int i = 0; i < 10; ++i)
                {
                    int jobcodeId = GetLongVal(employeeObject, "JOBCODE" + (i + 1));
                    if (jobcodeId <= 0)
                        continue;

                    int accessLevelId = GetLongVal(employeeObject, "ACCESS"+(i+1));
                    AssignJobCode(newEmployee, jobcodeId, accessLevelId);

                }
               

                return newEmployee;
            }
	        /// <summary>
	        /// Does the same mapping from an EmployeeDto. Fewer properties are filled here than on
	        /// the depot path; schedule, birthday, tips and password fields keep whatever a new
	        /// Employee starts with. Terminated employees yield null, just as in GetEmployee.
	        /// </summary>
	        protected override Employee Convert( EmployeeDto employeeObject )
	        {
                Employee newEmployee = new Employee();

	            if ( employeeObject.IsTerminated )
	                return null;


                // NumJobcodes counts AvailableJobcodeIds, but the jobs themselves come from
                // EmployeeJobCodes below. The number and AvailableJobCodes.Count can therefore
                // differ, for example when a job code id is not found and AssignJobCode adds
                // nothing.
                newEmployee.NumJobcodes = (byte)employeeObject.AvailableJobcodeIds.Count;

                // Employee Identification
                newEmployee.Id = (int)employeeObject.Id;
                // Id and Usernumber both come from the DTO's Id, whereas the depot path reads them
                // from the separate ID and USERNUMBER fields.
                newEmployee.Usernumber = (long)employeeObject.Id;

                

                newEmployee.FirstName = employeeObject.FirstName;
                newEmployee.MiddleName = employeeObject.MiddleName;
                newEmployee.LastName = employeeObject.LastName;
                newEmployee.NickName = employeeObject.NickName;
                newEmployee.Addresses = employeeObject.Addresses;
                newEmployee.City = employeeObject.City;
                newEmployee.State = employeeObject.State;
                newEmployee.Zip = employeeObject.Zip;
                newEmployee.Phone = employeeObject.Phone;
                newEmployee.Country = employeeObject.Country;
                newEmployee.CountryCode = (long)employeeObject.CountryCode;
                newEmployee.LocaleId = (long)employeeObject.LocaleId;
                
                // Control
                newEmployee.Qwerty = employeeObject.UseQwertyKeyboard;
                newEmployee.MealDisc = employeeObject.CanHaveMealDiscount;
                newEmployee.MealPercent = employeeObject.MealDiscountPercent;
                newEmployee.Terminated = employeeObject.IsTerminated;
                newEmployee.MagcardOnlyLogin = employeeObject.MustLoginWithMagcard;
                newEmployee.Sex = employeeObject.IsFemale;

                // Aloha 5
                newEmployee.TeamTableSort = (uint)employeeObject.TeamTableSortType;
                newEmployee.TeamLimitRevenue = employeeObject.HasTeamLimitRevenue;
                newEmployee.County = employeeObject.County;
                newEmployee.Remarks = employeeObject.Remarks;


                newEmployee.IsAutomationEmployee = false;
                // Each DTO pair of job code id and access level id goes through the same
                // AssignJobCode as the depot slots, so lookup and team registration behave the
                // same on both paths.
                foreach(EmployeeJobCodeDto jobCode in employeeObject.EmployeeJobCodes)
                {
                    AssignJobCode(newEmployee, (int)jobCode.JobcodeId, (int)jobCode.AccessLevelId);
                }


                return newEmployee;
	        }
	        /// <summary>
	        /// Resolves a job code id and access level id to loaded objects and attaches them to
	        /// the employee as an EmployeeJob. If the job code is not found in _jobcodes, nothing
	        /// is added and AddTeamMember is not called. The employee then simply lacks that job,
	        /// and UpdateList never sees it.
	        /// </summary>
	        private void AssignJobCode(Employee employee, int jobCodeId, int accessLevelId)
	        {
                Debout.Write(4, "EmployeeJobCodeId: {0}", jobCodeId);

                JobCode jobCode = HelperFunctions.FindJobcodeById(jobCodeId, _jobcodes);
                
                Debout.Write(4, "JobCode: {0}", jobCode);
                
                if (jobCode != null)
                {
                    // The access level is looked up only after a job code has been found. Whatever
                    // FindAccessLevelById returns is stored in the job as is.
                    AccessLevel accessLevel = HelperFunctions.FindAccessLevelById(accessLevelId, _accessLevels);
                    EmployeeJob newJob = new EmployeeJob {JobCode = jobCode, AccessLevel = accessLevel};
                    employee.AvailableJobCodes.Add(newJob);
                    
                    // AddTeamMember is called once for each job actually added. UpdateList later
                    // reads the team groups from m_teamPeople.
                    AddTeamMember(newJob.JobCode, employee);
                }
		        
	        }
            /// <summary>
            /// Called after loading all employees, m_teamPeople is populated. Prime
            /// point to get TeamMember lists built and in place so we don't have to
            /// do it at runtime.
            /// </summary>
            /// <param name="employees">List of employees for final pass</param>
            protected override void UpdateList(IDictionary<int, Employee> employees)
            {
                // This pass needs every employee already mapped and all job codes and labor
                // categories loaded, because it looks up TeamCheck, TeamLabor and category job
                // lists for each employee's jobs.
                Debout.WriteFunctionStart(LogSeverityLevel.FunctionStart, "EmployeeLoader.UpdateList", employees);
                foreach (Employee emp in employees.Values)
                {
                    Debout.Write(4, "Checking {0}", emp);
                    // TeamMembers is rebuilt from scratch on each pass, so running UpdateList
                    // again does not pile up stale or repeated ids.
                    emp.TeamMembers.Clear();
                    foreach (var job in emp.AvailableJobCodes)
                    {
                        Debout.Write(4, "Checking {0}", job.JobCode);
                        // Only jobs with TeamCheck set get a TeamMembers entry. Employees whose
                        // jobs all lack it end this pass with an empty TeamMembers.
                        if (job.JobCode.TeamCheck)
                        {
                            Debout.Write(LogSeverityLevel.Trace, "TeamGetCheck active");
                            // A TeamLabor of 0 means no restriction: the employee gets, under this
                            // job's id, every employee from every team group in m_teamPeople.
                            if (job.JobCode.TeamLabor == 0)
                            {
                                Debout.Write(LogSeverityLevel.Trace, "No team restriction");
                                foreach (var team in m_teamPeople.Values)
                                {
                                    AddEmployeeTeamMembers(job.JobCode.Id, emp, team);
                                }
                            }
                            else
                            {
                                // A nonzero TeamLabor names a labor category, and only the team
                                // groups for that category's job ids are merged. For example,
                                // employee 5 holds job 10 with TeamLabor 3, category 3 lists jobs
                                // {10, 12}, and m_teamPeople holds 10 → [5, 7] and 12 → [9]. That
                                // gives TeamMembers[10] = [7, 9].
                                LaborCategory labor = HelperFunctions.FindLaborCategoryById(job.JobCode.TeamLabor, _laborCategories);
                                if (labor != null)
                                {
                                    foreach (int laborjob in labor.JobIds)
                                    {
                                        // Job ids in the category that no team group covers are
                                        // skipped. If none of them is covered, no TeamMembers
                                        // entry is created for this job.
                                        if (m_teamPeople.ContainsKey(laborjob))
                                        {
                                            AddEmployeeTeamMembers(job.JobCode.Id, emp, m_teamPeople[laborjob]);
                                        }
                                    }
                                }
                                else
                                    Debout.Write(LogSeverityLevel.Warning, "Did not find LaborCatetory for id {0}", job.JobCode.TeamLabor);
                            }
                        }
                    }
                }
                Debout.WriteFunctionEnd(LogSeverityLevel.FunctionEnd, "EmployeeLoader.UpdateList");
            }
            /// <summary>
            /// Given an employee add all employees in a list to the teammembers dictionary
            /// on a jobid. creates the dictionary item if do not have one for for the job yet
            /// </summary>
            private void AddEmployeeTeamMembers(int jobId, Employee emp, List<Employee> team)
            {
                // The list for this job id is created before the team is scanned, so the key
                // exists even when the team adds nobody.
                if (!emp.TeamMembers.ContainsKey(jobId))
                {
                    emp.TeamMembers[jobId] = new List<int>();
                }
                foreach (Employee teamEmp in team)
                {
                    // The employee is never listed as their own team member. The Contains check
                    // keeps an id to one entry when several merged team groups hold the same
                    // person. Contains scans the list, so each check costs time in proportion to
                    // the entries already added.
                    if ((emp.Id != teamEmp.Id) && (!emp.TeamMembers[jobId].Contains(teamEmp.Id)))
                    {
                        Debout.Write(4, "Adding team member {0}", teamEmp);
                        emp.TeamMembers[jobId].Add(teamEmp.Id);
                    }
                }
            }
        }

        private class ExecptionModifierGroupLoader:
            GenericLoader<ExceptionModifierGroupCollectionDto, ExceptionModifierGroupDto, ModifierGroup>
        {
            /// <summary>
            /// This is the number of numbered item/price slots read from a depot record. It is also
            /// the exclusive upper bound on the zero-based position accepted on the DTO path.
            /// </summary>
            const int MAX_ITEMS_PER_EXCEPT = 108;
            public ExecptionModifierGroupLoader() :base("ExceptionGroups", "ExceptionModifierGroup[.modifier_items,.items]", "ExceptionGroups")
            {}

            protected override IDictionary<int, ModifierGroup> LoadWithFenviviaDepot()
            {
                IDictionary<int, ModifierGroup> dictionary = new Dictionary<int, ModifierGroup>();

                var enu = AlohaConnectFactory.GetFenviviaDepot().GetEnum(8); // Exception modifer groups

                foreach (FenviviaObject item in enu)
                {
                    var mod = GetModifierGroup(item);
                    // Groups are keyed by their Id. What happens with a repeated id is left to
                    // CatchDuplicates.
                    CatchDuplicates(dictionary, mod, mod.Id);
                    // Thread.Sleep(0) gives up the rest of the time slice to other ready threads
                    // between records, which keeps a long enumeration from hogging the CPU.
                    Thread.Sleep(0);
                }
                return dictionary;
            }
            
            protected ModifierGroup GetModifierGroup(FenviviaObject modifierObject)
            {
                // Builds an exception ModifierGroup from a depot record. It walks the numbered
                // ITEM/PRICE slots and keeps each nonempty slot's 1-based number as the item's
                // Index.
                var modifierGroup = new ModifierGroup();

                modifierGroup.Id = GetLongVal(modifierObject, "ID");
                Debout.Write(LogSeverityLevel.Debug, "Creating ExceptionModifierGroup Id == {0}", modifierGroup.Id);
                modifierGroup.OwnerId = GetLongVal(modifierObject, "OWNERID");
                modifierGroup.Usernumber = GetLongVal(modifierObject, "USERNUMBER");

                // ShortName and LongName are both set from the single NAME field.
                modifierGroup.ShortName = modifierGroup.LongName = GetStringVal(modifierObject, "NAME");
                
                modifierGroup.IsExceptionMod = true;

                List<ModifierItem> items = new List<ModifierItem>();

                // Slots run 1 to 108 inclusive. If ITEM001 is 0 and ITEM002 is 55, one item is
                // produced, with ItemId 55, Index 2 and the text of PRICE002 as its price, so gaps
                // keep their slot numbers.
                for (int i = 1; i <= MAX_ITEMS_PER_EXCEPT; i++)
                {
                    // The {0:000} format pads to three digits, so i = 7 reads "ITEM007" and i =
                    // 108 reads "ITEM108". The PRICE field uses the same suffix, which keeps each
                    // price paired with its item.
                    int itemId = GetLongVal(modifierObject, String.Format("ITEM{0:000}", i));
                    if (itemId > 0)
                    {
                        Debout.Write(LogSeverityLevel.Info, "Adding ModiferItem.Item {0}", itemId);
                        ModifierItem modItem = new ModifierItem()
                                                   {
                                                       ItemId = itemId,
                                                       ModGroupId = modifierGroup.Id,
                                                       Price = GetStringVal(modifierObject, String.Format("PRICE{0:000}", i)),
                                                       ModCode = 0,
                                                       IsExceptionMod = true,
                                                       Index = i
                                                   };
                        items.Add(modItem);
                    }
                }
                modifierGroup.ModifierItems = items;
                return modifierGroup;
            }

            /// <summary>
            /// Builds an exception ModifierGroup from a DTO. Items come from ModifierItems when it
            /// has any entries, otherwise from Items. Each entry is matched by id to its position
            /// in ItemIds, and that position indexes the parallel ItemIds and Prices lists.
            /// </summary>
            protected override ModifierGroup Convert( ExceptionModifierGroupDto modifierObject)
            {
                var modifierGroup = new ModifierGroup();

                modifierGroup.Id = (int)modifierObject.Id;
                Debout.Write(LogSeverityLevel.Debug, "Creating ExceptionModifierGroup Id == {0}", modifierGroup.Id);


                modifierGroup.ShortName = modifierGroup.LongName = modifierObject.Name;

                modifierGroup.IsExceptionMod = true;

                List < ModifierItem > items = new List<ModifierItem>();
                // ModifierItems takes precedence: when it has entries, Items is ignored entirely,
                // even if it is also filled.
                if (modifierObject.ModifierItems != null && modifierObject.ModifierItems.Count > 0)
                {
                    foreach (var modItem in modifierObject.ModifierItems)
                    {
                        // The position is that of the first matching entry in ItemIds, so if an id
                        // appears twice the first entry's price is always used.
                        int aindex = ExceptionModifierGroupItemIndex(modifierObject, modItem.ItemId);
                        // Entries whose id is not in ItemIds (-1), or whose position is 108 or
                        // higher, are dropped. An item in the 109th position is therefore silently
                        // left out.
                        if (aindex > -1 && aindex < MAX_ITEMS_PER_EXCEPT)
                        {
                            Debout.Write(LogSeverityLevel.Info, "Adding ModiferItem.Item {0} as ModifierGroupItem", modItem.ItemId);
                            // Prices is read at the same position as ItemIds, so Prices must have
                            // an entry at every position that ItemIds has. On this branch Index
                            // comes from the button position offset, not from the list position.
                            ModifierItem modifierItem = new ModifierItem()
                            {
                                ItemId = (int)modifierObject.ItemIds[aindex],
                                ModGroupId = (int)modifierObject.Id,
                                Price = modifierObject.Prices[aindex].ToString(),
                                Weight = modItem.Weight,
                                PriceLevel = (int)modItem.PriceLevelId,
                                PriceMethod = (int)modItem.PricingMethod,
                                NoSub = modItem.NotEligibleForSubstitution ? 1 : 0,
                                ModCode = 0,
                                IsExceptionMod = true,
                                Index = modItem.ButtonPosition.PositionOffset,
                                FirstAvailableButtonPosition = modItem.ButtonPosition.UseFirstAvailablePosition,
                            };
                            items.Add(modifierItem);
                        }
                    }
                }
                else if (modifierObject.Items != null && modifierObject.Items.Count > 0)
                {
                    foreach ( var modItem in modifierObject.Items )
					{
						int aindex = ExceptionModifierGroupItemIndex( modifierObject, modItem.Id );
						if ( aindex > -1 && aindex < MAX_ITEMS_PER_EXCEPT )
						{
						    Debout.Write(LogSeverityLevel.Info, "Adding ModiferItem.Item {0} as Item", modItem.Id);
							// On this branch Index is the zero-based position plus one, which
							// matches the 1-based slot numbers GetModifierGroup uses. Items at
							// positions 0 and 4 get Index 1 and 5.
							ModifierItem modifierItem = new ModifierItem()
							                            	{
							                            		ItemId = (int)modifierObject.ItemIds[ aindex ],
                                                      			ModGroupId = (int)modifierObject.Id,
                                                      			Price = modifierObject.Prices[ aindex ].ToString(),
							                            		ModCode = 0,
							                            		IsExceptionMod = true,
							                            		Index = aindex + 1,
							                            	};
							items.Add( modifierItem );
						}
					}
                }
                // The DTO path stores a read-only wrapper, while GetModifierGroup stores the plain
                // List.
                modifierGroup.ModifierItems = items.AsReadOnly();
                return modifierGroup;
            }
            /// <summary>
			/// find the position of an item id in the group's item ids
			/// </summary>
			/// <returns>index of the modifier item, if not found returns -1</returns>
            private int ExceptionModifierGroupItemIndex(ExceptionModifierGroupDto modifierObject, uint id)
            {
                // A null DTO, or an id not present in ItemIds, yields -1. The scan stops at the
                // first match, so the cost grows with the position of the id.
                if (modifierObject != null)
                {
                    for (int i = 0; i < modifierObject.ItemIds.Count; i++)
                    {
	                	if ( id == modifierObject.ItemIds[ i ] )
	                	{
	                		return i;
	                	}
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Loads job codes, which EmployeeLoader looks up by id when it assigns jobs to employees
        /// and UpdateList reads for TeamCheck and TeamLabor.
        /// </summary>
        private class JobCodeLoader : GenericLoader<JobCodeCollectionDto, JobCodeDto, JobCode>
        {
            public JobCodeLoader()
                : base("JobCode", "JobCode", "JobCodes")
            {
            }

            protected override IDictionary<int, JobCode> LoadWithFenviviaDepot()
            {
                IDictionary<int, JobCode> dictionary = new Dictionary<int, JobCode>();

                var enu = AlohaConnectFactory.GetFenviviaDepot().GetEnum(13); // Job codes

                foreach (FenviviaObject item in enu)
                {
                    var jobcode = GetJobCode(item);
                    CatchDuplicates(dictionary, jobcode, jobcode.Id);
                    Thread.Sleep(0);
                }
                return dictionary;
            }
            /// <summary>
            /// Maps one depot record to a JobCode, with each property copied from one named record
            /// field.
            /// </summary>
            protected JobCode GetJobCode(FenviviaObject jobCodeObject)
            {
                var jobcode = new JobCode();
                jobcode.Id = GetLongVal(jobCodeObject, "ID");
                Debout.Write(LogSeverityLevel.Debug, "Loading Jobcode Id == {0}", jobcode.Id);

                jobcode.Usernumber = GetLongVal(jobCodeObject, "USERNUMBER");

                jobcode.ShortName = GetStringVal(jobCodeObject, "SHORTNAME");
                jobcode.LongName = GetStringVal(jobCodeObject, "LONGNAME");

                jobcode.OrderEntry = GetBoolVal(jobCodeObject, "ORDERENTRY");
                jobcode.DeclareWages = GetBoolVal(jobCodeObject, "DECLWAGES");
                jobcode.PayTipShare = GetBoolVal(jobCodeObject, "PAYTIPSHAR");
                jobcode.ShiftRequired = GetBoolVal(jobCodeObject, "SHIFTREQD");
                Debout.Write(LogSeverityLevel.Debug, "jobCode.ShiftRequired == {0}", jobcode.ShiftRequired);

                jobcode.Bartender = GetBoolVal(jobCodeObject, "BARTENDER");
                Debout.Write(LogSeverityLevel.Debug, "jobCode.Bartender == {0}", jobcode.Bartender);

                // Tabs is narrowed to a byte, so only values 0 to 255 come through unchanged.
                jobcode.Tabs = (byte)GetLongVal(jobCodeObject, "TABS");

                jobcode.Training = GetBoolVal(jobCodeObject, "TRAINING");
                jobcode.Password = GetBoolVal(jobCodeObject, "PASSWORD");
                jobcode.OrderTaker = GetBoolVal(jobCodeObject, "ORDERTAKER");
                jobcode.Cashier = GetBoolVal(jobCodeObject, "CASHIER");
                jobcode.NoClose = GetBoolVal(jobCodeObject, "NOCLOSE");
                jobcode.GetCheck = GetBoolVal(jobCodeObject, "GETCHECK");
                jobcode.Cashdrawer = GetBoolVal(jobCodeObject, "CASHDRAWER");
                jobcode.DeclareCash = GetBoolVal(jobCodeObject, "DECLCASH");
                jobcode.SendLocal = GetBoolVal(jobCodeObject, "SENDLOCAL");
                jobcode.SendBar = GetBoolVal(jobCodeObject, "SENDBAR");
                jobcode.Blind = GetBoolVal(jobCodeObject, "BLIND");
                jobcode.SelfVoid = GetBoolVal(jobCodeObject, "SELFVOID");
                jobcode.NoPrint = GetBoolVal(jobCodeObject, "NOPRINT");
                jobcode.NoSched = GetBoolVal(jobCodeObject, "NOSCHED");
                jobcode.NoCash = GetBoolVal(jobCodeObject, "NOCASH");
                jobcode.Defscrn = GetLongVal(jobCodeObject, "DEFSCRN");
                jobcode.Indrtip = GetBoolVal(jobCodeObject, "INDRTIP");
                jobcode.PaidBreak = GetBoolVal(jobCodeObject, "PAIDBRK");
                jobcode.UnpaidBreak = GetBoolVal(jobCodeObject, "UNPAIDBK");
                jobcode.ManagerCheckout = GetBoolVal(jobCodeObject, "MGRCKOUT");
                jobcode.Driver = GetBoolVal(jobCodeObject, "DRIVER");
                jobcode.Selfbank = GetBoolVal(jobCodeObject, "SELFBANK");
                jobcode.SelfDrawer = GetBoolVal(jobCodeObject, "SELFDWR");
                jobcode.AutoReturn = GetBoolVal(jobCodeObject, "AUTORETURN");
                jobcode.NoTips = GetBoolVal(jobCodeObject, "NOTIPS");
                jobcode.OrderQueue = GetLongVal(jobCodeObject, "ORDERQUEUE");
                jobcode.Tipout = GetBoolVal(jobCodeObject, "TIPOUT");
                jobcode.PivotSeat = GetBoolVal(jobCodeObject, "PIVOTSEAT");
                jobcode.NoFlash = GetBoolVal(jobCodeObject, "NOFLASH");
                jobcode.ReprintCheck = GetBoolVal(jobCodeObject, "REPRNTCHK");
                jobcode.BreakWithOpenTables = GetBoolVal(jobCodeObject, "BRKOPEN");
                jobcode.Itemlook = GetBoolVal(jobCodeObject, "ITEMLOOK");
                jobcode.GoToClose = GetBoolVal(jobCodeObject, "GOTOCLOSE");
                jobcode.Nodefscr = GetBoolVal(jobCodeObject, "NODEFSCR");
                jobcode.DriverSelfAssign = GetBoolVal(jobCodeObject, "DRVSLFASGN");
                jobcode.TrackDriverMileage = GetBoolVal(jobCodeObject, "DRVTRCKMLG");
                jobcode.Dispatcher = GetBoolVal(jobCodeObject, "DISPATCHER");
                jobcode.DeliveryOrderTaker = GetBoolVal(jobCodeObject, "DRDRTAKER");
                jobcode.RequireTabName = GetBoolVal(jobCodeObject, "REQTABNAME");
                jobcode.RevenueCenter = GetLongVal(jobCodeObject, "REVCENTER");
                jobcode.MustDeclare = GetBoolVal(jobCodeObject, "MUSTDECL");
                jobcode.Enterbank = GetBoolVal(jobCodeObject, "ENTERBANK");
                jobcode.TeamCheck = GetBoolVal(jobCodeObject, "TEAMCHECK");
                // TeamLabor is a labor category id, and 0 means the team is not limited to any
                // category. EmployeeLoader.UpdateList relies on that meaning.
                jobcode.TeamLabor = GetLongVal(jobCodeObject, "TEAMLABOR");
                jobcode.NoClockInJIT = GetBoolVal(jobCodeObject, "JITNOCLKIN");
                jobcode.EnableFPI = GetBoolVal(jobCodeObject, "ENABLEFPI");
                // DefScrnTs is read from its own DEFSCRNTS field here, while the DTO path fills it
                // from the same DefaultScreenId as Defscrn.
                jobcode.DefScrnTs = GetLongVal(jobCodeObject, "DEFSCRNTS");

                return jobcode;
            }
	        /// <summary>
	        /// Builds a JobCode from a DTO in one initializer. Properties not named here, such as
	        /// Usernumber, SendLocal, SendBar, Blind, NoSched and ReprintCheck, keep the values a
	        /// new JobCode starts with. TeamLabor takes LimitToLaborCategoryId, so 0 again means
	        /// unrestricted.
	        /// </summary>
	        protected override JobCode Convert( JobCodeDto jobCodeObject )
	        {
	        	return new JobCode() {Id=(int)jobCodeObject.Id, 
		        	ShortName=jobCodeObject.ShortName, 
		        	LongName=jobCodeObject.Name,
                    OrderEntry = jobCodeObject.CanOrderEntry,
                    DeclareWages = jobCodeObject.MustDeclareWages,
                    PayTipShare = jobCodeObject.HasTipShare,
                    ShiftRequired = jobCodeObject.RequiresShift,
                    Bartender = jobCodeObject.IsBartender,
                    Tabs = (byte)jobCodeObject.Tabs,
                    Training = jobCodeObject.IsTraining,
                    Password = jobCodeObject.UsesPassword,
                    OrderTaker = jobCodeObject.IsOrderTaker,
                    Cashier = jobCodeObject.IsCashier,
                    NoClose = jobCodeObject.DisableCloseCheckButton,
                    GetCheck = jobCodeObject.CanGetCheck,
                    Cashdrawer = jobCodeObject.IsAssignableToDrawer,
                    DeclareCash = jobCodeObject.MustDeclareCash,
                    SelfVoid = jobCodeObject.CanSelfVoid,
                    NoPrint = jobCodeObject.PreventPrintOnReports,
                    NoCash = jobCodeObject.CannotTenderCash,
                    Defscrn = (int)jobCodeObject.DefaultScreenId,
                    Indrtip = jobCodeObject.CanGetIndirectTips,
                    PaidBreak = jobCodeObject.CanTakePaidBreak,
                    UnpaidBreak = jobCodeObject.CanTakeUnpaidBreak,
                    ManagerCheckout = jobCodeObject.IsManagerCheckoutOnly,
                    Driver = jobCodeObject.IsDeliveryDriver,
                    Selfbank = jobCodeObject.IsSelfBanking,
                    SelfDrawer = jobCodeObject.CanSelfAssignDrawer,
                    AutoReturn = jobCodeObject.ShouldAutoReturnGetCheck,
                    NoTips = jobCodeObject.MustExcludeCashTips,
                    OrderQueue = (int)jobCodeObject.OrderQueueNumber,
                    Tipout = jobCodeObject.CanTipOut,
                    PivotSeat = jobCodeObject.UsePivotSeating,
                    NoFlash = jobCodeObject.PreventFlashReportUpdate,
                    BreakWithOpenTables = jobCodeObject.CanBreakWithOpenTables,
                    Itemlook = jobCodeObject.CanAddItemViaLookup,
                    GoToClose = jobCodeObject.GotoCloseSkipOrderScreen,
                    Nodefscr = jobCodeObject.LacksDefaultScreen,
                    DriverSelfAssign = jobCodeObject.CanDriverSelfAssign,
                    TrackDriverMileage = jobCodeObject.MustDriverTrackMileage,
                    Dispatcher = jobCodeObject.IsDeliveryDispatcher,
                    DeliveryOrderTaker = jobCodeObject.IsDeliveryOrderTaker,
                    RequireTabName = jobCodeObject.MustRequireTabName,
                    RevenueCenter = (int)jobCodeObject.RevenueCenterId,
                    MustDeclare = jobCodeObject.MustDeclareAtCheckout,
                    Enterbank = jobCodeObject.MustEnterStartingBank,
                    TeamCheck = jobCodeObject.UseTeamGetCheck,
                    TeamLabor = (int)jobCodeObject.LimitToLaborCategoryId,
                    NoClockInJIT = jobCodeObject.CanApproveWoClockin,
                    EnableFPI = jobCodeObject.UseFloorPlanInterface,
                    DefScrnTs = (int)jobCodeObject.DefaultScreenId
	        	};
	        }
	    
        }

		private partial class LaborCategoriesLoader : GenericLoader<LaborCategoryCollectionDto, LaborCategoryDto, LaborCategory>
		{
			/// <summary>
			/// Loads labor categories. UpdateList resolves a job code's nonzero TeamLabor against
			/// them to limit team membership to the category's job ids.
			/// </summary>
			public LaborCategoriesLoader() : base("LaborCategories", "LaborCategory", "LaborCategories")
			{
			}

			protected override IDictionary<int, LaborCategory> LoadWithFenviviaDepot()
			{
				IDictionary<int, LaborCategory> dictionary = new Dictionary<int, LaborCategory>();

				var enu = AlohaConnectFactory.GetFenviviaDepot().GetEnum(14); // Labor categories

				foreach (FenviviaObject item in enu)
				{
					// Each record is mapped by GetlaborCategories and keyed by the resulting
					// category's Id, the same way the other loaders key theirs.
					var laborCategory = GetlaborCategories(item);
					CatchDuplicates(dictionary, laborCategory, laborCategory.Id);
					Thread.Sleep(0);
				}
				return dictionary;
			}
		}

    }
}

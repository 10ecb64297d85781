/*
 * Wraps the point-of-sale front-of-house interfaces that a factory supplies, so the rest of the
 * program can read the current check, apply or remove promos and comps, switch screens, refresh
 * the check display and load the promo catalog. The constructor fetches the core function and
 * depot objects and then several optional helpers. An optional helper that fails to load stays
 * null, and the methods that use one check for null first. Each public operation catches its own
 * exceptions, logs them through the shared log writer, records a parsed message in
 * LastErrorMessage and returns a neutral value such as 0, false, null or a partial list instead of
 * throwing. Promo loading reads each field through private typed getters that fall back to a
 * default per field.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using AlohaFOHLib;
using TelteBex;

namespace WelnoTix
{
    /// <summary>
    /// Hidden from COM so this managed wrapper is not exported as a COM type, even though it
    /// consumes COM interfaces itself.
    /// </summary>
    [ComVisible(false)]
    public class AlohaFOHObject
    {
        /// <summary>
        /// Log writer supplied by the caller. Every catch block in the class reports through it,
        /// and the constructor writes to it before anything else.
        /// </summary>
        private ILogWriter _deboutObj;
        /// <summary>
        /// Kept after construction because ResetLogoutTimer asks the factory for a fresh helper on
        /// every call instead of caching one.
        /// </summary>
        private AlohaFOHFactoryBase _alohaFOHFactory;

        /// <summary>
        /// Fetched without a try block in the constructor, so a failure here propagates to whoever
        /// creates this object. All selection, promo, comp, message and refresh calls go through
        /// it.
        /// </summary>
        private IFenviviaFuncs17 _fenviviaFuncsObj;                     //This object has all the custom functions for OPS
        /// <summary>
        /// Also fetched unguarded at construction. GetLocalState and LoadPromos both enumerate
        /// their data from this depot.
        /// </summary>
        private FenviviaDepot _fenviviaDepotObj;                        //get Fenvivia objects like check, promos, etc. in here
        /// <summary>
        /// Optional. If the factory call throws, this stays null and SwitchToScreen only logs that
        /// switching is unavailable.
        /// </summary>
        private IARadFenviviaFuncs21 _radApi21;                     //Functions for RADPrint that we use
        /// <summary>
        /// Optional. It stays null if the factory throws while creating it.
        /// </summary>
        private SybeDorEFreqHelper _eFreqZallenixHelper;                //Functions for EFreq that we use
        /// <summary>
        /// Optional. It is left null when creation throws, and only a fixed message is logged.
        /// </summary>
        private SybeDorLoyaltyHelper _eFreqLoyaltyHelper;          //Functions for Loyalty that we use
        /// <summary>
        /// Optional. When null, RefreshCheck falls back to the general check-display refresh on the
        /// function object.
        /// </summary>
        private SybeDorRefreshDisplay _zallenixRefreshCheck;            //Functions for refreshing display (a workaround for a display bug)
        /// <summary>
        /// Holds 9999 until a caller assigns LoggedInEmpId. No other member of this class reads or
        /// changes it.
        /// </summary>
        private int _loggedInEmpId = 9999;                      //The empId of the Employee that is signed into Aloha POS
        /// <summary>
        /// Plain read and write over the backing field with no validation, so any int value is
        /// accepted.
        /// </summary>
        public int LoggedInEmpId
        {
            get { return _loggedInEmpId; }
            set { _loggedInEmpId = value; }
        }

        ~AlohaFOHObject()
        {
        }

        /// <summary>
        /// Public and shared by every method. Each catch passes it by ref to ParseHResult and then
        /// logs it. No method here clears it after a success, so it can still hold an older error
        /// after a later call succeeds.
        /// </summary>
        public string LastErrorMessage = string.Empty;          //The Last Errormessage stored in this object

        /// <summary>
        /// Field initializer that runs as part of construction, before the constructor body.
        /// ApplyPromo reads its custom success and failure texts from this settings node.
        /// </summary>
        AtgSetting setting_generic = AtgSettings.Instance.GetSettingByKey("WelnoTix").GetSettingByKey("Client");

        /// <summary>
        /// The order matters. The log writer is stored first so that every later step can log. The
        /// two core objects come next, unguarded. Each optional helper is then fetched in its own
        /// try block, so one failing helper does not stop the others from loading.
        /// </summary>
        public AlohaFOHObject(AlohaFOHFactoryBase factory, ILogWriter deboutObject)
        {
            _deboutObj = deboutObject;
            _deboutObj.Write(LogSeverityLevel.Verbose, ".....................................");
            _deboutObj.Write(LogSeverityLevel.Verbose, "AlohaFOHObject is created...");
            _deboutObj.Write(LogSeverityLevel.Verbose, ".....................................");
            _alohaFOHFactory = factory;
            _fenviviaFuncsObj = factory.GetFenviviaFuncs<IFenviviaFuncs17>();
            _fenviviaDepotObj = factory.GetFenviviaDepot();
            try
            {
                // If this throws, the catch below logs only a fixed message, not the exception,
                // and _radApi21 stays null.
                _radApi21 = factory.GetARadAPI<IARadFenviviaFuncs21>(); //Funciton for RADPrint interaction to print receipts

            }
            catch (Exception ex)
            {
                _deboutObj.Write("AlohaFOHObject could not create IARadFenviviaFuncs21");
            }

            try
            {
                // A failure leaves _eFreqZallenixHelper null. Only a fixed text is logged.
                _eFreqZallenixHelper = factory.GetTalleNoFreqHelper(); //Functions for EFreq interaction to check EFreqMembers
            }
            catch (Exception ex)
            {
                _deboutObj.Write("AlohaFOHObject could not create SybeDorEFreqHelper");
            }
            try
            {
                _zallenixRefreshCheck = factory.GetARadAPI<SybeDorRefreshDisplay>(); //Functions to refresh the check display (workaround for 27. bug)
            }
            catch (Exception ex)
            {
                // This is the only optional helper whose failure is logged together with the
                // exception details.
                _deboutObj.WriteException("AlohaFOHObject could not create SybeDorRefreshDisplay", ex);
            }      
            try
            {
                // Obtained through the same generic factory call as the RAD interface. A failure
                // leaves the field null.
                _eFreqLoyaltyHelper = factory.GetARadAPI<SybeDorLoyaltyHelper>(); //Functions for Loyalty interaction
            }
            catch (Exception ex)
            {
                _deboutObj.Write("AlohaFOHObject could not create SybeDorLoyaltyHelper");
            }
        }

        #region Aloha methods

        /// <summary>
        /// Gets the Local state from the fenvivia Depot connection
        /// </summary>
        /// <returns>FenviviaObject which is the local state</returns>
        public FenviviaObject GetLocalState()
        {
            // Starts as null, so every failure path returns null. Callers must handle a null
            // result.
            FenviviaObject localstateObj = null;
            try
            {
                // Asks the depot for the local-state enumeration by its class number. Only the
                // first element is taken on the next line.
                FenviviaEnum localStateNum = _fenviviaDepotObj.GetEnum((int)FenviviaClasses.LOCALSTATE);
                localstateObj = localStateNum.First();
            }
            catch (COMException coex)
            {
                // COM failures are converted from their HRESULT into LastErrorMessage and logged
                // at error level. Any other exception is logged with its details instead.
                COMErrorCodeClass.ParseHResult(coex, ref LastErrorMessage);
                _deboutObj.Write(LogSeverityLevel.Error, "GetLocalState Error -> " + LastErrorMessage);
                localstateObj = null;
            }
            catch (Exception ex)
            {
                _deboutObj.WriteException("AlohaFOHObject.GetLocalState", ex);
                localstateObj = null;
            }
            return localstateObj;
        }

        /// <summary>
        /// Gets the current check id from the current Fenvivia state
        /// </summary>
        /// <returns>Current Check Id</returns>
        public int GetCurrentCheckIdFromLocalState()
        {
            // 0 is both the start value and the failure result. A return of 0 means no check id
            // could be read.
            int checkId = 0;
            FenviviaObject check = null;
            try
            {
                // If GetLocalState returned null, the following GetEnum call throws a
                // NullReferenceException. The catch below absorbs it, and the method returns 0.
                FenviviaObject localstateObj = GetLocalState();
                // Walks from the local state into its check enumeration and reads the "ID" field
                // of the first check. Any failure along the way leaves checkId at 0.
                FenviviaEnum checkNum = localstateObj.GetEnum((int)COMEnums.AtgCheckID);
                check = checkNum.First();
                checkId = check.GetLongVal("ID");
            }
            catch (Exception ex)
            {
                COMErrorCodeClass.ParseHResult(ex, ref LastErrorMessage);
                _deboutObj.Write(LogSeverityLevel.Error, "GetCurrentCheckFromLocalState Error -> " + LastErrorMessage);
            }
            return checkId;
        }

        /// <summary>
        /// Applies a promo to the current check 
        /// </summary>
        /// <param name="termId">The current terminal Id</param>
        /// <param name="managerId">The current manager on duty number</param>
        /// <param name="checkId">The current check id</param>
        /// <param name="databasePromoId">The Promo number that is used as an index in the Promo database</param>
        /// <param name="amount">The amount of the promo</param>
        /// <param name="ident">Identifier that will show on the check - maybe a hyperlink to the corresponding Exremail on the database</param>
        /// <returns>Error code = 0 if successful</returns>
        public int ApplyPromo(int termId, int managerId, int checkId, int databasePromoId, double amount, string ident,int entryId)
        {            
            int errorCode = 0;
            try
            {
                // The promo is applied while every entry on the check is selected. The finally
                // block clears the selection again on both success and failure.
                _fenviviaFuncsObj.SelectAllEntriesOnCheck(termId, checkId);
                // errorCode takes whatever the function object returns. If a later step in this
                // try block throws, this value is still what the method returns.
                errorCode = _fenviviaFuncsObj.ApplyPromo(termId, managerId, checkId, databasePromoId, amount, ident);

                // Uses the terminal number from settings rather than the termId argument. It runs
                // only after the ApplyPromo call returned without throwing, so ident is recorded
                // only for a promo that was accepted without an exception.
                _fenviviaFuncsObj.AddCheckInfo(AtgSettings.Instance.TermNum, checkId, ident, string.Empty);//Add "member" ident after successfull coupon/promo apply
                // If the "ApplyPromoText" setting is empty or missing, the default text is shown
                // instead. Otherwise the configured text is shown verbatim.
                string message = setting_generic.GetStringValue("ApplyPromoText",String.Empty);
                if (string.IsNullOrEmpty(message))
                {
                    _fenviviaFuncsObj.DisplayMessage("Promo Applied");

                }
                else
                {
                    _fenviviaFuncsObj.DisplayMessage(message);
                }

            }
            catch (Exception ex)
            {
                // An exception from any step above lands here. The result keeps its last value: 0
                // if the ApplyPromo call itself threw, or that call's code if a later step threw.
                COMErrorCodeClass.ParseHResult(ex, ref LastErrorMessage);
                _deboutObj.Write(LogSeverityLevel.Error, "ApplyPromo Error -> " + LastErrorMessage);
                // Uses the same fallback rule as the success text, keyed by
                // "CanNotApplyPromoText".
                string message = setting_generic.GetStringValue("CanNotApplyPromoText", String.Empty);
                if (string.IsNullOrEmpty(message))
                {
                    _fenviviaFuncsObj.DisplayMessage("Cannot Apply Promo");

                }
                else
                {
                    _fenviviaFuncsObj.DisplayMessage(message);
                }
            }
            finally
            {
                // Runs on both paths, so the selection made above never outlasts this call. It
                // then redraws the check so the outcome is visible.
                _fenviviaFuncsObj.DeselectAllEntries(termId);
                _fenviviaFuncsObj.RefreshCheckDisplay();
            }
            return errorCode;
        }

        /// <summary>
        /// Applies a comp to the current check
        /// </summary>
        /// <param name="termId">The current terminal Id</param>
        /// <param name="managerId">The current manager on duty number</param>
        /// <param name="checkId">The current check id</param>
        /// <param name="databaseCompId">The Comp number that is used as an index in the Comp database</param>
        /// <param name="amount">The amount of the promo</param>
        /// <param name="ident">Identifier that will show on the check - maybe a hyperlink to the corresponding Exremail on the database</param>
        /// <returns>Error code = 0 if successful</returns>
        public int ApplyComp(int termId, int managerId, int checkId, int databaseCompId, double amount, string ident,int entryId)
        {
            // Stays 0 when an exception is caught, which is the same value a successful call
            // returns. The parsed text in LastErrorMessage is what tells the two apart.
            int errorCode = 0;
            try
            {
                // Clears any earlier selection and then selects only entryId, so the comp targets
                // that single entry. Unlike ApplyPromo, this method does not clear the selection
                // afterwards and shows no message.
                _fenviviaFuncsObj.DeselectAllEntries(termId);
                _fenviviaFuncsObj.SelectEntry(termId, checkId, entryId);
                // Passes an empty string in the slot before ident. The return code from the
                // function object becomes this method's result.
                errorCode = _fenviviaFuncsObj.ApplyComp(termId, managerId, checkId, databaseCompId, amount, "", ident);
            }
            catch (Exception ex)
            {
                COMErrorCodeClass.ParseHResult(ex, ref LastErrorMessage);
                _deboutObj.Write(LogSeverityLevel.Error, "ApplyComp Error -> " + LastErrorMessage);
            }
            return errorCode;
        }

        /// <summary>
        /// Deletes a promo from the current check
        /// </summary>
        /// <param name="termId">The current terminal Id</param>
        /// <param name="managerId">The current manager on duty number</param>
        /// <param name="checkId">The current check id</param>
        /// <param name="checkPromoId">The Promo number index in the current check</param>
        public void DeletePromo(int termId, int managerId, int checkId, int checkPromoId)
        {
            try
            {
                // This method returns nothing, so callers learn of a failure only through
                // LastErrorMessage and the log.
                _fenviviaFuncsObj.DeletePromo(termId, managerId, checkId, checkPromoId);
            }
            catch (Exception ex)
            {
                COMErrorCodeClass.ParseHResult(ex, ref LastErrorMessage);
                _deboutObj.Write(LogSeverityLevel.Error, "DeletePromo Error -> " + LastErrorMessage);
            }
        }

        /// <summary>
        /// Deletes a comp from the current check
        /// </summary>
        /// <param name="termId">The current terminal Id</param>
        /// <param name="managerId">The current manager on duty number</param>
        /// <param name="checkId">The current check id</param>
        /// <param name="checkCompId">The Comp number index in the current check</param>
        public bool DeleteComp(int termId, int managerId, int checkId, int checkCompId)
        {
            try
            {
                // Returns true only when the delete call does not throw. Any exception leads to
                // the false below, after logging.
                _fenviviaFuncsObj.DeleteComp(termId, managerId, checkId, checkCompId);
                return true;
            }
            catch (Exception ex)
            {
                COMErrorCodeClass.ParseHResult(ex, ref LastErrorMessage);
                _deboutObj.Write(LogSeverityLevel.Error, "DeleteComp Error -> " + LastErrorMessage);
            }
            return false;
        }

        /// <summary>
        /// Requests the helper from the factory on each call. If the helper is null, nothing
        /// happens. Any exception is logged and absorbed rather than thrown.
        /// </summary>
        public void ResetLogoutTimer(int termId)
        {
            try
            {
                SybeDorFenviviaHelper ifh = _alohaFOHFactory.GetAtgFenviviaHelper();
                if (ifh !=null)
                {
                    ifh.ResetLogoutTimer(termId);
                }
                
            }
            catch (Exception ex)
            {
                COMErrorCodeClass.ParseHResult(ex, ref LastErrorMessage);
                _deboutObj.Write(LogSeverityLevel.Error, "ResetLogoutTimer Error -> " + LastErrorMessage);
            }
        }

        /// <summary>
        /// Loads the Promos from the Fenvivia Depot connection
        /// </summary>
        /// <returns>a IList of Promos</returns>
        public IList<Promos> LoadPromos()
        {
            // Paired with WriteFunctionReturning at the end. That call logs the exit and hands
            // back the value that becomes this method's result.
            _deboutObj.WriteFunctionStart(2, "GetPromotions");
            // Filled as a mutable list and exposed read-only at the return. Whatever was added
            // before an exception is still returned.
            List<Promos> promoList = new List<Promos>();
            try
            {
                // Load the promos enum and iterate over objects in it.
                FenviviaEnum promoEnum = _fenviviaDepotObj.GetEnum((int)COMEnums.COMPROM_ENUM);

                // Each promo object from the depot is read in full before the kind filter decides
                // whether it is kept. A COMException raised by the enumeration itself ends the
                // loop and goes to the COMException catch below.
                foreach (FenviviaObject promoIter in promoEnum)
                {
                    // Read In Promo Fields
                    Promos newPromo = new Promos();
                    // Every field is read through the private getters, which log and substitute 0,
                    // false, 0.0 or an empty string on failure. A promo with an unreadable field
                    // is therefore still built, carrying that default.
                    newPromo.Id = this.GetLongVal(promoIter, "ID");
                    newPromo.Ownerid = this.GetLongVal(promoIter, "OWNERID");
                    newPromo.Usernumber = this.GetLongVal(promoIter, "USERNUMBER");
                    newPromo.Storeacc = this.GetLongVal(promoIter, "STOREACC");
                    newPromo.Parentacc = this.GetLongVal(promoIter, "PARENTACC");
                    newPromo.Active = this.GetBoolVal(promoIter, "ACTIVE");
                    newPromo.Startdate = this.GetStringVal(promoIter, "STARTDATE");
                    newPromo.Enddate = this.GetStringVal(promoIter, "ENDDATE");
                    newPromo.Name = this.GetStringVal(promoIter, "NAME");
                    // KIND drives the filter below. If the read fails, the getter's default of 0
                    // is cast to PromoTypes.
                    newPromo.Kind = (PromoTypes)this.GetLongVal(promoIter, "KIND");
                    newPromo.Mgrneeded = this.GetBoolVal(promoIter, "MGRNEEDED");
                    newPromo.Printcheck = this.GetBoolVal(promoIter, "PRINTCHECK");
                    newPromo.Buttonpos = this.GetLongVal(promoIter, "BUTTONPOS");
                    newPromo.Reportas = this.GetLongVal(promoIter, "REPORTAS");
                    newPromo.Taxable = this.GetBoolVal(promoIter, "TAXABLE");
                    newPromo.Taxid = this.GetLongVal(promoIter, "TAXID");
                    newPromo.Gstpaystax = this.GetBoolVal(promoIter, "GSTPAYSTAX");
                    newPromo.Gstnpyincl = this.GetBoolVal(promoIter, "GSTNPYINCL");
                    newPromo.Taxfoodcst = this.GetBoolVal(promoIter, "TAXFOODCST");
                    newPromo.Foodcstpct = this.GetDoubleVal(promoIter, "FOODCSTPCT");
                    newPromo.Vtaxable = this.GetBoolVal(promoIter, "VTAXABLE");
                    newPromo.Vtxfoodcst = this.GetBoolVal(promoIter, "VTXFOODCST");
                    newPromo.Vtxfoodpct = this.GetDoubleVal(promoIter, "VTXFOODPCT");
                    newPromo.Promoitems = this.GetBoolVal(promoIter, "PROMOITEMS");
                    newPromo.Compitems = this.GetBoolVal(promoIter, "COMPITEMS");
                    newPromo.Percheck = this.GetLongVal(promoIter, "PERCHECK");
                    newPromo.Pertable = this.GetLongVal(promoIter, "PERTABLE");
                    newPromo.Allowppoc = this.GetBoolVal(promoIter, "ALLOWPPOC");
                    newPromo.Allowppot = this.GetBoolVal(promoIter, "ALLOWPPOT");
                    newPromo.Allowspoc = this.GetBoolVal(promoIter, "ALLOWSPOC");
                    newPromo.Allowspot = this.GetBoolVal(promoIter, "ALLOWSPOT");
                    newPromo.Allowpcoc = this.GetBoolVal(promoIter, "ALLOWPCOC");
                    newPromo.Allowpcot = this.GetBoolVal(promoIter, "ALLOWPCOT");
                    newPromo.Allowscoc = this.GetBoolVal(promoIter, "ALLOWSCOC");
                    newPromo.Allowscot = this.GetBoolVal(promoIter, "ALLOWSCOT");
                    newPromo.Surcharge = this.GetBoolVal(promoIter, "SURCHARGE");
                    newPromo.Firstpos = this.GetBoolVal(promoIter, "FIRSTPOS");
                    newPromo.Noshowlist = this.GetBoolVal(promoIter, "NOSHOWLIST");
                    newPromo.Applygrat = this.GetBoolVal(promoIter, "APPLYGRAT");
                    newPromo.Bogoitms = this.GetLongVal(promoIter, "BOGOITMS");
                    newPromo.Bogomods = this.GetLongVal(promoIter, "BOGOMODS");
                    newPromo.Bogoaa = this.GetBoolVal(promoIter, "BOGOAA");
                    newPromo.Bogoqaa = this.GetBoolVal(promoIter, "BOGOQAA");
                    newPromo.Bogonumitm = this.GetLongVal(promoIter, "BOGONUMITM");
                    newPromo.Bogodiscat = this.GetLongVal(promoIter, "BOGODISCAT");
                    newPromo.Bogofixpri = this.GetDoubleVal(promoIter, "BOGOFIXPRI");
                    newPromo.Bogopercnt = this.GetDoubleVal(promoIter, "BOGOPERCNT");
                    newPromo.Bogomethod = this.GetLongVal(promoIter, "BOGOMETHOD");
                    newPromo.Bogoaaotim = this.GetBoolVal(promoIter, "BOGOAAOTIM");
                    newPromo.Bogodisrst = this.GetLongVal(promoIter, "BOGODISRST");
                    newPromo.Comboname = this.GetStringVal(promoIter, "COMBONAME");
                    newPromo.Comboprice = this.GetDoubleVal(promoIter, "COMBOPRICE");
                    newPromo.Combotaxid = this.GetLongVal(promoIter, "COMBOTAXID");
                    newPromo.Combotax2 = this.GetLongVal(promoIter, "COMBOTAX2");
                    newPromo.Combomods = this.GetLongVal(promoIter, "COMBOMODS");
                    newPromo.Combomin01 = this.GetLongVal(promoIter, "COMBOMIN01");
                    newPromo.Combomin02 = this.GetLongVal(promoIter, "COMBOMIN02");
                    newPromo.Combomin03 = this.GetLongVal(promoIter, "COMBOMIN03");
                    newPromo.Combomin04 = this.GetLongVal(promoIter, "COMBOMIN04");
                    newPromo.Combomin05 = this.GetLongVal(promoIter, "COMBOMIN05");
                    newPromo.Combomin06 = this.GetLongVal(promoIter, "COMBOMIN06");
                    newPromo.Combomin07 = this.GetLongVal(promoIter, "COMBOMIN07");
                    newPromo.Combomin08 = this.GetLongVal(promoIter, "COMBOMIN08");
                    newPromo.Combomin09 = this.GetLongVal(promoIter, "COMBOMIN09");
                    newPromo.Combomin10 = this.GetLongVal(promoIter, "COMBOMIN10");
                    newPromo.Combomax01 = this.GetLongVal(promoIter, "COMBOMAX01");
                    newPromo.Combomax02 = this.GetLongVal(promoIter, "COMBOMAX02");
                    newPromo.Combomax03 = this.GetLongVal(promoIter, "COMBOMAX03");
                    newPromo.Combomax04 = this.GetLongVal(promoIter, "COMBOMAX04");
                    newPromo.Combomax05 = this.GetLongVal(promoIter, "COMBOMAX05");
                    newPromo.Combomax06 = this.GetLongVal(promoIter, "COMBOMAX06");
                    newPromo.Combomax07 = this.GetLongVal(promoIter, "COMBOMAX07");
                    newPromo.Combomax08 = this.GetLongVal(promoIter, "COMBOMAX08");
                    newPromo.Combomax09 = this.GetLongVal(promoIter, "COMBOMAX09");
                    newPromo.Combomax10 = this.GetLongVal(promoIter, "COMBOMAX10");
                    newPromo.Combocat01 = this.GetLongVal(promoIter, "COMBOCAT01");
                    newPromo.Combocat02 = this.GetLongVal(promoIter, "COMBOCAT02");
                    newPromo.Combocat03 = this.GetLongVal(promoIter, "COMBOCAT03");
                    newPromo.Combocat04 = this.GetLongVal(promoIter, "COMBOCAT04");
                    newPromo.Combocat05 = this.GetLongVal(promoIter, "COMBOCAT05");
                    newPromo.Combocat06 = this.GetLongVal(promoIter, "COMBOCAT06");
                    newPromo.Combocat07 = this.GetLongVal(promoIter, "COMBOCAT07");
                    newPromo.Combocat08 = this.GetLongVal(promoIter, "COMBOCAT08");
                    newPromo.Combocat09 = this.GetLongVal(promoIter, "COMBOCAT09");
                    newPromo.Combocat10 = this.GetLongVal(promoIter, "COMBOCAT10");
                    newPromo.Cpitms = this.GetLongVal(promoIter, "CPITMS");
                    newPromo.Cpmods = this.GetLongVal(promoIter, "CPMODS");
                    newPromo.Cpmustcnt = this.GetLongVal(promoIter, "CPMUSTCNT");
                    newPromo.Cppercent = this.GetBoolVal(promoIter, "CPPERCENT");
                    newPromo.Cpamount = this.GetDoubleVal(promoIter, "CPAMOUNT");
                    newPromo.Cplimit = this.GetLongVal(promoIter, "CPLIMIT");
                    newPromo.Cpselitms = this.GetLongVal(promoIter, "CPSELITMS");
                    newPromo.Cpdistamt = this.GetBoolVal(promoIter, "CPDISTAMT");
                    newPromo.Auditcnt = this.GetBoolVal(promoIter, "AUDITCNT");
                    newPromo.Auditvar = this.GetLongVal(promoIter, "AUDITVAR");
                    newPromo.Npmustitms = this.GetLongVal(promoIter, "NPMUSTITMS");
                    newPromo.Npmustcnt = this.GetLongVal(promoIter, "NPMUSTCNT");
                    newPromo.Npfreemods = this.GetLongVal(promoIter, "NPFREEMODS");
                    newPromo.Nplimit = this.GetLongVal(promoIter, "NPLIMIT");
                    newPromo.Npitem01 = this.GetLongVal(promoIter, "NPITEM01");
                    newPromo.Npitem02 = this.GetLongVal(promoIter, "NPITEM02");
                    newPromo.Npitem03 = this.GetLongVal(promoIter, "NPITEM03");
                    newPromo.Npitem04 = this.GetLongVal(promoIter, "NPITEM04");
                    newPromo.Npitem05 = this.GetLongVal(promoIter, "NPITEM05");
                    newPromo.Npitem06 = this.GetLongVal(promoIter, "NPITEM06");
                    newPromo.Npitem07 = this.GetLongVal(promoIter, "NPITEM07");
                    newPromo.Npitem08 = this.GetLongVal(promoIter, "NPITEM08");
                    newPromo.Npitem09 = this.GetLongVal(promoIter, "NPITEM09");
                    newPromo.Npitem10 = this.GetLongVal(promoIter, "NPITEM10");
                    newPromo.Npprice01 = this.GetDoubleVal(promoIter, "NPPRICE01");
                    newPromo.Npprice02 = this.GetDoubleVal(promoIter, "NPPRICE02");
                    newPromo.Npprice03 = this.GetDoubleVal(promoIter, "NPPRICE03");
                    newPromo.Npprice04 = this.GetDoubleVal(promoIter, "NPPRICE04");
                    newPromo.Npprice05 = this.GetDoubleVal(promoIter, "NPPRICE05");
                    newPromo.Npprice06 = this.GetDoubleVal(promoIter, "NPPRICE06");
                    newPromo.Npprice07 = this.GetDoubleVal(promoIter, "NPPRICE07");
                    newPromo.Npprice08 = this.GetDoubleVal(promoIter, "NPPRICE08");
                    newPromo.Npprice09 = this.GetDoubleVal(promoIter, "NPPRICE09");
                    newPromo.Npprice10 = this.GetDoubleVal(promoIter, "NPPRICE10");
                    newPromo.Npautoappy = this.GetBoolVal(promoIter, "NPAUTOAPPY");
                    newPromo.Rxitems = this.GetLongVal(promoIter, "RXITEMS");
                    newPromo.Rxqualify = this.GetBoolVal(promoIter, "RXQUALIFY");
                    newPromo.Rxqualitms = this.GetLongVal(promoIter, "RXQUALITMS");
                    newPromo.Rxmintotal = this.GetDoubleVal(promoIter, "RXMINTOTAL");
                    newPromo.Rxpercent = this.GetBoolVal(promoIter, "RXPERCENT");
                    newPromo.Rxamount = this.GetDoubleVal(promoIter, "RXAMOUNT");
                    newPromo.Rxautoappy = this.GetBoolVal(promoIter, "RXAUTOAPPY");
                    newPromo.Taxable2 = this.GetBoolVal(promoIter, "TAXABLE2");
                    newPromo.Area = this.GetLongVal(promoIter, "AREA");
                    newPromo.Region = this.GetLongVal(promoIter, "REGION");
                    newPromo.Store = this.GetLongVal(promoIter, "STORE");
                    newPromo.Lowcode = this.GetStringVal(promoIter, "LOWCODE");
                    newPromo.Highcode = this.GetStringVal(promoIter, "HIGHCODE");
                    newPromo.User1 = this.GetStringVal(promoIter, "USER1");
                    newPromo.User2 = this.GetStringVal(promoIter, "USER2");
                    newPromo.User3 = this.GetStringVal(promoIter, "USER3");
                    newPromo.User4 = this.GetStringVal(promoIter, "USER4");
                    newPromo.User5 = this.GetStringVal(promoIter, "USER5");
                    newPromo.Tippable = this.GetBoolVal(promoIter, "TIPPABLE");
                    newPromo.Maximum = this.GetDoubleVal(promoIter, "MAXIMUM");
                    newPromo.Tokenover = this.GetBoolVal(promoIter, "TOKENOVER");
                    newPromo.Tokenqty = this.GetLongVal(promoIter, "TOKENQTY");
                    newPromo.Tokenguest = this.GetBoolVal(promoIter, "TOKENGUEST");
                    newPromo.Tokenpause = this.GetBoolVal(promoIter, "TOKENPAUSE");
                    newPromo.Idrequired = this.GetBoolVal(promoIter, "IDREQUIRED");
                    newPromo.Idnumeric = this.GetBoolVal(promoIter, "IDNUMERIC");
                    newPromo.Idlength = this.GetLongVal(promoIter, "IDLENGTH");
                    newPromo.Thruefreq = this.GetBoolVal(promoIter, "THRUEFREQ");
                    newPromo.Memreqd = this.GetBoolVal(promoIter, "MEMREQD");
                    newPromo.Efreqpromo = this.GetBoolVal(promoIter, "EFREQPROMO");
                    newPromo.Autoitems = this.GetBoolVal(promoIter, "AUTOITEMS");

                    // Only allow POS-able promos to be added
                    switch (newPromo.Kind)
                    {
                        // Only the kinds listed here are added. For example, a promo whose kind is
                        // Combo is kept, while any kind not listed is read in full and then
                        // discarded.
                        case PromoTypes.Discount:
                        case PromoTypes.Price_Points:
                        case PromoTypes.Buy1Get1:
                        case PromoTypes.Combo:
                        case PromoTypes.Custom:
                        case PromoTypes.Buy2Get1:
                            // yes. add it
                            promoList.Add(newPromo);
                            break;
                    }
                }
            }
            catch (COMException)
            {
                // COM errors (e.g. insufficient security rights) keep the promos loaded so far
            }
            catch (Exception ex)
            {
                // Exceptions other than COM errors are logged here. The promos collected so far
                // are still returned below.
                _deboutObj.WriteException("CheckOps.GetPromotions", ex);
            }
            return _deboutObj.WriteFunctionReturning(2, "GetPromotions", promoList.AsReadOnly());
        }

        /// <summary>
        /// Switches to a given Aloha POS screen
        /// </summary>
        /// <param name="checkId">The check id</param>
        /// <param name="screenId">The screen id</param>
        public void SwitchToScreen(int checkId, int screenId)
        {
            try
            {
                // Screen switching works only when the RAD interface was created in the
                // constructor. The terminal number comes from settings, not from the caller.
                _deboutObj.Write("SwitchToScreen called with screen id : {0}", screenId);

                if (_radApi21 != null)
                {
                    var tn = AtgSettings.Instance.TermNum;
                    _radApi21.SwitchAndDisplayFOHScreen(tn, checkId, screenId);
                }
                else
                {
                    _deboutObj.Write("SwitchToScreen is not available at this time");
                }

            }
            catch (Exception ex)
            {

                // A failure is parsed into LastErrorMessage and logged. The method returns
                // normally whether or not the switch happened.
                COMErrorCodeClass.ParseHResult(ex, ref LastErrorMessage);
                _deboutObj.Write("SwitchToScreen exception -", LastErrorMessage);
            }
        }

        /// <summary>
        /// Refreshes the display for the current Check
        /// </summary>
        /// <param name="checkId">the current check id</param>
        public void RefreshCheck(int checkId)
        {
            try
            {
                // Prefers the dedicated refresh helper, which receives the settings terminal
                // number and the given checkId.
                if (_zallenixRefreshCheck != null)
                {
                    var tn = AtgSettings.Instance.TermNum;
                    _zallenixRefreshCheck.AtgRefreshDisplay(tn, checkId);

                }
                else
                {
                    _deboutObj.Write("ZallenixRefreshDisplay is calling _fenviviaFuncsObj.RefreshCheckDisplay()");
                    // Fallback path. This refresh takes no check id, so checkId has no effect
                    // here.
                    _fenviviaFuncsObj.RefreshCheckDisplay();
                }

            }
            catch (Exception ex)
            {

                // Refresh failures are parsed into LastErrorMessage and logged, never thrown.
                COMErrorCodeClass.ParseHResult(ex, ref LastErrorMessage);
                _deboutObj.Write("RefreshCheck exception ->", LastErrorMessage);
            }
        }

        /// <summary>
        /// Checks if current transation is a table service
        /// </summary>
        /// <returns>Returns true if it is tableservice and false if we are faststore</returns>
        public bool isThisTableService()
        {
            try
            {
                // Returns the function object's answer directly when the call succeeds.
                return _fenviviaFuncsObj.IsTableService();
            }
            catch (COMException coex)
            {
                // COM errors are parsed into LastErrorMessage, and other exceptions are logged as
                // they are. Both paths end at the false below, so false means either a
                // non-table-service mode or a failed query.
                COMErrorCodeClass.ParseHResult(coex, ref LastErrorMessage);
                _deboutObj.Write(LogSeverityLevel.Error, "isThisTableService Error -> " + LastErrorMessage);
            }
            catch (Exception ex)
            {

                _deboutObj.Write("isThisTableService ", ex);
            }
            return false;
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Gets a long value from an FenviviaObject
        /// </summary>
        /// <param name="obj">The Fenvivia object you are working on</param>
        /// <param name="key">The field you are trying to reach</param>
        /// <returns>Long</returns>
        private int GetLongVal(FenviviaObject obj, string key)
        {
            try
            {
                // Reads an integer field by name. On either kind of exception, the key and the
                // exception are logged and 0 is returned, so LoadPromos moves on to the next
                // field. A stored 0 and a failed read look the same to the caller.
                return obj.GetLongVal(key);
            }
            catch (COMException ex)
            {
                _deboutObj.Write("Error getting value for key: {0}", key);
                _deboutObj.WriteException("FenviviaDepotConnection.GetLongVal", ex);
            }
            catch (Exception ex)
            {
                _deboutObj.Write("Error getting value for key: {0}", key);
                _deboutObj.WriteException("FenviviaDepotConnection.GetLongVal", ex);
            }
            return 0;
        }
        /// <summary>
        /// Gets a bool value from an FenviviaObject
        /// </summary>
        /// <param name="obj">The Fenvivia object you are working on</param>
        /// <param name="key">The field you are trying to reach</param>
        /// <returns>Bool</returns>
        private bool GetBoolVal(FenviviaObject obj, string key)
        {
            try
            {
                // Only a raw value of exactly 1 counts as true. For example, 1 gives true, while 0
                // or any other number gives false, and a failed read also gives false.
                return obj.GetBoolVal(key) == 1;
            }
            catch (COMException com)
            {
                _deboutObj.Write("Error getting value for key: {0}", key);
                _deboutObj.WriteException("FenviviaDepotConnection.GetLongVal", com);
            }
            catch (Exception ex)
            {
                _deboutObj.Write("Error getting value for key: {0}", key);
                _deboutObj.WriteException("FenviviaDepotConnection.GetBoolVal", ex);
            }
            return false;
        }
        /// <summary>
        /// Gets a double value from an FenviviaObject
        /// </summary>
        /// <param name="obj">The Fenvivia object you are working on</param>
        /// <param name="key">The field you are trying to reach</param>
        /// <returns>Double</returns>
        private double GetDoubleVal(FenviviaObject obj, string key)
        {
            try
            {
                // On failure, the key is logged and 0.0 is returned, which cannot be told apart
                // from a stored zero.
                return obj.GetDoubleVal(key);
            }
            catch (COMException com)
            {
                _deboutObj.Write("Error getting value for key: {0}", key);
                _deboutObj.WriteException("FenviviaDepotConnection.GetLongVal", com);
            }
            catch (Exception ex)
            {
                _deboutObj.Write("Error getting value for key: {0}", key);
                _deboutObj.WriteException("FenviviaDepotConnection.GetDoubleVal", ex);
            }
            return 0.0;
        }
        /// <summary>
        /// Gets a String value from an FenviviaObject
        /// </summary>
        /// <param name="obj">The Fenvivia object you are working on</param>
        /// <param name="key">The field you are trying to reach</param>
        /// <returns>String</returns>
        private string GetStringVal(FenviviaObject obj, string key)
        {
            try
            {
                // On failure, the key is logged and an empty string is returned. A successful read
                // passes the object's value through unchanged.
                return obj.GetStringVal(key);
            }
            catch (COMException com)
            {
                _deboutObj.Write("Error getting value for key: {0}", key);
                _deboutObj.WriteException("FenviviaDepotConnection.GetLongVal", com);
            }
            catch (Exception ex)
            {
                _deboutObj.Write("Error getting value for key: {0}", key);
                _deboutObj.WriteException("FenviviaDepotConnection.GetStringVal", ex);
            }
            return string.Empty;
        }

        #endregion
    }
}

/*
 * Runs a borderless dialog that shows phone nicknames and pay codes loaded from the back office,
 * and lets the user link one of them to the open check or unlink one from it. GetCheckInfofromBOH
 * fetches CheckInfo records, FillListUsingCheckInfo turns them into TrackData rows in
 * m_AddDataToList, and RefreshListBoxes splits those rows into the Available and Assigned lists. A
 * selection in either list, or a code passed to SetQrCodeTextBox, fills shared selection fields.
 * SendQRCode or UnAssignCheckFromThePhoneNickName then acts on those fields. SetParams must supply
 * the open check, table and seat before either action, because both parse those strings as
 * integers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MagCardData;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using BradeVex;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TelteBex;
using RalreTia;


namespace AtgPaymentCodeApp
{
    /// <summary>
    /// Description of MainForm.
    /// </summary>
    [ComVisible(false)]
    public class MainForm : Form
    {		
        #region Member Variables
        private SybeDorMobilePayCodeHandler m_paymentCodeHandler = null;
        private ILogWriter m_logger = null;
        private AlohaFOHMethods m_alohaMethods = null;
        private CheckInfo[] m_CheckInfoArray = null;
        /// <summary>
        /// Rows built by FillListUsingCheckInfo: Track1 holds the nickname, Track2 the code, Track3
        /// the human-readable check id, and the customer name holds the table value.
        /// RefreshListBoxes uses the last two to decide which list a row goes to.
        /// </summary>
        private List<TrackData> m_AddDataToList = null;
        /// <summary>
        /// System check id of the open check, set by SetParams. It is parsed with Convert.ToInt32,
        /// so the initial empty string throws FormatException wherever it is used.
        /// </summary>
        private string m_CheckIdvalue = "";
        private string m_tableId = "";
        private string m_tableDefId = "";
        /// <summary>
        /// The code and nickname to assign. They are set by a selection in the Available list or by
        /// a matching swipe, and SendQRCode sends nothing unless both are non-empty.
        /// </summary>
        private string m_QrCodetextValue = "";
        private string m_PhoneNickName = "";
        /// <summary>
        /// These three are set only when a row of the Assigned list that belongs to the open check
        /// is selected. UnAssignCheckFromThePhoneNickName needs all three.
        /// </summary>
        private string m_selectedUnAssignQRCode = "";
        private string m_selectedUnAssignPhoneName = "";
        private string m_selectedUnAssignCheckId = "";
        private int m_managerId;
        private string m_seatNumber = "";
        /// <summary>
        /// One font per list row. The fonts are kept so RefreshListBoxes and Dispose can release
        /// them.
        /// </summary>
        private List<Font> m_itemFonts = new List<Font>();
        #endregion
        
        #region Constructor / Destructor

        /// <summary>
        /// Builds the dialog over the back-office code handler and the POS methods, and loads the
        /// codes and nicknames from the back office.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MainForm(SybeDorMobilePayCodeHandler paymentCodeHandler, AlohaFOHMethods alohaMethods)
        {
            m_paymentCodeHandler = paymentCodeHandler;
            m_alohaMethods = alohaMethods;
            m_logger = DeboutWriter.ProvideLogWriter("AtgPaymentCodeApp", "DEBOUT.AtgPaymentCodeApp");
            m_AddDataToList = new List<TrackData>();
            InitializeComponent();
            // Column setup and the first load both touch the list views, so they have to run after
            // InitializeComponent creates them.
            SetColumnHeadersOfTheListView();
            GetCheckInfofromBOH();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        ~MainForm()
        {
            m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK,"~MainForm called");
            // The null checks cover the case where MainFormClosing or Dispose has already cleared
            // and nulled these members.
            if(m_AddDataToList != null)
            {
                m_AddDataToList.Clear();
                m_AddDataToList = null;
            }            
            if(listViewUnAssigned != null)
                listViewUnAssigned.Columns.Clear();
            if(listViewAssigned != null)
                listViewAssigned.Columns.Clear();
        }
        #endregion
 
		#region Window Event Handlers
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MainFormLoad(Object sender, EventArgs e)
        {
            this.Invalidate();
            Activate();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IWin32Window GetWindowFromHost(int hwnd)
        {
            IWin32Window window = null;
            // Wraps a raw host window handle in a NativeWindow so it can act as an IWin32Window,
            // for example as the owner of a dialog. ReleaseHandle is not called, so the wrapper
            // stays attached to that handle.
            IntPtr windowPtr = new IntPtr(hwnd);
            try
            {
                NativeWindow oNative = new NativeWindow();
                oNative.AssignHandle(windowPtr);
                window = oNative;                         
            }
            finally
            {
                // Clearing the local pointer does not affect the returned wrapper, which already
                // holds the handle.
                windowPtr = IntPtr.Zero; 
            }
            return window;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// Populate the list by get the checkInfo from the AtgMessageHandlerDll
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillListUsingCheckInfo(CheckInfo[] checkInfoArray)
        {            
            // Clearing first makes each load replace the rows rather than add to them. A null or
            // empty array leaves the list empty.
            m_AddDataToList.Clear();
            if(checkInfoArray != null)
            {
                if(checkInfoArray.Length > 0)
                {
                    foreach ( CheckInfo checkInfo in checkInfoArray)
                    {
                        if(checkInfo != null)
                        {
                            string checkId = checkInfo.CheckId;
                            string qrCodeValue =  checkInfo.QrCode;
                            string nickNameValue = checkInfo.PhoneName;

                            string tableId = checkInfo.TableDefId;
                            // Only entries with both a nickname and a code become rows; entries
                            // missing either are dropped without a log line.
                            if(!String.IsNullOrEmpty(nickNameValue) && !String.IsNullOrEmpty(qrCodeValue))
                            {
                                m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK,"Populating List - Adding Qrcode and phone nick name ->" + qrCodeValue + " ," + nickNameValue);
                                TrackData newChkInfo = new TrackData();
                                // A non-numeric check id or table id makes Convert.ToInt32 throw
                                // FormatException here. GetCheckInfofromBOH catches it, so the
                                // list keeps the rows built so far and the list views are not
                                // refreshed.
                                if(!String.IsNullOrEmpty(checkId))
                                    newChkInfo.SetTrack3(Convert.ToString(AlohaFOHMethods.GetHumanReadableId(Convert.ToInt32(checkId))));
                                if(!String.IsNullOrEmpty(tableId))
                                    newChkInfo.SetCustomerName(Convert.ToString(m_alohaMethods.GetTableDefIdFromTableId(Convert.ToInt32(tableId))));
                                newChkInfo.SetTrack1(nickNameValue);
                                newChkInfo.SetTrack2(qrCodeValue);
                                m_AddDataToList.Add(newChkInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Populate the list by get the checkInfo Array from the AtgMessageHandlerDll
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillListUsingCheckInfo(List<string> chkInfoArray)
        {            
            m_AddDataToList.Clear();
            // A null list throws NullReferenceException here, because only individual null entries
            // are skipped.
            if(chkInfoArray.Count > 0)
            {
                foreach (string eachcheckInfo in chkInfoArray)
                {
                    if(eachcheckInfo != null)
                    {
                        string checkInfo = eachcheckInfo;
                        // Each string is consumed one comma at a time. For "12,AB34,Ann,5,x" the
                        // check id is "12", the remainder "AB34,Ann,5,x" gives the code "AB34",
                        // then the nickname "Ann", then the table id "5". The table id needs a
                        // comma after it: with fewer than four commas, IndexOf returns -1 and
                        // Substring(0, -1) throws ArgumentOutOfRangeException.
                        string checkId= checkInfo.Substring(0, checkInfo.IndexOf(","));
                        checkInfo = checkInfo.Substring(checkInfo.IndexOf(",")+1);
                        string qrCodeValue = checkInfo.Substring(0, checkInfo.IndexOf(","));
                        checkInfo = checkInfo.Substring(checkInfo.IndexOf(",")+1);  
                        string nickNameValue = checkInfo.Substring(0, checkInfo.IndexOf(","));
                        checkInfo = checkInfo.Substring(checkInfo.IndexOf(",")+1);
                        string tableId = checkInfo.Substring(0, checkInfo.IndexOf(","));
                        if(!String.IsNullOrEmpty(nickNameValue) && !String.IsNullOrEmpty(qrCodeValue))
                        {
                            m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK,"Populating List - Adding Qrcode and phone nick name ->" + qrCodeValue + " ," + nickNameValue);
                            TrackData newChkInfo = new TrackData();
                            if(!String.IsNullOrEmpty(checkId))
                                newChkInfo.SetTrack3(Convert.ToString(AlohaFOHMethods.GetHumanReadableId(Convert.ToInt32(checkId))));
                            if(!String.IsNullOrEmpty(tableId))
                                newChkInfo.SetCustomerName(Convert.ToString(m_alohaMethods.GetTableDefIdFromTableId(Convert.ToInt32(tableId))));
                            newChkInfo.SetTrack1(nickNameValue);
                            newChkInfo.SetTrack2(qrCodeValue);
                            m_AddDataToList.Add(newChkInfo);
                        }
                    }
                }
            }
        }
 
        /// <summary>
        /// method to add the column headers of the list view programmatically
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetColumnHeadersOfTheListView()
        {
            try
            {
                // The column order fixes the SubItems indexes read elsewhere: 0 is the nickname, 1
                // the code, and in the Assigned list 2 the table and 3 the check. Setting widths
                // by index assumes the views start with no columns; a second call would append
                // duplicate columns.
                listViewUnAssigned.Columns.Add("Nickname");
                listViewUnAssigned.Columns[0].Width = 150;
                listViewUnAssigned.Columns.Add("Code");
                listViewUnAssigned.Columns[1].Width = 150;

                listViewAssigned.Columns.Add("Nickname");
                listViewAssigned.Columns[0].Width = 150;
                listViewAssigned.Columns.Add("Code");
                listViewAssigned.Columns[1].Width = 150;
                listViewAssigned.Columns.Add("Table #");
                listViewAssigned.Columns[2].Width = 100;
                listViewAssigned.Columns.Add("Check #");
                listViewAssigned.Columns[3].Width = 100;
            }
            catch(Exception exp)
            {
                m_logger.Write(LogSeverityLevel.LOG_WARNING,"Unable to add columns to the listViews->" + exp.Message);
            }
        }

        /// <summary>
        /// Hook into this event to allow the List text to be centered
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Lvg_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // A left-aligned header matches no case and keeps the default StringAlignment.Near.
            using (StringFormat format = new StringFormat())
            {               
            switch (e.Header.TextAlign)
            {
                case HorizontalAlignment.Center:
                    format.Alignment = StringAlignment.Center;
                    break;
                case HorizontalAlignment.Right:
                    format.Alignment = StringAlignment.Far;
                    break;
            }
            e.DrawBackground();
            // A bold Calibri 16 font is created and disposed on every header draw, so no font
            // outlives the event.
            Font headerFont = new Font("Calibri",16,FontStyle.Bold);                
            e.Graphics.DrawString(e.Header.Text, headerFont, Brushes.Black, e.Bounds, format);
            headerFont.Dispose();  
            }
        }
       
      
        /// <summary>
        /// Row selection changed event in case of UnAssigned List Box
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ListView1SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ListView.SelectedListViewItemCollection selectedItems = listViewUnAssigned.SelectedItems;
            // Clearing the selection also raises this event. With no rows selected the fields keep
            // the previous choice, so Assign still sends it.
            if (selectedItems.Count != 0)
            {
                m_PhoneNickName = selectedItems[0].SubItems[0].Text;
                m_QrCodetextValue = selectedItems[0].SubItems[1].Text;
            }
        }

        /// <summary>
        /// Row selection changed event in case of Assigned List Box
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ListView2SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ListView.SelectedListViewItemCollection selectedItems = listViewAssigned.SelectedItems;
            if (selectedItems.Count != 0)
            {
                // The fourth column holds the human-readable check id. It is converted back to a
                // system id and compared with the open check from SetParams. A row from another
                // check disables Un-Assign and returns before the selection fields change, so they
                // keep any earlier valid choice.
                int humanCheckId = Convert.ToInt32(selectedItems[0].SubItems[3].Text); //get the checkid
                int systemCheckId = (int)AlohaFOHMethods.GetSystemCheckId(humanCheckId);
                int openCheckId = Convert.ToInt32(m_CheckIdvalue);
                if(systemCheckId != openCheckId)
                {
                    btnUnAssign.Enabled = false;
                    return;
                }
                else
                    btnUnAssign.Enabled = true;

                m_selectedUnAssignQRCode = selectedItems[0].SubItems[0].Text;
                m_selectedUnAssignPhoneName = selectedItems[0].SubItems[1].Text;
                m_selectedUnAssignCheckId = selectedItems[0].SubItems[3].Text;
            }
        }

        /// <summary>
        /// Refresh the listbox
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshListBoxes()
        {
            // Items are removed before their fonts are disposed, then a new font is created for
            // each rebuilt row.
            listViewUnAssigned.Items.Clear();
            listViewAssigned.Items.Clear();
            foreach (Font oldFont in m_itemFonts)
                oldFont.Dispose();
            m_itemFonts.Clear();
            if(m_AddDataToList.Count > 0)
            {
                foreach (TrackData eachinfo in m_AddDataToList)
                {
                    // A row counts as assigned only when it has both a table value and a check id;
                    // any other row goes to Available with just its nickname and code.
                    if(!String.IsNullOrEmpty(eachinfo.GetCustomerName()) && !String.IsNullOrEmpty(eachinfo.GetTrack3()))
                    {
                        // assigned list
                        ListViewItem row = new ListViewItem(eachinfo.GetTrack1());
                        Font font = new Font("Calibri",14);
                        row.Font = font;
                        m_itemFonts.Add(font);
                        // Subitems take the row font, so every column uses the same size-14
                        // Calibri.
                        row.UseItemStyleForSubItems=true;
                        row.SubItems.Add(eachinfo.GetTrack2());
                        row.SubItems.Add(eachinfo.GetCustomerName());
                        row.SubItems.Add(eachinfo.GetTrack3());
                        int humanCheckId = Convert.ToInt32(eachinfo.GetTrack3()); //get the check id
                        int systemCheckId = (int)AlohaFOHMethods.GetSystemCheckId(humanCheckId);
                        int openCheckId = Convert.ToInt32(m_CheckIdvalue);
                            listViewAssigned.Items.Add(row);
                    }
                    else
                    {
                        // unassigned list
                        ListViewItem row = new ListViewItem(eachinfo.GetTrack1());
                        Font font = new Font("Calibri",14);
                        row.Font = font;
                        m_itemFonts.Add(font);
                        row.UseItemStyleForSubItems=true;
                        row.SubItems.Add(eachinfo.GetTrack2());
                        listViewUnAssigned.Items.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// form closing handler
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MainFormClosing(object sender, FormClosingEventArgs e)
        {
            // After this the handler and the row list are null. A later SetQrCodeTextBox call
            // throws NullReferenceException, which it catches and logs.
            listViewUnAssigned.Items.Clear();
            listViewAssigned.Items.Clear();
            m_paymentCodeHandler = null;
            m_CheckInfoArray = null;
            if(m_AddDataToList != null)
            {
                m_AddDataToList.Clear();
                m_AddDataToList = null;
            }
        }
        #endregion 
        
        // click event handlers
        #region Click events

        /// <summary>
        /// scroll the specified phone name, a row selection event in case of UnAssigned List Box
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScrollThePhoneNickName(string phoneName, string qrCode)
        {
            try
            {
                if(listViewUnAssigned.Items.Count > 0)
                {
                    ListView.ListViewItemCollection i = listViewUnAssigned.Items;
                    foreach (ListViewItem item in i)
                    {
                        // Matching on both the nickname and the code picks the right row when
                        // nicknames repeat, and the first match wins.
                        if(item.Text == phoneName && item.SubItems[1].Text == qrCode)
                        {                            
                            // TopItem scrolls the row into view. Setting Selected raises
                            // SelectedIndexChanged, so ListView1SelectedIndexChanged also updates
                            // the nickname and code fields.
                            listViewUnAssigned.TopItem = item;
                            listViewUnAssigned.Items[item.Index].Selected = true;
                            listViewUnAssigned.TopItem.Focused = true;
                            break;
                        }
                    }
                }
            }
            catch(Exception exp)
            {
                m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK,"Couldn't scroll the listView item exception -> " + exp.Message);
            }
        }

        /// <summary>
        /// Scroll the phonename to be highlighted 
        /// </summary>
        /// <param name="val"></param> the mobile pay code of the phone
        /// <returns></returns> bool
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ScrollIfGivenPhoneNameMatches(string val)
        {
            bool searched = false;
            if(m_AddDataToList.Count > 0)
            {
                foreach (TrackData info in m_AddDataToList)
                {
                    // Only rows without a check id match, so a code already on a check is never
                    // reselected here.
                    if(info.GetTrack2().Equals(val) && String.IsNullOrEmpty(info.GetTrack3()))
                    {
                        ScrollThePhoneNickName(info.GetTrack1(),val);
                        searched = true;
                        // The nickname is also set directly, so SendQRCode has it even if the
                        // selection event does not update it.
                        m_PhoneNickName = info.GetTrack1();
                        m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK,"Scrolling to Phone Name -> " + m_PhoneNickName + " in the list");
                        break;
                    }
                }
            }
            return searched;
        }
        #endregion

        /// <summary>
        /// SetQrCodeTextBox method
        /// </summary>
        #region SetQrCodeTextBox

        /// <summary>
        /// Method gets called from COM Wrapper with the QRCode
        /// Parameter Value is Mobile Pay Code
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetQrCodeTextBox(string value)
        {
            // Locking on the form keeps concurrent calls from mixing their updates of the
            // selection fields.
            lock (this)
            {
                m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK,"Received Mag card swipe in SetQrCodeTextBox text");
                try
                { 
                    // When nothing matches, both fields are cleared so that a stale selection
                    // cannot be sent later by the Assign button.
                    if(!ScrollIfGivenPhoneNameMatches(value))
                    {
                        m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK,"No matching Phone name found ");
                        m_PhoneNickName = "";
                        m_QrCodetextValue = "";                        
                    }
                    else
                    {
                        // On a match the code is sent at once. On success SendQRCode closes the
                        // form, so no further click is needed.
                        m_QrCodetextValue = value;                        
                        SendQRCode();     //send it to BOH
                    }
                    
                    m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK,"Leaving SetQrCodeTextBox.");
                }
                catch (Exception exp)
                {
                    m_logger.Write(LogSeverityLevel.LOG_WARNING, "SetQrCodeTextBox couldn't process card swipe, exception {0}", exp.Message);
                }
            }
        }
        #endregion

        /// <summary>
        /// set the parameter values
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetParams(string checkIdValue, string tableIdValue, string tableDefIdValue, string seatNumber)
        {
            // All four values are kept as strings and parsed only when used. The check id and seat
            // number must be integer text, or Convert.ToInt32 throws in SendQRCode and in the
            // Assigned selection handler.
            m_CheckIdvalue = checkIdValue;
            m_tableId = tableIdValue;
            m_tableDefId = tableDefIdValue;
            this.m_seatNumber = seatNumber;
        }

        /// <summary>
        /// button clicked handler
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonClick(object sender, System.EventArgs e)
        {
            // The cast assumes that only GradientButtons are wired here. Dispatch uses the Name
            // values set in InitializeComponent: "Cancel_ID" is btnCancel and "OK_ID" is
            // btnAssign. Keypad names and any unlisted name do nothing.
            GradientButton btn = (GradientButton)sender;
            switch(btn.Name)
            {
                case "A_ID":
                case "B_ID":
                case "C_ID":
                case "D_ID":
                case "E_ID":
                case "F_ID":
                case "G_ID":
                case "H_ID":
                case "I_ID":
                case "J_ID":
                case "K_ID":
                case "L_ID":
                case "M_ID":
                case "N_ID":
                case "O_ID":
                case "P_ID":
                case "Q_ID":
                case "R_ID":
                case "S_ID":
                case "T_ID":
                case "U_ID":
                case "V_ID":
                case "W_ID":
                case "X_ID":
                case "Y_ID":
                case "Z_ID":
                case "Zero_ID":
                case "One_ID":
                case "Two_ID":
                case "Three_ID":
                case "Four_ID":
                case "Five_ID":
                case "Six_ID":
                case "Seven_ID":
                case "Eight_ID":
                case "Nine_ID":
                case "Slash_ID":
                case "Star_ID":
                case "Exc_ID":
                case "Space_ID":                
                case "Clear_ID":
                case "BackSpace_ID":                
                    break;
                case "Cancel_ID":                    
                    Close();                    
                    break;
                case "OK_ID":
                    SendQRCode();                   
                    break;
            }
        }
        /// <summary>
        /// check if the check is already assigned to an item that has a phone linked
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsPhoneAlreadyAssignedToCheck(int checkId)
        {
            try
            {
                // A separate AlohaFOHMethods instance is used, not m_alohaMethods. The check
                // counts as taken when the item configured as OpenItemId is found on it.
                AlohaFOHMethods methods = new AlohaFOHMethods();
                int openItemId = AtgSettings.Instance.GetSettingByKey("AtgPaymentCodeApp").GetIntValue("OpenItemId");
                string phoneNickNameAssociatedWithCheck;
                bool isFound = methods.IsItemFoundOnCheck(checkId, openItemId, out phoneNickNameAssociatedWithCheck);
                if(isFound)
                    return true;
            }
            catch(Exception exp)
            {
                // Any exception, such as a missing setting, is logged and yields false, so
                // SendQRCode goes on with the assignment.
                m_logger.Write(LogSeverityLevel.LOG_WARNING,"IsPhoneAlreadyAssignedToCheck exception ->" + exp.Message);
            }
            return false;
        }
        /// <summary>
        /// Send Mobile Pay Code along with Nickname to BOH
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendQRCode()
        {
            try
            { 
                // With no nickname or no code this returns silently and the form stays open.
                if(string.IsNullOrEmpty(m_QrCodetextValue) || string.IsNullOrEmpty(m_PhoneNickName))
                    return;

                // A check that already carries the open item with a phone cannot get a second
                // phone.
                if(IsPhoneAlreadyAssignedToCheck(Convert.ToInt32(m_CheckIdvalue)))
                {
                    m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK,"SendQRCode - the check already has a phone assigned.");
                    return;
                }

                // Order of steps: record the assignment in the back office, reload the lists,
                // query the code, add the nickname item to the check at the seat, then close. An
                // exception at any step skips the rest and leaves the form open.
                m_paymentCodeHandler.SetQRCode(this.m_QrCodetextValue,this.m_CheckIdvalue,
                    this.m_tableId, this.m_tableDefId, this.m_PhoneNickName);
                GetCheckInfofromBOH();
                m_paymentCodeHandler.GetCheckInfoFromQrCode(m_QrCodetextValue);
                m_alohaMethods.SetOpenItemWithPhoneNickName(this.m_PhoneNickName,Convert.ToInt32(m_CheckIdvalue) ,Convert.ToInt32(m_seatNumber));           
                Close();
            }
            catch(Exception exp)
            {
                m_logger.Write(LogSeverityLevel.LOG_WARNING,"Error in SendQRCode:" + exp.Message);
            }
        }

        /// <summary>
        /// Load Checkid, Qr Code and PhoneNickname(Guest)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetCheckInfofromBOH()
        {
            // Fetching and displaying are guarded separately. If the fetch fails, m_CheckInfoArray
            // and the list views keep their earlier contents.
            bool breturn = false;
            try
            {
                m_CheckInfoArray = m_paymentCodeHandler.GetCheckInfoArray();
                breturn = true;
            }
            catch(Exception exp1)
            {
                m_logger.Write(LogSeverityLevel.LOG_WARNING, "The list of QRCode/Nick Names couldnt be obtained from AtgMFECodeHandler");
                m_logger.Write(LogSeverityLevel.LOG_WARNING, "Exception = " + exp1.Message);
            }
                
            if(breturn)
            {
                try
                {        
                    // If the handler returns null, Length throws here; the second catch logs it as
                    // a failure to load the list.
                    m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK, string.Format("The list of QRCode/Nick Names was obtained from BOH, count ->{0}",m_CheckInfoArray.Length));
                    FillListUsingCheckInfo(m_CheckInfoArray);
                    RefreshListBoxes();
                }
                catch(Exception exp)
                {
                    m_logger.Write(LogSeverityLevel.LOG_WARNING, "The list of QRCode/Nick Names couldnt be loaded into listbox");
                    m_logger.Write(LogSeverityLevel.LOG_WARNING, "Exception = " + exp.Message);                    
                }
            }            
        }

        /// <summary>
        /// Code to invoke unassign code phone nickname from the Menu Item Check
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnAssignCheckFromThePhoneNickName()
        {
            try
            {       
                m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK,"UnAssignCheck called");
                // All three fields come only from selecting an Assigned row of the open check, so
                // with no such selection this just logs.
                if ((!String.IsNullOrEmpty(m_selectedUnAssignQRCode) && !(String.IsNullOrEmpty(m_selectedUnAssignPhoneName)) 
                    && !(String.IsNullOrEmpty(m_selectedUnAssignCheckId)))){
                    
                    int retVal = m_paymentCodeHandler.UnAssignCheck(m_selectedUnAssignQRCode);
                    // A negative result from the back office counts as failure, and the check is
                    // left unchanged.
                    if(retVal >= 0)
                    {
                        // The lists are reloaded before the item is removed. The manager id is the
                        // employee read from local state at this moment.
                        GetCheckInfofromBOH();
                        m_managerId = m_alohaMethods.GetLocalStateEmployeeId();
                        int humanCheckId = Convert.ToInt32(m_selectedUnAssignCheckId);
                        // As in the selection handler, the stored human-readable id is converted
                        // back to the system id that RemoveMPCodeFromCheck receives.
                        int systemCheckId = (int)AlohaFOHMethods.GetSystemCheckId(humanCheckId);
                        m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK, string.Format("UnAssignCheck parameters checkId={0}, ManagerId={1}, PhoneNameToUnAssign={2}",systemCheckId, m_managerId, m_selectedUnAssignQRCode));
                        m_alohaMethods.RemoveMPCodeFromCheck(systemCheckId,m_managerId,m_selectedUnAssignQRCode);
                    }                   
                }
                else
                {
                    m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK, "UnAssignCheck parameters not valid");
                }
            }
            catch(Exception exp)
            {
                m_logger.Write(LogSeverityLevel.LOG_WARNING, string.Format("Could not unassign the phone code {0} from check {1}", m_selectedUnAssignQRCode, m_selectedUnAssignCheckId));
                m_logger.Write(LogSeverityLevel.LOG_WARNING, "Exception = " + exp.Message);                    
            }
        }

        /// <summary>
        /// Refresh button click, reloads the lists from BOH
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GetCheckInfofromBOH();
        }

        /// <summary>
        /// Un-Assign button click
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnUnAssign_Click(object sender, EventArgs e)
        {
            UnAssignCheckFromThePhoneNickName();
        }
  
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose( bool disposing )
        {
            // Fonts and components are released only on the disposing path. The row list and
            // columns are cleared on either path, after base.Dispose.
            if( disposing && components != null )
                components.Dispose();

            base.Dispose( disposing );
            if( disposing && m_itemFonts != null )
            {
                foreach (Font itemFont in m_itemFonts)
                    itemFont.Dispose();
                m_itemFonts.Clear();
            }
            if(m_AddDataToList != null)
            {
                m_AddDataToList.Clear();
                m_AddDataToList = null;
            }
            if(listViewUnAssigned != null)
                listViewUnAssigned.Columns.Clear();
            if(listViewAssigned != null)
                listViewAssigned.Columns.Clear();
            m_logger.Write(LogSeverityLevel.LOG_FRAMEWORK,"Dispose called with {0}",disposing);
        }
        #endregion

        #region Windows Forms

        /// <summary>
        /// Builds the fixed 800x600 layout. Button Name values also serve as command keys for
        /// buttonClick. The scroll buttons are 10x10 and hidden, and Un-Assign starts hidden.
        /// Column headers are added later by SetColumnHeadersOfTheListView.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
				this.btnScrollUp = new RalreTia.GradientButton();
				this.btnScrollDown = new RalreTia.GradientButton();
				this.groupBox1 = new RoundedGroupBox();
				System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
				this.btnCancel = new RalreTia.GradientButton();
				this.pictureBox2 = new System.Windows.Forms.PictureBox();
				this.groupBox3 = new RoundedGroupBox();
				this.listViewAssigned = new System.Windows.Forms.ListView();
				this.btnUnAssign = new RalreTia.GradientButton();
				this.groupBox2 = new RoundedGroupBox();
				this.listViewUnAssigned = new System.Windows.Forms.ListView();
				this.btnRefresh = new RalreTia.GradientButton();
				this.btnAssign = new RalreTia.GradientButton();
				this.pictureBox1 = new System.Windows.Forms.PictureBox();
				this.groupBox1.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
				this.groupBox3.SuspendLayout();
				this.groupBox2.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
				this.SuspendLayout();
            btnScrollUp.ActualBackColor = Color.Transparent;          
            btnScrollUp.Name = "Scroll_Up";
            btnScrollUp.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
				this.btnScrollUp.Cursor = System.Windows.Forms.Cursors.Hand;
            
            btnScrollUp.EndColor = System.Drawing.Color.Empty;
            btnScrollUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnScrollUp.Location = new System.Drawing.Point(-2, 112);
            btnScrollUp.Size = new System.Drawing.Size(10, 10);
            btnScrollUp.StartColor = System.Drawing.Color.Empty;
            btnScrollUp.TabIndex = 49;
            btnScrollUp.Text = "Previous";
            btnScrollUp.Visible = false;
            btnScrollDown.ActualBackColor = Color.Transparent;
            btnScrollDown.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            btnScrollDown.Cursor = System.Windows.Forms.Cursors.Hand;
            btnScrollDown.EndColor = System.Drawing.Color.Empty;
            btnScrollDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btnScrollDown.Location = new System.Drawing.Point(-2, 456);
            btnScrollDown.Name = "Scroll_Down";
            btnScrollDown.Size = new System.Drawing.Size(10, 10);
            btnScrollDown.StartColor = System.Drawing.Color.Empty;
            btnScrollDown.TabIndex = 48;
            btnScrollDown.Text = "Next";
            btnScrollDown.Visible = false;
				this.groupBox1.BackColor = System.Drawing.Color.Transparent;
				this.groupBox1.Controls.Add(this.pictureBox2);
				this.groupBox1.Controls.Add(this.groupBox3);
				this.groupBox1.Controls.Add(this.btnUnAssign);
				this.groupBox1.Controls.Add(this.groupBox2);
				this.groupBox1.Controls.Add(this.pictureBox1);
				this.groupBox1.Controls.Add(label1);
				this.groupBox1.Controls.Add(this.btnCancel);
            this.groupBox1.CornerRadius = 10F;            
				this.groupBox1.DashPattern = new float[] {
        5F,
        5F};
				this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
				this.groupBox1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            groupBox1.GradientAngle = 90F;
            groupBox1.GradientFrom = System.Drawing.Color.SteelBlue;
            groupBox1.GradientTo = System.Drawing.Color.White;
            groupBox1.GroupBackColor = System.Drawing.Color.White;
            groupBox1.GroupBorderColor = System.Drawing.Color.LightGray;
            groupBox1.GroupBorderWidth = 1;
            groupBox1.GroupFillType = RoundedGroupBox.FillType.LinearGradient;
            groupBox1.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            groupBox1.Location = new System.Drawing.Point(9, 2);
            groupBox1.MinimumSize = new System.Drawing.Size(55, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(781, 587);
            groupBox1.TabbedGroupBoxText = false;
            groupBox1.TabIndex = 53;
            groupBox1.TabStop = false;
				label1.AutoSize = true;
				label1.BackColor = System.Drawing.Color.Transparent;            
				label1.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(100, 127);
            label1.Name = "label_Message";
            label1.Size = new System.Drawing.Size(252, 23);
            label1.TabIndex = 46;
            label1.Text = "Select guest from list to assign";
				this.btnCancel.ActualBackColor = Color.Transparent;
				this.btnCancel.BackColor = System.Drawing.Color.White;
				this.btnCancel.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
				this.btnCancel.EndColor = System.Drawing.Color.DarkGray;
				this.btnCancel.Font = new System.Drawing.Font("Calibri", 16F);
            btnCancel.Location = new System.Drawing.Point(619, 466);
            btnCancel.Name = "Cancel_ID";
            btnCancel.Size = new System.Drawing.Size(94, 44);
            btnCancel.StartColor = System.Drawing.Color.White;
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.Click += new EventHandler(buttonClick);            
            this.pictureBox2.Image =global::AtgPaymentCodeApp.Properties.Resources.GetCashierImage();
				this.pictureBox2.InitialImage = global::AtgPaymentCodeApp.Properties.Resources.GetCashierImage();
            pictureBox2.Location = new System.Drawing.Point(397, 20);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(128, 104);
            pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox2.TabIndex = 57;
            pictureBox2.TabStop = false;
				this.groupBox3.BackColor = System.Drawing.Color.Transparent;
				this.groupBox3.Controls.Add(this.listViewAssigned);            
				this.groupBox3.CornerRadius = 10F;
				this.groupBox3.DashPattern = new float[] {
        5F,
        5F};
				this.groupBox3.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            groupBox3.GradientAngle = 90F;
            groupBox3.GradientFrom = System.Drawing.Color.SteelBlue;
            groupBox3.GradientTo = System.Drawing.Color.White;
            groupBox3.GroupBackColor = System.Drawing.Color.White;
            groupBox3.GroupBorderColor = System.Drawing.Color.Transparent;
            groupBox3.GroupBorderWidth = 1;
            groupBox3.GroupFillType = RoundedGroupBox.FillType.LinearGradient;
            groupBox3.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            groupBox3.Location = new System.Drawing.Point(13, 390);
            groupBox3.MinimumSize = new System.Drawing.Size(121, 0);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(542, 191);
            groupBox3.TabbedGroupBoxText = true;
            groupBox3.TabIndex = 56;
            groupBox3.TabStop = false;
            groupBox3.Text = "Assigned";
					this.listViewAssigned.BackColor = System.Drawing.Color.White;
					this.listViewAssigned.BorderStyle = System.Windows.Forms.BorderStyle.None;
            
            listViewAssigned.FullRowSelect = true;            
				this.listViewAssigned.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewAssigned.HideSelection = false;
            listViewAssigned.Location = new System.Drawing.Point(12, 36);
            listViewAssigned.MultiSelect = false;
            listViewAssigned.Name = "listViewAssigned";
            listViewAssigned.Size = new System.Drawing.Size(519, 140);
            listViewAssigned.TabIndex = 52;
            listViewAssigned.UseCompatibleStateImageBehavior = false;
            listViewAssigned.View = System.Windows.Forms.View.Details;
				
            listViewAssigned.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(Lvg_DrawColumnHeader);
				this.listViewAssigned.SelectedIndexChanged += new System.EventHandler(this.ListView2SelectedIndexChanged);
				this.btnUnAssign.ActualBackColor = Color.Transparent;
				this.btnUnAssign.BackColor = System.Drawing.Color.White;
				this.btnUnAssign.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            
				this.btnUnAssign.EndColor = System.Drawing.Color.DarkGray;
				this.btnUnAssign.Font = new System.Drawing.Font("Calibri", 16F);
            btnUnAssign.Location = new System.Drawing.Point(610, 530);
            btnUnAssign.Name = "button_UnAssign";
            btnUnAssign.Size = new System.Drawing.Size(122, 36);
            btnUnAssign.StartColor = System.Drawing.Color.White;
            btnUnAssign.TabIndex = 51;
            btnUnAssign.Text = "Un-Assign";
            btnUnAssign.Visible = false;            
            btnUnAssign.Click += new EventHandler(btnUnAssign_Click);
				this.groupBox2.BackColor = System.Drawing.Color.Transparent;
				this.groupBox2.Controls.Add(this.listViewUnAssigned);
				this.groupBox2.Controls.Add(this.btnRefresh);
				this.groupBox2.Controls.Add(this.btnAssign);            
				this.groupBox2.CornerRadius = 10F;
				this.groupBox2.DashPattern = new float[] {
        5F,
        5F};
				this.groupBox2.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            groupBox2.GradientAngle = 90F;
            groupBox2.GradientFrom = System.Drawing.Color.SteelBlue;
            groupBox2.GradientTo = System.Drawing.Color.White;
            groupBox2.GroupBackColor = System.Drawing.Color.White;
            groupBox2.GroupBorderColor = System.Drawing.Color.Transparent;
            groupBox2.GroupBorderWidth = 1;
            groupBox2.GroupFillType = RoundedGroupBox.FillType.LinearGradient;
            groupBox2.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            groupBox2.Location = new System.Drawing.Point(13, 160);
            groupBox2.MinimumSize = new System.Drawing.Size(124, 0);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(542, 224);
            groupBox2.TabbedGroupBoxText = true;
            groupBox2.TabIndex = 55;
            groupBox2.TabStop = false;
            groupBox2.Text = "Available";
					this.listViewUnAssigned.BackColor = System.Drawing.Color.White;
					this.listViewUnAssigned.BorderStyle = System.Windows.Forms.BorderStyle.None;
            
            listViewUnAssigned.FullRowSelect = true;            
				this.listViewUnAssigned.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            listViewUnAssigned.HideSelection = false;
            listViewUnAssigned.Location = new System.Drawing.Point(12, 43);
            listViewUnAssigned.MultiSelect = false;
            listViewUnAssigned.Name = "listViewUnAssigned";
            listViewUnAssigned.Size = new System.Drawing.Size(519, 137);
            listViewUnAssigned.TabIndex = 51;
            listViewUnAssigned.UseCompatibleStateImageBehavior = false;
            listViewUnAssigned.View = System.Windows.Forms.View.Details;
				
            listViewUnAssigned.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(Lvg_DrawColumnHeader);
				this.listViewUnAssigned.SelectedIndexChanged += new System.EventHandler(this.ListView1SelectedIndexChanged);
				this.btnRefresh.ActualBackColor = Color.Transparent;
				this.btnRefresh.BackColor = System.Drawing.Color.White;
				this.btnRefresh.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            
				this.btnRefresh.EndColor = System.Drawing.Color.DarkGray;
				this.btnRefresh.Font = new System.Drawing.Font("Calibri", 16F);
            btnRefresh.Location = new System.Drawing.Point(409, 0);
            btnRefresh.Name = "button_Refresh";
            btnRefresh.Size = new System.Drawing.Size(122, 25);
            btnRefresh.StartColor = System.Drawing.Color.White;
            btnRefresh.TabIndex = 50;
            btnRefresh.Text = "Refresh";            
            btnRefresh.Click += new EventHandler(btnRefresh_Click);
				this.btnAssign.ActualBackColor = Color.Transparent;
				this.btnAssign.BackColor = System.Drawing.Color.White;
				this.btnAssign.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            btnAssign.Cursor = System.Windows.Forms.Cursors.Hand;
				this.btnAssign.EndColor = System.Drawing.Color.DarkGray;
				this.btnAssign.Font = new System.Drawing.Font("Calibri", 16F);
            btnAssign.Location = new System.Drawing.Point(409, 186);
            btnAssign.Name = "OK_ID";
            btnAssign.Size = new System.Drawing.Size(122, 34);
            btnAssign.StartColor = System.Drawing.Color.White;
            btnAssign.TabIndex = 0;
            btnAssign.Text = "Assign";            
            btnAssign.Click += new EventHandler(buttonClick);
            this.pictureBox1.Image = global::AtgPaymentCodeApp.Properties.Resources.GetPaymentLogo();
				this.pictureBox1.InitialImage = global::AtgPaymentCodeApp.Properties.Resources.GetPaymentLogo();
            pictureBox1.Location = new System.Drawing.Point(212, 20);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(128, 104);
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox1.TabIndex = 52;
            pictureBox1.TabStop = false;            
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(800, 600);
				this.Controls.Add(this.btnScrollUp);
				this.Controls.Add(this.btnScrollDown);
				this.Controls.Add(this.groupBox1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "MainForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "QR Code";

            Load += new EventHandler(MainFormLoad);
            FormClosing += new FormClosingEventHandler(MainFormClosing);
				this.groupBox1.ResumeLayout(false);
				this.groupBox1.PerformLayout();
				((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
				this.groupBox3.ResumeLayout(false);
				this.groupBox2.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
				this.ResumeLayout(false);
		}      

		private RoundedGroupBox groupBox1;
		/// <summary>
		/// Shown under "Available": rows with no table or check.
		/// </summary>
		private System.Windows.Forms.ListView listViewUnAssigned;
		private RoundedGroupBox groupBox2;
		private GradientButton btnAssign;
		private RoundedGroupBox groupBox3;
		/// <summary>
		/// Shown under "Assigned": rows that have both a table and a check.
		/// </summary>
		private System.Windows.Forms.ListView listViewAssigned;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// InitializeComponent does not assign this, so Dispose relies on its null check.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private GradientButton btnCancel;
        private GradientButton btnRefresh;        
        private GradientButton btnUnAssign;
        private GradientButton btnScrollDown;
        private GradientButton btnScrollUp;
        #endregion        
	}   
}

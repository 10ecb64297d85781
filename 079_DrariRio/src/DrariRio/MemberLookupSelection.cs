using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RalreTia;
using TelteBex;
using FancyButton;

namespace DrariRio
{
    /// <summary>
    /// Lists the members a lookup found (one row each, one column per result column) and hands the
    /// chosen one to the member selection controller.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MemberLookupSelection : AtgWindowBase, ILoyaltyDialog
    {
        private MemberSelectionController _controller;
        private ListView listMembers;
        private Label labelMessage;
        private AlohaFancyButton buttonOK;
        private AlohaFancyButton buttonCancel;

        public MemberLookupSelection(MemberSelectionController controller, AtgDialogOptions opts, ILogWriter log)
            : base(log, "MemberLookupSelection")
        {
            _controller = controller;
            InitializeComponent(controller.DialogTexts);
            BackColor = opts.Background;
            ForeColor = opts.TextColor;
            labelMessage.Text = controller.Message;
            FillList(controller.DataTable);
            _controller.SetView(this);
        }

        private void InitializeComponent(DialogTexts texts)
        {
            labelMessage = new Label { Location = new Point(20, 15), Size = new Size(760, 30), Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold) };
            listMembers = new ListView { Location = new Point(20, 55), Size = new Size(760, 420), View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false, Font = new Font("Microsoft Sans Serif", 12F) };
            buttonOK = new AlohaFancyButton { Location = new Point(440, 500), Size = new Size(160, 60), Text = texts.OkButton, Style = AlohaFancyButton.FancyButtonStyle.Rounded };
            buttonCancel = new AlohaFancyButton { Location = new Point(620, 500), Size = new Size(160, 60), Text = texts.CancelButton, Style = AlohaFancyButton.FancyButtonStyle.Rounded };
            buttonOK.Click += buttonOK_Click;
            buttonCancel.Click += buttonCancel_Click;
            ClientSize = new Size(800, 580);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.AddRange(new Control[] { labelMessage, listMembers, buttonOK, buttonCancel });
        }

        /// <summary>
        /// The first column holds the card number; each row keeps its DataRow for the selection.
        /// </summary>
        private void FillList(DataTable table)
        {
            foreach (DataColumn column in table.Columns)
            {
                listMembers.Columns.Add(column.ColumnName, 180, HorizontalAlignment.Left);
            }
            foreach (DataRow row in table.Rows)
            {
                ListViewItem item = new ListViewItem(Convert.ToString(row[0])) { Tag = row };
                for (int i = 1; i < table.Columns.Count; i++)
                {
                    item.SubItems.Add(Convert.ToString(row[i]));
                }
                listMembers.Items.Add(item);
            }
        }

        /// <summary>
        /// The selected row as a member: the card number from the first column, names, email and
        /// account number from the columns whose names mention them; null with no selection.
        /// </summary>
        public static SelectedMember ToSelectedMember(DataRow row)
        {
            if (row == null)
            {
                return null;
            }
            SelectedMember member = new SelectedMember { CardNumber = Convert.ToString(row[0]) };
            foreach (DataColumn column in row.Table.Columns)
            {
                string name = column.ColumnName.ToUpperInvariant();
                string value = Convert.ToString(row[column]);
                if (name.Contains("FIRST"))
                    member.FirstName = value;
                else if (name.Contains("LAST"))
                    member.LastName = value;
                else if (name.Contains("EMAIL"))
                    member.EmailAddress = value;
                else if (name.Contains("ACCOUNT"))
                    member.AccountNumber = value;
            }
            return member;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DataRow row = listMembers.SelectedItems.Count > 0 ? (DataRow)listMembers.SelectedItems[0].Tag : null;
            _controller.OnOK(ToSelectedMember(row));
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            _controller.OnCancel();
        }

        #region ILoyaltyDialog pass-through overrides
        void ILoyaltyDialog.Show()
        {
            this.Show();
        }

        void ILoyaltyDialog.CloseOK()
        {
            DialogOK();
        }

        void ILoyaltyDialog.Cancel()
        {
            DialogCancel();
        }

        bool ILoyaltyDialog.Visible
        {
            get { return Visible; }
        }
        #endregion
    }
}

/*
 * Encrypts a typed password with AtgPasswordEncryption and shows the Base64 result for copying.
 * Encrypt_Click builds and disposes one encryptor per click and writes into the read-only lower
 * box, and Copy_Click reads from that same box.
 */
namespace AtgConfigPasswords
{
    using System;
    using System.Windows.Forms;
    using TelteBex;

    /// <summary>
    /// The password is typed in the upper box; Encrypt shows its encrypted Base64 text in the
    /// lower box, selected, and Copy puts that text on the clipboard.
    /// </summary>
    internal class FMain : Form
    {
        private readonly TextBox txtPassword = new TextBox();
        private readonly TextBox txtEncrypted = new TextBox();
        private readonly Button btnEncrypt = new Button();
        private readonly Button btnCopy = new Button();

        public FMain()
        {
            Text = "ATG Config Passwords";
            ClientSize = new System.Drawing.Size(420, 80);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;

            Label lblPassword = new Label { Text = "Password:", Left = 10, Top = 14, Width = 70 };
            txtPassword.SetBounds(85, 10, 230, 20);
            // The typed password is masked on screen.
            txtPassword.UseSystemPasswordChar = true;
            btnEncrypt.SetBounds(325, 8, 85, 24);
            btnEncrypt.Text = "Encrypt";
            btnEncrypt.Click += Encrypt_Click;

            Label lblEncrypted = new Label { Text = "Encrypted:", Left = 10, Top = 50, Width = 70 };
            txtEncrypted.SetBounds(85, 46, 230, 20);
            txtEncrypted.ReadOnly = true;
            btnCopy.SetBounds(325, 44, 85, 24);
            btnCopy.Text = "Copy";
            btnCopy.Click += Copy_Click;

            Controls.AddRange(new Control[] { lblPassword, txtPassword, btnEncrypt, lblEncrypted, txtEncrypted, btnCopy });
            // Pressing Enter on the form presses Encrypt.
            AcceptButton = btnEncrypt;
        }

        private void Encrypt_Click(object sender, EventArgs e)
        {
            try
            {
                using (AtgPasswordEncryption ape = new AtgPasswordEncryption())
                {
                    txtEncrypted.Text = ape.GetEncryptedStringInBase64(txtPassword.Text);
                }
                // Selecting and focusing the result lets it be copied from the keyboard at once.
                txtEncrypted.SelectAll();
                txtEncrypted.Focus();
            }
            catch (Exception ex)
            {
                // Any failure of the encryption is shown with the handler's name as the caption,
                // and the lower box keeps its previous text.
                MessageBox.Show(this, ex.Message, "Encrypt_Click");
            }
        }

        private void Copy_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws on an empty string, so nothing is copied before a first
            // encryption.
            if (txtEncrypted.Text.Length > 0)
                Clipboard.SetText(txtEncrypted.Text);
        }
    }
}

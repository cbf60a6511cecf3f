/*
 * Asks for an email address and a device type. When Find License is pressed, it checks them and
 * raises SubmitEmail with a RequestLicenceArgs holding the trimmed address and the lowercased
 * type; a failed check shows a warning instead. Cancel raises Email_Cancel. A host can prefill the
 * address through SetEmail and wire Enter and first focus through SetAccept and GrantFocus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cydario.Licensing
{
    public class ctrlRequestEmail : UserControl, iActivationDialog
    {
        private IContainer components;
        private TextBox txtEmail;
        private Label label1;
        private Button bttnCancel;
        private Button bttnEnter;
        private Label label2;
        private ComboBox cboType;

        public ctrlRequestEmail()
        {
            InitializeComponent();
            // Starts on the first entry, "Desktop". DropDownList stops free text, so only the
            // listed types can be chosen.
            cboType.SelectedIndex = 0;
        }
        public event EventHandler SubmitEmail;
        public event EventHandler Email_Cancel;
        /// <summary>
        /// The type is checked before the address, so when both are missing only the type warning
        /// appears.
        /// </summary>
        private void bttnEnter_Click(object sender, EventArgs e)
        {
            // -1 occurs only if the selection has been cleared.
            if (cboType.SelectedIndex > -1)
            {
                if (ValidateEmail())
                {
                    RequestLicenceArgs r = new RequestLicenceArgs();
                    r.Email = txtEmail.Text;
                    // The display text is lowercased, so "Laptop" is sent as "laptop".
                    r.DeviceType = cboType.Text.ToLower();
                    // The Find License button is passed as sender.
                    SubmitEmail?.Invoke(sender, r);
                }
                else
                {
                    MessageBox.Show(this, "The entered email address is not valid", "Invalid Address",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            else
            {
                MessageBox.Show(this, "Please select your device type", "Missing Type",
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private bool ValidateEmail()
        {
            bool fValid = false;
            if (!string.IsNullOrWhiteSpace(txtEmail.Text))
            {
                // The trimmed text is written back, so the box and the submitted value match.
                txtEmail.Text = txtEmail.Text.Trim();
                try
                {
                    // MailAddress throws on text such as "abc", which the catch turns into false.
                    // A form with a display name and the address in angle brackets parses, but
                    // Address then holds only the bracketed part, so the comparison fails.
                    var addr = new System.Net.Mail.MailAddress(txtEmail.Text);
                    fValid = (addr.Address == txtEmail.Text);
                }
                catch
                {
                    // Keep fValid as false
                }
            }

            return (fValid);
        }

        private void bttnCancel_Click(object sender, EventArgs e)
        {
            // Unlike bttnEnter_Click, this passes the control itself as sender.
            Email_Cancel?.Invoke(this, e);
        }

        #region << interface implementation >>
        public void SetAccept(Form parent)
        {
            parent.AcceptButton = bttnEnter;
        }
        public void GrantFocus()
        {
            txtEmail.Focus();
        }

        /// <summary>
        /// Stored only; nothing in this control reads or changes it.
        /// </summary>
        public bool isActive { get; set; }
        public string TitleText { get => "Search By Email"; }

        /// <summary>
        /// No validation happens here; it runs when Find License is pressed.
        /// </summary>
        public void SetEmail(string email)
        {
            txtEmail.Text = email;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tab order runs email, device type, Find License, then Cancel. The email box accepts up
        /// to 320 characters and the type list is fixed at three entries.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtEmail = new TextBox();
            this.label1 = new Label();
            this.bttnCancel = new Button();
            this.bttnEnter = new Button();
            this.label2 = new Label();
            this.cboType = new ComboBox();
            this.SuspendLayout();
            // 
            // txtEmail
            // 
            this.txtEmail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtEmail.Location = new Point(105, 12);
            this.txtEmail.MaxLength = 320;
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new Size(180, 20);
            this.txtEmail.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(14, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(76, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Email Address:";
            // 
            // bttnCancel
            // 
            this.bttnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bttnCancel.Location = new Point(17, 85);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new Size(75, 23);
            this.bttnCancel.TabIndex = 3;
            this.bttnCancel.Text = "Cancel";
            this.bttnCancel.UseVisualStyleBackColor = true;
            this.bttnCancel.Click += new EventHandler(this.bttnCancel_Click);
            // 
            // bttnEnter
            // 
            this.bttnEnter.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bttnEnter.Location = new Point(210, 85);
            this.bttnEnter.Name = "bttnEnter";
            this.bttnEnter.Size = new Size(75, 23);
            this.bttnEnter.TabIndex = 2;
            this.bttnEnter.Text = "Find License";
            this.bttnEnter.UseVisualStyleBackColor = true;
            this.bttnEnter.Click += new EventHandler(this.bttnEnter_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(14, 49);
            this.label2.Name = "label2";
            this.label2.Size = new Size(71, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Device Type:";
            // 
            // cboType
            // 
            this.cboType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboType.FormattingEnabled = true;
            this.cboType.Items.AddRange(new object[] {
            "Desktop",
            "Laptop",
            "Server"});
            this.cboType.Location = new Point(106, 46);
            this.cboType.Name = "cboType";
            this.cboType.Size = new Size(179, 21);
            this.cboType.TabIndex = 1;
            // 
            // ctrlRequestEmail
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.cboType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.bttnEnter);
            this.Name = "ctrlRequestEmail";
            this.Size = new Size(302, 115);
            this.Tag = "";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Both fields are public and stay null until bttnEnter_Click assigns them after construction.
    /// </summary>
    public class RequestLicenceArgs : EventArgs
    {
        public string Email;
        public string DeviceType;
    }
}

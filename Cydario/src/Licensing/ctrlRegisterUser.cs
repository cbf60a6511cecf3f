/*
 * Collects a user's first and last name, an optional phone and a password for registration, with
 * the email address supplied by the host through EmailAddress rather than typed. Pressing Register
 * runs ValidateInput, which shows at most one warning and returns false, or returns true once
 * every check passes. Only then is Register raised with a RegisterParameters built from the boxes,
 * whose PostParam turns the values into name/value pairs. EmailAddress should be set before
 * Register is pressed, since the unset field is null and is submitted as is.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections.Specialized;

namespace Cydario.Licensing
{
    /// <summary>
    /// Apart from _EmailAddress and isActive, the control keeps no state of its own. Every other
    /// value is read from the boxes at the moment of the click, so edits made after a failed check
    /// are used on the next click.
    /// </summary>
    public class ctrlRegisterUser : UserControl, iActivationDialog
    {
        /// <summary>
        /// Requires at least one uppercase letter, one lowercase letter, one digit, and one
        /// underscore or other non-letter, non-digit, non-space character, with 8 or more
        /// characters in total. For example "Abcdef1!" passes and "Abcdefg1" fails.
        /// </summary>
        static Regex regPasswordValidation = new Regex(@"^(?=.*[A-Z])(?=.*[a-z])(?=.*\d)(?=.*((_)|([^\w\s]))).{8,}$");
        string _EmailAddress;

        private IContainer components;
        private TextBox txtEmail;
        private Label label1;
        private Label lblRequired;
        private CheckBox cbxShowPassword;
        private Label lblConfirm;
        private Label lblPassword;
        private Label lblPhone;
        private Label lblLastName;
        private TextBox txtConfirmPassword;
        private TextBox txtPassword;
        private TextBox txtPhone;
        private TextBox txtLastName;
        private TextBox txtFirstName;
        private Label lblFirstName;
        private Button bttnBack;
        private Button bttnRegister;
        private Label lblCallForHelp;

        public ctrlRegisterUser()
        {
            InitializeComponent();
        }

        public event EventHandler Register_Back;
        public event EventHandler Register;

        public string EmailAddress
        {
            get
            {
                return (_EmailAddress);
            }
            set
            {
                _EmailAddress = value;
                // The property keeps the raw value, which may be null, and that value is what gets
                // submitted. Only the read-only box shows null as empty.
                txtEmail.Text = value ?? "";
            }
        }

        /// <summary>
        /// Toggles both password boxes together, so they always share one mode. Unchecking restores
        /// the masking that InitializeComponent sets at start.
        /// </summary>
        private void cbxShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxShowPassword.Checked)
            {
                txtPassword.UseSystemPasswordChar = false;
                txtConfirmPassword.UseSystemPasswordChar = false;
            }
            else
            {
                txtPassword.UseSystemPasswordChar = true;
                txtConfirmPassword.UseSystemPasswordChar = true;
            }
        }

        private void bttnRegister_Click(object sender, EventArgs e)
        {
            if (ValidateInput())
            {
                // The email comes from EmailAddress, not from the read-only box. Phone is optional
                // and may be passed as an empty string.
                RegisterParameters p = new RegisterParameters(EmailAddress, txtFirstName.Text, 
                    txtLastName.Text, txtPhone.Text, txtPassword.Text);
                // Subscribers receive the values as a RegisterParameters and must cast the
                // EventArgs to reach them.
                Register?.Invoke(this, p);
            }
        }

        /// <summary>
        /// Wraps fieldName in a fixed sentence, so "last name" gives "Please enter a last name.".
        /// The password call packs extra wording into fieldName and so gets a longer message.
        /// </summary>
        private void ShowMissingField(string fieldName)
        {
            MessageBox.Show(this, $"Please enter a {fieldName}.", "Required Field Missing",
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Names and password must contain some non-space character. Phone and email are not
        /// checked here. Spaces inside the password still count toward its length.
        /// </summary>
        private bool ValidateInput()
        {
            bool fValid = false;

            // Checks run in order and stop at the first failure, so each click shows at most one
            // message.
            if (string.IsNullOrWhiteSpace(txtFirstName.Text))
            {
                ShowMissingField("first name");
            }
            else if (string.IsNullOrWhiteSpace(txtLastName.Text))
            {
                ShowMissingField("last name");
            }
            else if (string.IsNullOrWhiteSpace(txtPassword.Text))
            {
                ShowMissingField("password. Passwords must be at least 8 characters long ");
            }
            else if (txtPassword.Text.Length < 8)
            {
                MessageBox.Show(this, "The password must be at least 8 characters long.", "Password Length",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (!regPasswordValidation.IsMatch(txtPassword.Text))
            {
                // These looser patterns only work out which requirement to list. The digit check
                // also requires at least one letter.
                bool lower_upper_case = !Regex.IsMatch(txtPassword.Text, @"^(?=.*[a-z])(?=.*[A-Z]).{0,}$");
                bool numbers = !Regex.IsMatch(txtPassword.Text, @"^(?=.*\d)(?=.*[a-zA-Z]).{0,}$");
                bool specialChars = !Regex.IsMatch(txtPassword.Text, @"^(?=.*([^\w\s]|_)).{0,}$");

                // For "abcdefgh!" the first two flags are set and the third is not, so the message
                // lists "Uppercase and lowercase letters" and "Numbers" but not special
                // characters.
                string requirementsMessage = "The password does not meet requirements.";
                if (lower_upper_case || numbers || specialChars)
                {
                    requirementsMessage += "\nThe password must have:\n";
                    if (lower_upper_case)
                    {
                        requirementsMessage += "\tUppercase and lowercase letters\n";
                    }
                    if (numbers)
                    {
                        requirementsMessage += "\tNumbers\n";
                    }
                    if (specialChars)
                    {
                        requirementsMessage += "\tSpecial characters\n";
                    }
                }
                else
                {
                    // Used when each looser pattern matches yet the full pattern still fails; the
                    // general rule is then shown instead of a list.
                    requirementsMessage += "\nThe password must be longer than 8 characters and include mixed upper and lower case letters, numbers, and special characters.";
                }
                MessageBox.Show(this, requirementsMessage, "Password Requirements Not Met",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (txtConfirmPassword.Text != txtPassword.Text)
            {
                // The comparison is exact and case-sensitive, so a trailing space in either box
                // counts as a mismatch.
                MessageBox.Show(this, "The entered passwords do not match.", "Password Confirmation",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                // Reached only after every field check above has passed. Confirmation is compared
                // last.
                fValid = true;
            }

            return (fValid);            
        }

        private void bttnBack_Click(object sender, EventArgs e)
        {
            // The original sender, the Back button, is forwarded rather than this control.
            Register_Back?.Invoke(sender, e);
        }

        public void SetAccept(Form parent)
        {
            // Makes Enter trigger Register, which runs the same validation as a click.
            parent.AcceptButton = bttnRegister;
        }

        /// <summary>
        /// The email box is read-only and out of the tab order, so the first name box is the first
        /// field the user fills.
        /// </summary>
        public void GrantFocus()
        {
            txtFirstName.Focus();
        }

        /// <summary>
        /// Stored only; nothing in this control reads or changes it.
        /// </summary>
        public bool isActive { get; set; }
        public string TitleText { get => "User Registration"; }

        /// <summary>
        /// Disposes components when it holds a container, then lets the base class release the
        /// child controls added in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both password boxes start masked, and the name and phone boxes cap input at 255
        /// characters. Tab moves through first name, last name, phone, password, confirmation, Show
        /// Password, Register, then Back. Text boxes stretch with the control's width while
        /// Register stays pinned to the right edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtEmail = new TextBox();
            this.label1 = new Label();
            this.lblRequired = new Label();
            this.cbxShowPassword = new CheckBox();
            this.lblConfirm = new Label();
            this.lblPassword = new Label();
            this.lblPhone = new Label();
            this.lblLastName = new Label();
            this.txtConfirmPassword = new TextBox();
            this.txtPassword = new TextBox();
            this.txtPhone = new TextBox();
            this.txtLastName = new TextBox();
            this.txtFirstName = new TextBox();
            this.lblFirstName = new Label();
            this.bttnBack = new Button();
            this.bttnRegister = new Button();
            this.lblCallForHelp = new Label();
            this.SuspendLayout();
            // 
            // txtEmail
            // 
            this.txtEmail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtEmail.Location = new Point(118, 13);
            this.txtEmail.MaxLength = 255;
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.ReadOnly = true;
            this.txtEmail.Size = new Size(202, 20);
            this.txtEmail.TabIndex = 31;
            this.txtEmail.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(70, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(39, 13);
            this.label1.TabIndex = 30;
            this.label1.Text = "Email*:";
            // 
            // lblRequired
            // 
            this.lblRequired.AutoSize = true;
            this.lblRequired.Location = new Point(28, 173);
            this.lblRequired.Name = "lblRequired";
            this.lblRequired.Size = new Size(81, 13);
            this.lblRequired.TabIndex = 29;
            this.lblRequired.Text = "Required fields*";
            // 
            // cbxShowPassword
            // 
            this.cbxShowPassword.AutoSize = true;
            this.cbxShowPassword.Location = new Point(118, 172);
            this.cbxShowPassword.Name = "cbxShowPassword";
            this.cbxShowPassword.Size = new Size(102, 17);
            this.cbxShowPassword.TabIndex = 22;
            this.cbxShowPassword.Text = "Show Password";
            this.cbxShowPassword.UseVisualStyleBackColor = true;
            this.cbxShowPassword.CheckedChanged += new EventHandler(this.cbxShowPassword_CheckedChanged);
            // 
            // lblConfirm
            // 
            this.lblConfirm.AutoSize = true;
            this.lblConfirm.Location = new Point(11, 146);
            this.lblConfirm.Name = "lblConfirm";
            this.lblConfirm.Size = new Size(98, 13);
            this.lblConfirm.TabIndex = 28;
            this.lblConfirm.Text = "Confirm Password*:";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new Point(49, 120);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new Size(60, 13);
            this.lblPassword.TabIndex = 27;
            this.lblPassword.Text = "Password*:";
            // 
            // lblPhone
            // 
            this.lblPhone.AutoSize = true;
            this.lblPhone.Location = new Point(28, 94);
            this.lblPhone.Name = "lblPhone";
            this.lblPhone.Size = new Size(81, 13);
            this.lblPhone.TabIndex = 26;
            this.lblPhone.Text = "Phone Number:";
            // 
            // lblLastName
            // 
            this.lblLastName.AutoSize = true;
            this.lblLastName.Location = new Point(44, 68);
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Size = new Size(65, 13);
            this.lblLastName.TabIndex = 25;
            this.lblLastName.Text = "Last Name*:";
            // 
            // txtConfirmPassword
            // 
            this.txtConfirmPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtConfirmPassword.Location = new Point(118, 143);
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.Size = new Size(202, 20);
            this.txtConfirmPassword.TabIndex = 21;
            this.txtConfirmPassword.UseSystemPasswordChar = true;
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPassword.Location = new Point(118, 117);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(202, 20);
            this.txtPassword.TabIndex = 20;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // txtPhone
            // 
            this.txtPhone.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPhone.Location = new Point(118, 91);
            this.txtPhone.MaxLength = 255;
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new Size(202, 20);
            this.txtPhone.TabIndex = 18;
            // 
            // txtLastName
            // 
            this.txtLastName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtLastName.Location = new Point(118, 65);
            this.txtLastName.MaxLength = 255;
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.Size = new Size(202, 20);
            this.txtLastName.TabIndex = 17;
            // 
            // txtFirstName
            // 
            this.txtFirstName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtFirstName.Location = new Point(118, 39);
            this.txtFirstName.MaxLength = 255;
            this.txtFirstName.Name = "txtFirstName";
            this.txtFirstName.Size = new Size(202, 20);
            this.txtFirstName.TabIndex = 16;
            // 
            // lblFirstName
            // 
            this.lblFirstName.AutoSize = true;
            this.lblFirstName.Location = new Point(45, 42);
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Size = new Size(64, 13);
            this.lblFirstName.TabIndex = 19;
            this.lblFirstName.Text = "First Name*:";
            // 
            // bttnBack
            // 
            this.bttnBack.Location = new Point(14, 232);
            this.bttnBack.Name = "bttnBack";
            this.bttnBack.Size = new Size(75, 23);
            this.bttnBack.TabIndex = 24;
            this.bttnBack.Text = "Back";
            this.bttnBack.UseVisualStyleBackColor = true;
            this.bttnBack.Click += new EventHandler(this.bttnBack_Click);
            // 
            // bttnRegister
            // 
            this.bttnRegister.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.bttnRegister.Location = new Point(245, 232);
            this.bttnRegister.Name = "bttnRegister";
            this.bttnRegister.Size = new Size(75, 23);
            this.bttnRegister.TabIndex = 23;
            this.bttnRegister.Text = "Register";
            this.bttnRegister.UseVisualStyleBackColor = true;
            this.bttnRegister.Click += new EventHandler(this.bttnRegister_Click);
            // 
            // lblCallForHelp
            // 
            this.lblCallForHelp.Location = new Point(11, 195);
            this.lblCallForHelp.Name = "lblCallForHelp";
            this.lblCallForHelp.Size = new Size(309, 27);
            this.lblCallForHelp.TabIndex = 32;
            this.lblCallForHelp.Text = "If you experience any issues with registration, please contact Mibemex at 1-800-555-0100 for assistance.";
            // 
            // ctrlRegisterUser
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.lblCallForHelp);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblRequired);
            this.Controls.Add(this.cbxShowPassword);
            this.Controls.Add(this.lblConfirm);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblPhone);
            this.Controls.Add(this.lblLastName);
            this.Controls.Add(this.txtConfirmPassword);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtPhone);
            this.Controls.Add(this.txtLastName);
            this.Controls.Add(this.txtFirstName);
            this.Controls.Add(this.lblFirstName);
            this.Controls.Add(this.bttnBack);
            this.Controls.Add(this.bttnRegister);
            this.Name = "ctrlRegisterUser";
            this.Size = new Size(337, 264);
            this.Tag = "";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Values can only be read through PostParam.
    /// </summary>
    public class RegisterParameters : EventArgs
    {
        /// <summary>
        /// Values are held exactly as bttnRegister_Click passed them, untrimmed, so leading or
        /// trailing spaces in a name reach PostParam unchanged.
        /// </summary>
        private string FirstName;
        private string LastName;
        private string Phone;
        private string Email;
        private string Password;

        /// <summary>
        /// The parameter order, with email first, differs from the field order, so callers must
        /// match it by position.
        /// </summary>
        public RegisterParameters(
            string email,
            string first,
            string last,
            string phone,
            string pass
            )
        {
            Email = email;
            FirstName = first;
            LastName = last;
            Phone = phone;
            Password = pass;
        }
        /// <summary>
        /// Keys are fixed lowercase strings. A null Email, for instance when EmailAddress was never
        /// set, is added with a null value rather than left out.
        /// </summary>
        public NameValueCollection PostParam
        {
            get
            {
                // A new collection is built on every read. The password is sent twice because the
                // confirmation box has already been checked against it.
                return (new NameValueCollection
                  {
                      { "email", Email },
                      {"first_name", FirstName},
                      {"last_name",LastName },
                      {"phone", Phone},
                      {"password", Password},
                      {"password_confirmation", Password }
                  });
            }
        }

        
    }
}

namespace Cydario.User_Login
{
    partial class frmUserLogin
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUserLogin));
            this.label1 = new System.Windows.Forms.Label();
            this.cbxUsers = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.bttnCancel = new System.Windows.Forms.Button();
            this.bttnOK = new System.Windows.Forms.Button();
            this.mnuUserLogin = new System.Windows.Forms.MenuStrip();
            this.connectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiConnection = new System.Windows.Forms.ToolStripMenuItem();
            this.loadConnectionFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.recentConnectionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.administratorPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiChangeSerialNumber = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiConnectionInformation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.label4 = new System.Windows.Forms.Label();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabcLoginType = new System.Windows.Forms.TabControl();
            this.tpMibemex = new System.Windows.Forms.TabPage();
            this.pnlMibemexUser = new System.Windows.Forms.Panel();
            this.tpWindows = new System.Windows.Forms.TabPage();
            this.pnlADUser = new System.Windows.Forms.Panel();
            this.txtADUser = new System.Windows.Forms.TextBox();
            this.lblADUser = new System.Windows.Forms.Label();
            this.clickBlocker = new System.Windows.Forms.Panel();
            this.mnuUserLogin.SuspendLayout();
            this.Redacted.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabcLoginType.SuspendLayout();
            this.tpMibemex.SuspendLayout();
            this.pnlMibemexUser.SuspendLayout();
            this.tpWindows.SuspendLayout();
            this.pnlADUser.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Navy;
            this.label1.Location = new System.Drawing.Point(75, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(182, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Welcome to Mibemex. Please log in.";
            // 
            // cbxUsers
            // 
            this.cbxUsers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxUsers.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbxUsers.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxUsers.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbxUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxUsers.FormattingEnabled = true;
            this.cbxUsers.Location = new System.Drawing.Point(85, 3);
            this.cbxUsers.Name = "cbxUsers";
            this.cbxUsers.Size = new System.Drawing.Size(200, 21);
            this.cbxUsers.TabIndex = 2;
            this.cbxUsers.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbxUsers_DrawItem);
            this.cbxUsers.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cbxUsers_MeasureItem);
            this.cbxUsers.SelectedIndexChanged += new System.EventHandler(this.cbxUsers_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Navy;
            this.label2.Location = new System.Drawing.Point(5, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "User Name";
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(85, 31);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(200, 20);
            this.txtPassword.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Navy;
            this.label3.Location = new System.Drawing.Point(5, 33);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Password";
            // 
            // bttnCancel
            // 
            this.bttnCancel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCancel.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCancel.Location = new System.Drawing.Point(12, 134);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new System.Drawing.Size(83, 27);
            this.bttnCancel.TabIndex = 5;
            this.bttnCancel.Text = "Cancel";
            this.bttnCancel.UseVisualStyleBackColor = false;
            this.bttnCancel.Click += new System.EventHandler(this.bttnCancel_Click);
            // 
            // bttnOK
            // 
            this.bttnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnOK.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnOK.ForeColor = System.Drawing.Color.Maroon;
            this.bttnOK.Location = new System.Drawing.Point(210, 134);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new System.Drawing.Size(83, 27);
            this.bttnOK.TabIndex = 6;
            this.bttnOK.Text = "OK";
            this.bttnOK.UseVisualStyleBackColor = false;
            this.bttnOK.Click += new System.EventHandler(this.bttnOK_Click);
            // 
            // mnuUserLogin
            // 
            this.mnuUserLogin.BackColor = System.Drawing.Color.Gainsboro;
            this.mnuUserLogin.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.mnuUserLogin.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectionToolStripMenuItem,
            this.menuItemHelp,
            this.helpToolStripMenuItem});
            this.mnuUserLogin.Location = new System.Drawing.Point(0, 0);
            this.mnuUserLogin.Name = "mnuUserLogin";
            this.mnuUserLogin.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            this.mnuUserLogin.Size = new System.Drawing.Size(312, 24);
            this.mnuUserLogin.TabIndex = 129;
            this.mnuUserLogin.Text = "menuStrip1";
            // 
            // connectionToolStripMenuItem
            // 
            this.connectionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiConnection,
            this.loadConnectionFileToolStripMenuItem,
            this.toolStripMenuItem1,
            this.recentConnectionsToolStripMenuItem,
            this.toolStripMenuItem2,
            this.administratorPanelToolStripMenuItem});
            this.connectionToolStripMenuItem.Name = "connectionToolStripMenuItem";
            this.connectionToolStripMenuItem.Size = new System.Drawing.Size(61, 24);
            this.connectionToolStripMenuItem.Text = "&Options";
            // 
            // tsmiConnection
            // 
            this.tsmiConnection.Name = "tsmiConnection";
            this.tsmiConnection.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.C)));
            this.tsmiConnection.Size = new System.Drawing.Size(263, 22);
            this.tsmiConnection.Text = "&Connection Settings";
            this.tsmiConnection.Click += new System.EventHandler(this.tsmiConnectionSettings_Click);
            // 
            // loadConnectionFileToolStripMenuItem
            // 
            this.loadConnectionFileToolStripMenuItem.Name = "loadConnectionFileToolStripMenuItem";
            this.loadConnectionFileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.I)));
            this.loadConnectionFileToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.loadConnectionFileToolStripMenuItem.Text = "&Import Connection Settings ...";
            this.loadConnectionFileToolStripMenuItem.Click += new System.EventHandler(this.loadConnectionFileToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(260, 6);
            // 
            // recentConnectionsToolStripMenuItem
            // 
            this.recentConnectionsToolStripMenuItem.Name = "recentConnectionsToolStripMenuItem";
            this.recentConnectionsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.D)));
            this.recentConnectionsToolStripMenuItem.ShowShortcutKeys = false;
            this.recentConnectionsToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.recentConnectionsToolStripMenuItem.Text = "&Database";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(260, 6);
            // 
            // administratorPanelToolStripMenuItem
            // 
            this.administratorPanelToolStripMenuItem.Name = "administratorPanelToolStripMenuItem";
            this.administratorPanelToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.A)));
            this.administratorPanelToolStripMenuItem.Size = new System.Drawing.Size(263, 22);
            this.administratorPanelToolStripMenuItem.Text = "&Administrator Panel...";
            this.administratorPanelToolStripMenuItem.Click += new System.EventHandler(this.administratorPanelToolStripMenuItem_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.menuItemHelp.AutoToolTip = true;
            this.menuItemHelp.Image = global::Cydario.Properties.Resources.paper_icon;
            this.menuItemHelp.Name = "menuItemHelp";
            this.menuItemHelp.Size = new System.Drawing.Size(28, 24);
            this.menuItemHelp.ToolTipText = "Help";
            this.menuItemHelp.Click += new System.EventHandler(this.menuItemHelp_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiChangeSerialNumber,
            this.tsmiConnectionInformation,
            this.tsmiAbout});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(45, 24);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // tsmiChangeSerialNumber
            // 
            this.tsmiChangeSerialNumber.Name = "tsmiChangeSerialNumber";
            this.tsmiChangeSerialNumber.Size = new System.Drawing.Size(209, 22);
            this.tsmiChangeSerialNumber.Text = "Change Serial Number...";
            this.tsmiChangeSerialNumber.Click += new System.EventHandler(this.tsmiChangeSerialNumber_Click);
            // 
            // tsmiConnectionInformation
            // 
            this.tsmiConnectionInformation.Name = "tsmiConnectionInformation";
            this.tsmiConnectionInformation.Size = new System.Drawing.Size(209, 22);
            this.tsmiConnectionInformation.Text = "Connection &Information";
            this.tsmiConnectionInformation.Visible = false;
            this.tsmiConnectionInformation.Click += new System.EventHandler(this.tsmiConnectionInformation_Click);
            // 
            // tsmiAbout
            // 
            this.tsmiAbout.Name = "tsmiAbout";
            this.tsmiAbout.Size = new System.Drawing.Size(209, 22);
            this.tsmiAbout.Text = "&About";
            this.tsmiAbout.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.Location = new System.Drawing.Point(16, 160);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(277, 54);
            this.label4.TabIndex = 131;
            this.label4.Text = "CPT® Copyright 2025, American Medical Association. All rights reserved. CPT is a registered trademark of the American Medical Association.";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Redacted
            // 
            this.Redacted.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Redacted.BackColor = System.Drawing.Color.LightGray;
            this.Redacted.Controls.Add(this.lblUnlock);
            this.Redacted.Location = new System.Drawing.Point(0, 0);
            this.Redacted.Name = "Redacted";
            this.Redacted.Size = new System.Drawing.Size(312, 254);
            this.Redacted.TabIndex = 132;
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new System.Drawing.Point(0, 71);
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Size = new System.Drawing.Size(288, 46);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.tabcLoginType);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.bttnOK);
            this.panel1.Controls.Add(this.bttnCancel);
            this.panel1.Location = new System.Drawing.Point(0, 27);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(312, 225);
            this.panel1.TabIndex = 133;
            // 
            // tabcLoginType
            // 
            this.tabcLoginType.Controls.Add(this.tpMibemex);
            this.tabcLoginType.Controls.Add(this.tpWindows);
            this.tabcLoginType.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabcLoginType.Location = new System.Drawing.Point(3, 29);
            this.tabcLoginType.Name = "tabcLoginType";
            this.tabcLoginType.SelectedIndex = 0;
            this.tabcLoginType.Size = new System.Drawing.Size(306, 100);
            this.tabcLoginType.TabIndex = 134;
            this.tabcLoginType.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabcLoginType_DrawItem);
            this.tabcLoginType.SelectedIndexChanged += new System.EventHandler(this.tabcLoginType_SelectedIndexChanged);
            // 
            // tpMibemex
            // 
            this.tpMibemex.Controls.Add(this.pnlMibemexUser);
            this.tpMibemex.Location = new System.Drawing.Point(4, 22);
            this.tpMibemex.Name = "tpMibemex";
            this.tpMibemex.Padding = new System.Windows.Forms.Padding(3);
            this.tpMibemex.Size = new System.Drawing.Size(298, 74);
            this.tpMibemex.TabIndex = 0;
            this.tpMibemex.Text = "Mibemex Login";
            this.tpMibemex.UseVisualStyleBackColor = true;
            // 
            // pnlMibemexUser
            // 
            this.pnlMibemexUser.BackColor = System.Drawing.SystemColors.Control;
            this.pnlMibemexUser.Controls.Add(this.label3);
            this.pnlMibemexUser.Controls.Add(this.cbxUsers);
            this.pnlMibemexUser.Controls.Add(this.label2);
            this.pnlMibemexUser.Controls.Add(this.txtPassword);
            this.pnlMibemexUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMibemexUser.Location = new System.Drawing.Point(3, 3);
            this.pnlMibemexUser.Name = "pnlMibemexUser";
            this.pnlMibemexUser.Size = new System.Drawing.Size(292, 68);
            this.pnlMibemexUser.TabIndex = 132;
            // 
            // tpWindows
            // 
            this.tpWindows.Controls.Add(this.pnlADUser);
            this.tpWindows.Location = new System.Drawing.Point(4, 22);
            this.tpWindows.Name = "tpWindows";
            this.tpWindows.Padding = new System.Windows.Forms.Padding(3);
            this.tpWindows.Size = new System.Drawing.Size(298, 74);
            this.tpWindows.TabIndex = 1;
            this.tpWindows.Text = "Windows Login";
            this.tpWindows.UseVisualStyleBackColor = true;
            // 
            // pnlADUser
            // 
            this.pnlADUser.BackColor = System.Drawing.SystemColors.Control;
            this.pnlADUser.Controls.Add(this.txtADUser);
            this.pnlADUser.Controls.Add(this.lblADUser);
            this.pnlADUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlADUser.Location = new System.Drawing.Point(3, 3);
            this.pnlADUser.Name = "pnlADUser";
            this.pnlADUser.Size = new System.Drawing.Size(292, 68);
            this.pnlADUser.TabIndex = 133;
            // 
            // txtADUser
            // 
            this.txtADUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtADUser.Location = new System.Drawing.Point(85, 3);
            this.txtADUser.Name = "txtADUser";
            this.txtADUser.ReadOnly = true;
            this.txtADUser.Size = new System.Drawing.Size(200, 20);
            this.txtADUser.TabIndex = 5;
            // 
            // lblADUser
            // 
            this.lblADUser.AutoSize = true;
            this.lblADUser.ForeColor = System.Drawing.Color.Navy;
            this.lblADUser.Location = new System.Drawing.Point(5, 5);
            this.lblADUser.Name = "lblADUser";
            this.lblADUser.Size = new System.Drawing.Size(60, 13);
            this.lblADUser.TabIndex = 0;
            this.lblADUser.Text = "User Name";
            // 
            // clickBlocker
            // 
            this.clickBlocker.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clickBlocker.BackColor = System.Drawing.SystemColors.Control;
            this.clickBlocker.Location = new System.Drawing.Point(0, 0);
            this.clickBlocker.Name = "clickBlocker";
            this.clickBlocker.Size = new System.Drawing.Size(312, 254);
            this.clickBlocker.TabIndex = 133;
            // 
            // frmUserLogin
            // 
            this.AcceptButton = this.bttnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new System.Drawing.Size(312, 250);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.mnuUserLogin);
            this.Controls.Add(this.clickBlocker);
            this.Controls.Add(this.Redacted);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUserLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Login";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmUserLogin_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmUserLogin_FormClosed);
            this.Load += new System.EventHandler(this.frmUserLogin_Load);
            this.Shown += new System.EventHandler(this.frmUserLogin_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmUserLogin_KeyDown);
            this.mnuUserLogin.ResumeLayout(false);
            this.mnuUserLogin.PerformLayout();
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabcLoginType.ResumeLayout(false);
            this.tpMibemex.ResumeLayout(false);
            this.pnlMibemexUser.ResumeLayout(false);
            this.pnlMibemexUser.PerformLayout();
            this.tpWindows.ResumeLayout(false);
            this.pnlADUser.ResumeLayout(false);
            this.pnlADUser.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxUsers;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button bttnCancel;
        private System.Windows.Forms.Button bttnOK;
        private System.Windows.Forms.MenuStrip mnuUserLogin;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelp;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel clickBlocker;
        private System.Windows.Forms.ToolStripMenuItem connectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadConnectionFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem recentConnectionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem administratorPanelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiConnection;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiConnectionInformation;
        private System.Windows.Forms.ToolStripMenuItem tsmiAbout;
        private System.Windows.Forms.ToolStripMenuItem tsmiChangeSerialNumber;
        private System.Windows.Forms.TabControl tabcLoginType;
        private System.Windows.Forms.TabPage tpMibemex;
        private System.Windows.Forms.Panel pnlMibemexUser;
        private System.Windows.Forms.TabPage tpWindows;
        private System.Windows.Forms.Panel pnlADUser;
        private System.Windows.Forms.TextBox txtADUser;
        private System.Windows.Forms.Label lblADUser;
    }
}

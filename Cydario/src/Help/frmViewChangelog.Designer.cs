namespace Cydario.Help
{
	partial class frmViewChangelog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmViewChangelog));
			this.tabcLogs = new System.Windows.Forms.TabControl();
			this.gbxLinks = new System.Windows.Forms.GroupBox();
			this.lnkChangelog = new System.Windows.Forms.LinkLabel();
			this.lnkUpdates = new System.Windows.Forms.LinkLabel();
			this.lnkOverview = new System.Windows.Forms.LinkLabel();
			this.gbxChanges = new System.Windows.Forms.GroupBox();
			this.ttChangelog = new System.Windows.Forms.ToolTip(this.components);
			this.gbxLinks.SuspendLayout();
			this.gbxChanges.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabcLogs
			// 
			this.tabcLogs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabcLogs.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
			this.tabcLogs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tabcLogs.Location = new System.Drawing.Point(3, 16);
			this.tabcLogs.Name = "tabcLogs";
			this.tabcLogs.SelectedIndex = 0;
			this.tabcLogs.Size = new System.Drawing.Size(349, 286);
			this.tabcLogs.TabIndex = 0;
			this.tabcLogs.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabcLogs_DrawItem);
			// 
			// gbxLinks
			// 
			this.gbxLinks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gbxLinks.Controls.Add(this.lnkChangelog);
			this.gbxLinks.Controls.Add(this.lnkUpdates);
			this.gbxLinks.Controls.Add(this.lnkOverview);
			this.gbxLinks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbxLinks.ForeColor = System.Drawing.Color.Navy;
			this.gbxLinks.Location = new System.Drawing.Point(13, 13);
			this.gbxLinks.Name = "gbxLinks";
			this.gbxLinks.Size = new System.Drawing.Size(355, 93);
			this.gbxLinks.TabIndex = 1;
			this.gbxLinks.TabStop = false;
			this.gbxLinks.Text = "For more update information:";
			// 
			// lnkChangelog
			// 
			this.lnkChangelog.AutoSize = true;
			this.lnkChangelog.Location = new System.Drawing.Point(7, 66);
			this.lnkChangelog.Name = "lnkChangelog";
			this.lnkChangelog.Size = new System.Drawing.Size(100, 13);
			this.lnkChangelog.TabIndex = 2;
			this.lnkChangelog.TabStop = true;
			this.lnkChangelog.Text = "Changelog Page";
			this.ttChangelog.SetToolTip(this.lnkChangelog, "https://mibemex.example/changelog");
			this.lnkChangelog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkChangelog_LinkClicked);
			// 
			// lnkUpdates
			// 
			this.lnkUpdates.AutoSize = true;
			this.lnkUpdates.Location = new System.Drawing.Point(7, 43);
			this.lnkUpdates.Name = "lnkUpdates";
			this.lnkUpdates.Size = new System.Drawing.Size(87, 13);
			this.lnkUpdates.TabIndex = 1;
			this.lnkUpdates.TabStop = true;
			this.lnkUpdates.Text = "Updates Page";
			this.ttChangelog.SetToolTip(this.lnkUpdates, "https://mibemex.example/update");
			this.lnkUpdates.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkUpdates_LinkClicked);
			// 
			// lnkOverview
			// 
			this.lnkOverview.AutoSize = true;
			this.lnkOverview.Location = new System.Drawing.Point(7, 20);
			this.lnkOverview.Name = "lnkOverview";
			this.lnkOverview.Size = new System.Drawing.Size(128, 13);
			this.lnkOverview.TabIndex = 0;
			this.lnkOverview.TabStop = true;
			this.lnkOverview.Text = "Overview of Changes";
			this.ttChangelog.SetToolTip(this.lnkOverview, "https://mibemex.example/overview");
			this.lnkOverview.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkOverview_LinkClicked);
			// 
			// gbxChanges
			// 
			this.gbxChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gbxChanges.Controls.Add(this.tabcLogs);
			this.gbxChanges.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbxChanges.ForeColor = System.Drawing.Color.Navy;
			this.gbxChanges.Location = new System.Drawing.Point(13, 112);
			this.gbxChanges.Name = "gbxChanges";
			this.gbxChanges.Size = new System.Drawing.Size(355, 305);
			this.gbxChanges.TabIndex = 2;
			this.gbxChanges.TabStop = false;
			this.gbxChanges.Text = "Version History:";
			// 
			// ttChangelog
			// 
			this.ttChangelog.AutomaticDelay = 200;
			// 
			// frmViewChangelog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(380, 429);
			this.Controls.Add(this.gbxChanges);
			this.Controls.Add(this.gbxLinks);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximumSize = new System.Drawing.Size(1280, 5000);
			this.MinimumSize = new System.Drawing.Size(396, 39);
			this.Name = "frmViewChangelog";
			this.Text = "Mibemex Changelog";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmViewChangelog_FormClosed);
			this.gbxLinks.ResumeLayout(false);
			this.gbxLinks.PerformLayout();
			this.gbxChanges.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabcLogs;
		private System.Windows.Forms.GroupBox gbxLinks;
		private System.Windows.Forms.LinkLabel lnkOverview;
		private System.Windows.Forms.LinkLabel lnkUpdates;
		private System.Windows.Forms.LinkLabel lnkChangelog;
		private System.Windows.Forms.GroupBox gbxChanges;
		private System.Windows.Forms.ToolTip ttChangelog;
	}
}

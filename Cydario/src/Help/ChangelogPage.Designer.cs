namespace Cydario.Help
{
	partial class ChangelogPage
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tlpChangeData = new System.Windows.Forms.TableLayoutPanel();
			this.lblMibemexVersionHeader = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblReleaseDateHead = new System.Windows.Forms.Label();
			this.lblReleaseDate = new System.Windows.Forms.Label();
			this.lblProvidedVersionHead = new System.Windows.Forms.Label();
			this.lblProvided = new System.Windows.Forms.Label();
			this.lblChanges = new System.Windows.Forms.Label();
			this.lsvItems = new System.Windows.Forms.ListView();
			this.Item = new System.Windows.Forms.ColumnHeader();
			this.tlpChangeData.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlpChangeData
			// 
			this.tlpChangeData.ColumnCount = 2;
			this.tlpChangeData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 109F));
			this.tlpChangeData.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpChangeData.Controls.Add(this.lblMibemexVersionHeader, 0, 0);
			this.tlpChangeData.Controls.Add(this.lblVersion, 1, 0);
			this.tlpChangeData.Controls.Add(this.lblReleaseDateHead, 0, 1);
			this.tlpChangeData.Controls.Add(this.lblReleaseDate, 1, 1);
			this.tlpChangeData.Controls.Add(this.lblProvidedVersionHead, 0, 2);
			this.tlpChangeData.Controls.Add(this.lblProvided, 1, 2);
			this.tlpChangeData.Controls.Add(this.lblChanges, 0, 3);
			this.tlpChangeData.Controls.Add(this.lsvItems, 0, 4);
			this.tlpChangeData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpChangeData.Location = new System.Drawing.Point(0, 0);
			this.tlpChangeData.Name = "tlpChangeData";
			this.tlpChangeData.RowCount = 5;
			this.tlpChangeData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tlpChangeData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tlpChangeData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tlpChangeData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tlpChangeData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpChangeData.Size = new System.Drawing.Size(297, 317);
			this.tlpChangeData.TabIndex = 0;
			// 
			// lblMibemexVersionHeader
			// 
			this.lblMibemexVersionHeader.AutoSize = true;
			this.lblMibemexVersionHeader.Location = new System.Drawing.Point(3, 5);
			this.lblMibemexVersionHeader.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.lblMibemexVersionHeader.Name = "lblMibemexVersionHeader";
			this.lblMibemexVersionHeader.Size = new System.Drawing.Size(94, 13);
			this.lblMibemexVersionHeader.TabIndex = 0;
			this.lblMibemexVersionHeader.Text = "Mibemex Version:";
			this.lblMibemexVersionHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new System.Drawing.Point(112, 5);
			this.lblVersion.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(50, 13);
			this.lblVersion.TabIndex = 1;
			this.lblVersion.Text = "{Version}";
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblReleaseDateHead
			// 
			this.lblReleaseDateHead.AutoSize = true;
			this.lblReleaseDateHead.Location = new System.Drawing.Point(3, 35);
			this.lblReleaseDateHead.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.lblReleaseDateHead.Name = "lblReleaseDateHead";
			this.lblReleaseDateHead.Size = new System.Drawing.Size(75, 13);
			this.lblReleaseDateHead.TabIndex = 2;
			this.lblReleaseDateHead.Text = "Release Date:";
			this.lblReleaseDateHead.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblReleaseDate
			// 
			this.lblReleaseDate.AutoSize = true;
			this.lblReleaseDate.Location = new System.Drawing.Point(112, 35);
			this.lblReleaseDate.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.lblReleaseDate.Name = "lblReleaseDate";
			this.lblReleaseDate.Size = new System.Drawing.Size(38, 13);
			this.lblReleaseDate.TabIndex = 3;
			this.lblReleaseDate.Text = "{Date}";
			this.lblReleaseDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblProvidedVersionHead
			// 
			this.lblProvidedVersionHead.AutoSize = true;
			this.lblProvidedVersionHead.Location = new System.Drawing.Point(3, 65);
			this.lblProvidedVersionHead.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.lblProvidedVersionHead.Name = "lblProvidedVersionHead";
			this.lblProvidedVersionHead.Size = new System.Drawing.Size(90, 13);
			this.lblProvidedVersionHead.TabIndex = 4;
			this.lblProvidedVersionHead.Text = "Provided Version:";
			this.lblProvidedVersionHead.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblProvided
			// 
			this.lblProvided.AutoSize = true;
			this.lblProvided.Location = new System.Drawing.Point(112, 65);
			this.lblProvided.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.lblProvided.Name = "lblProvided";
			this.lblProvided.Size = new System.Drawing.Size(57, 13);
			this.lblProvided.TabIndex = 5;
			this.lblProvided.Text = "{Provided}";
			this.lblProvided.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblChanges
			// 
			this.lblChanges.AutoSize = true;
			this.lblChanges.Location = new System.Drawing.Point(3, 95);
			this.lblChanges.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
			this.lblChanges.Name = "lblChanges";
			this.lblChanges.Size = new System.Drawing.Size(52, 13);
			this.lblChanges.TabIndex = 6;
			this.lblChanges.Text = "Changes:";
			this.lblChanges.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lsvItems
			// 
			this.lsvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Item});
			this.tlpChangeData.SetColumnSpan(this.lsvItems, 2);
			this.lsvItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lsvItems.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lsvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lsvItems.HideSelection = false;
			this.lsvItems.Location = new System.Drawing.Point(3, 123);
			this.lsvItems.Name = "lsvItems";
			this.lsvItems.ShowItemToolTips = true;
			this.lsvItems.Size = new System.Drawing.Size(291, 191);
			this.lsvItems.TabIndex = 7;
			this.lsvItems.UseCompatibleStateImageBehavior = false;
			this.lsvItems.View = System.Windows.Forms.View.Details;
			this.lsvItems.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lsvItems_ItemSelectionChanged);
			// 
			// ChangelogPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tlpChangeData);
			this.Name = "ChangelogPage";
			this.Size = new System.Drawing.Size(297, 317);
			this.tlpChangeData.ResumeLayout(false);
			this.tlpChangeData.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel tlpChangeData;
		private System.Windows.Forms.Label lblMibemexVersionHeader;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblReleaseDateHead;
		private System.Windows.Forms.Label lblReleaseDate;
		private System.Windows.Forms.Label lblProvidedVersionHead;
		private System.Windows.Forms.Label lblProvided;
		private System.Windows.Forms.Label lblChanges;
		private System.Windows.Forms.ListView lsvItems;
		private System.Windows.Forms.ColumnHeader Item;
	}
}

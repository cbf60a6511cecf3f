/*
 * A fixed-size dialog shows two stacked, accordion-style sections, each a clickable title bar
 * above a read-only multiline description. Clicking any part of a title bar expands that section
 * to its title height plus the description height recorded at load. The same click collapses the
 * other section to its title bar and sets the container to their sum. The shown section has its
 * title-row text box enabled and the other disabled. Most handlers set SelectionLength to 0 and
 * call the user32 HideCaret, so the read-only boxes show no selection or caret after load, paint,
 * focus or mouse input.
 */
#region Namespaces

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

#endregion

namespace Cydario.iHelp
{
	///
	/// <summary>
	///    This form displays the current code set data information.
	/// </summary>
 	public class frmDataVersion : System.Windows.Forms.Form
	{
		#region Variable Declarations

		private	System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Panel pnlDataContainer;
		private System.Windows.Forms.Panel pnlCPT;
		private System.Windows.Forms.Panel pnlCPTDescription;
		private System.Windows.Forms.TextBox txtCPTDescription;
		private System.Windows.Forms.Panel pnlCPTTitle;
		private System.Windows.Forms.TextBox txtCPTTitle;
		private System.Windows.Forms.Label lblCPTTitle;
		private System.Windows.Forms.Panel pnlICD9;
		private System.Windows.Forms.Panel pnlICD9Description;
		private System.Windows.Forms.TextBox txtICD9Description;
		private System.Windows.Forms.Panel pnlICD9Title;
		private System.Windows.Forms.TextBox txtICD9Date;
		private System.Windows.Forms.Label lblICD9Title;

		/// <summary>
		/// Full heights of the two description panels, captured once at load; the click handlers
		/// add them to a title height to restore an expanded section.
		/// </summary>
		private int	int_CPTDescriptionHeight;
		private int	int_ICD9DescriptionHeight;
		
		#endregion Variable Declarations

		#region Code and Routines
		#region Constructors and Event Handlers

        /// <summary>
        /// Initialize component.
        /// </summary>
		public frmDataVersion()
		{
			InitializeComponent();
		}

        ///
		/// <summary>
		///    Initialize the form: set the code set titles, record the description
        ///    panel heights and set the enabled state of the date text boxes.
		/// </summary>
		/// <param name="sender">Object</param>
        /// <param name="e">Event.</param>
        private void frmDataVersion_Load(object sender, System.EventArgs e)
        {
			// Set ICD-9 title
			//
			lblICD9Title.Text = "ICD - CM Volume 1";

			// Set CPT title
			//
			lblCPTTitle.Text = "CPT®";

			//
			// Initialize resize constant height
			//
			int_CPTDescriptionHeight  = pnlCPTDescription.Height;
			// Must be read before any click: the description panels are Fill-docked, so once a
			// section collapses to its title bar its description panel shrinks and its Height no
			// longer gives the expanded size. With the designer sizes this records 82 and 129.
			int_ICD9DescriptionHeight = pnlICD9Description.Height;

			//
			// Disable the CPT date box and enable the ICD-9 date box
			//
			txtCPTTitle.Enabled = false;
			// At load the ICD-9 section is the tall one, so its title-row box is enabled and the
			// CPT one disabled, matching what the click handlers do.
			txtICD9Date.Enabled = true;
			txtICD9Date.SelectionLength = 0;
        }

        ///
		/// <summary>
		///    Displays the ICD-9 code set meta data( title and description ).
		/// </summary>
		/// <param name="sender">Object</param>
        /// <param name="e">Event.</param>
        private void pnlICD9Title_Click(object sender, System.EventArgs e)
        {
			//
			// Resize panel heights( two panels, one container )
			//
			pnlICD9.Height = pnlICD9Title.Height + int_ICD9DescriptionHeight;
			// With the designer sizes pnlICD9 becomes 25 + 129 = 154 and pnlCPT collapses to its
			// 25-pixel title, so the container shrinks to 179; the form itself keeps its size.
			pnlCPT.Height  = pnlCPTTitle.Height;
			pnlDataContainer.Height = pnlCPT.Height + pnlICD9.Height;

			// Selection is cleared in all four boxes, not just the ones in this section.
			txtCPTTitle.Enabled = false;
			txtICD9Date.Enabled = true;
			txtICD9Date.SelectionLength = 0;
			txtCPTTitle.SelectionLength = 0;
			txtICD9Description.SelectionLength = 0;
			txtCPTDescription.SelectionLength = 0;
        }

        ///
		/// <summary>
		///    Displays the CPT code set meta data( title and description ).
		/// </summary>
		/// <param name="sender">Object</param>
        /// <param name="e">Event.</param>
        private void pnlCPTTitle_Click(object sender, System.EventArgs e)
        {
			//
			// Resize panel heights( two panels, one container )
			//
			pnlCPT.Height  = pnlCPTTitle.Height + int_CPTDescriptionHeight;
			// Mirror of the ICD-9 case: pnlCPT becomes 25 + 82 = 107, pnlICD9 collapses to 25, and
			// the container becomes 132.
			pnlICD9.Height = pnlICD9Title.Height;
			pnlDataContainer.Height = pnlCPT.Height + pnlICD9.Height;

			// The reverse of load: the CPT title-row box is enabled and the ICD-9 one disabled.
			txtCPTTitle.Enabled = true;
			txtICD9Date.Enabled = false;
			txtICD9Date.SelectionLength = 0;
			txtCPTTitle.SelectionLength = 0;
			txtICD9Description.SelectionLength = 0;
			txtCPTDescription.SelectionLength = 0;
        }

		private void frmDataVersion_Shown(object sender, System.EventArgs e)
		{
			// Window handles exist once the form is shown, so this hides the carets for the first
			// display before any mouse or focus event.
			HideCaret(txtICD9Date.Handle);
			HideCaret(txtCPTTitle.Handle);
			HideCaret(txtICD9Description.Handle);
			HideCaret(txtCPTDescription.Handle);
		}

		private void frmDataVersion_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Runs on every repaint of the form, clearing again any selection or caret that focus
			// or clicks have produced.
			txtICD9Date.SelectionLength			= 0;
			txtCPTTitle.SelectionLength			= 0;
			txtICD9Description.SelectionLength	= 0;
			txtCPTDescription.SelectionLength	= 0;

			HideCaret(txtICD9Date.Handle);
			HideCaret(txtCPTTitle.Handle);
			HideCaret(txtICD9Description.Handle);
			HideCaret(txtCPTDescription.Handle);
		}

		private void txtICD9Date_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// MouseUp clears whatever selection a drag made; the matching MouseDown handlers only
			// hide the caret.
			txtICD9Date.SelectionLength = 0;
			HideCaret(txtICD9Date.Handle);
		}

		private void txtICD9Date_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			HideCaret(txtICD9Date.Handle);
		}

		private void txtCPTTitle_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			txtCPTTitle.SelectionLength = 0;
			HideCaret(txtCPTTitle.Handle);
		}

		private void txtCPTTitle_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			HideCaret(txtCPTTitle.Handle);
		}

		private void txtICD9Description_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			txtICD9Description.SelectionLength = 0;
			HideCaret(txtICD9Description.Handle);
		}

		private void txtICD9Description_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			HideCaret(txtICD9Description.Handle);
		}

		private void txtCPTDescription_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			txtCPTDescription.SelectionLength = 0;
			HideCaret(txtCPTDescription.Handle);
		}

		private void txtCPTDescription_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			HideCaret(txtCPTDescription.Handle);
		}

		private void txtICD9Description_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Clearing on each move keeps a drag from highlighting text in the multiline
			// description boxes while the button is held.
			txtICD9Description.SelectionLength = 0;
		}

		private void txtCPTDescription_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			txtCPTDescription.SelectionLength = 0;
		}

		private void TextBox_GotFocus(object sender, System.EventArgs e)
		{
			TextBox Obj;
			
			// Shared GotFocus handler for all four text boxes; the cast throws
			// InvalidCastException if it is ever wired to a control that is not a TextBox.
			Obj = (TextBox)sender;
			Obj.SelectionLength = 0;
			HideCaret(Obj.Handle);
		}

		/// <summary>
		/// Win32 caret functions from user32.dll, each taking the window handle of a text box.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern long ShowCaret(IntPtr hwnd);
		[DllImport("user32.dll")]
		public static extern long HideCaret(IntPtr hwnd);

		#endregion Constructors and Event Handlers

		#region Cleanup

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only when called from Dispose(), not from the
			// finalizer; the base call runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion Cleanup

		#endregion Code and Routines

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDataVersion));
            this.pnlDataContainer = new System.Windows.Forms.Panel();
            this.pnlCPT = new System.Windows.Forms.Panel();
            this.pnlCPTDescription = new System.Windows.Forms.Panel();
            this.txtCPTDescription = new System.Windows.Forms.TextBox();
            this.pnlCPTTitle = new System.Windows.Forms.Panel();
            this.txtCPTTitle = new System.Windows.Forms.TextBox();
            this.lblCPTTitle = new System.Windows.Forms.Label();
            this.pnlICD9 = new System.Windows.Forms.Panel();
            this.pnlICD9Description = new System.Windows.Forms.Panel();
            this.txtICD9Description = new System.Windows.Forms.TextBox();
            this.pnlICD9Title = new System.Windows.Forms.Panel();
            this.txtICD9Date = new System.Windows.Forms.TextBox();
            this.lblICD9Title = new System.Windows.Forms.Label();
            this.pnlDataContainer.SuspendLayout();
            this.pnlCPT.SuspendLayout();
            this.pnlCPTDescription.SuspendLayout();
            this.pnlCPTTitle.SuspendLayout();
            this.pnlICD9.SuspendLayout();
            this.pnlICD9Description.SuspendLayout();
            this.pnlICD9Title.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDataContainer
            // 
            this.pnlDataContainer.Controls.Add(this.pnlCPT);
            this.pnlDataContainer.Controls.Add(this.pnlICD9);
            this.pnlDataContainer.Location = new System.Drawing.Point(13, 12);
            this.pnlDataContainer.Name = "pnlDataContainer";
            this.pnlDataContainer.Size = new System.Drawing.Size(396, 180);
            this.pnlDataContainer.TabIndex = 1;
            // 
            // pnlCPT
            // 
            this.pnlCPT.Controls.Add(this.pnlCPTDescription);
            this.pnlCPT.Controls.Add(this.pnlCPTTitle);
            this.pnlCPT.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCPT.Location = new System.Drawing.Point(0, 154);
            this.pnlCPT.Name = "pnlCPT";
            this.pnlCPT.Size = new System.Drawing.Size(396, 107);
            this.pnlCPT.TabIndex = 2;
            // 
            // pnlCPTDescription
            // 
            this.pnlCPTDescription.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlCPTDescription.Controls.Add(this.txtCPTDescription);
            this.pnlCPTDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCPTDescription.Location = new System.Drawing.Point(0, 25);
            this.pnlCPTDescription.Name = "pnlCPTDescription";
            this.pnlCPTDescription.Size = new System.Drawing.Size(396, 82);
            this.pnlCPTDescription.TabIndex = 1;
            // 
            // txtCPTDescription
            // 
            this.txtCPTDescription.BackColor = System.Drawing.Color.White;
            this.txtCPTDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtCPTDescription.Location = new System.Drawing.Point(10, 9);
            this.txtCPTDescription.Multiline = true;
            this.txtCPTDescription.Name = "txtCPTDescription";
            this.txtCPTDescription.ReadOnly = true;
            this.txtCPTDescription.Size = new System.Drawing.Size(379, 63);
            this.txtCPTDescription.TabIndex = 0;
            this.txtCPTDescription.Text = resources.GetString("txtCPTDescription.Text");
            this.txtCPTDescription.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtCPTDescription.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtCPTDescription_MouseDown);
            this.txtCPTDescription.MouseMove += new System.Windows.Forms.MouseEventHandler(this.txtCPTDescription_MouseMove);
            this.txtCPTDescription.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtCPTDescription_MouseUp);
            // 
            // pnlCPTTitle
            // 
            this.pnlCPTTitle.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlCPTTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlCPTTitle.Controls.Add(this.txtCPTTitle);
            this.pnlCPTTitle.Controls.Add(this.lblCPTTitle);
            this.pnlCPTTitle.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlCPTTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCPTTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlCPTTitle.Name = "pnlCPTTitle";
            this.pnlCPTTitle.Size = new System.Drawing.Size(396, 25);
            this.pnlCPTTitle.TabIndex = 0;
            this.pnlCPTTitle.Click += new System.EventHandler(this.pnlCPTTitle_Click);
            // 
            // txtCPTTitle
            // 
            this.txtCPTTitle.BackColor = System.Drawing.Color.White;
            this.txtCPTTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtCPTTitle.Enabled = false;
            this.txtCPTTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtCPTTitle.ForeColor = System.Drawing.Color.Navy;
            this.txtCPTTitle.Location = new System.Drawing.Point(241, 1);
            this.txtCPTTitle.Name = "txtCPTTitle";
            this.txtCPTTitle.ReadOnly = true;
            this.txtCPTTitle.Size = new System.Drawing.Size(148, 20);
            this.txtCPTTitle.TabIndex = 1;
            this.txtCPTTitle.Text = "January 1, 2026";
            this.txtCPTTitle.Click += new System.EventHandler(this.pnlCPTTitle_Click);
            this.txtCPTTitle.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtCPTTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtCPTTitle_MouseDown);
            this.txtCPTTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtCPTTitle_MouseUp);
            // 
            // lblCPTTitle
            // 
            this.lblCPTTitle.AutoSize = true;
            this.lblCPTTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.lblCPTTitle.ForeColor = System.Drawing.Color.Maroon;
            this.lblCPTTitle.Location = new System.Drawing.Point(20, 3);
            this.lblCPTTitle.Name = "lblCPTTitle";
            this.lblCPTTitle.Size = new System.Drawing.Size(73, 15);
            this.lblCPTTitle.TabIndex = 0;
            this.lblCPTTitle.Text = "CPT Label";
            this.lblCPTTitle.Click += new System.EventHandler(this.pnlCPTTitle_Click);
            // 
            // pnlICD9
            // 
            this.pnlICD9.Controls.Add(this.pnlICD9Description);
            this.pnlICD9.Controls.Add(this.pnlICD9Title);
            this.pnlICD9.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlICD9.Location = new System.Drawing.Point(0, 0);
            this.pnlICD9.Name = "pnlICD9";
            this.pnlICD9.Size = new System.Drawing.Size(396, 154);
            this.pnlICD9.TabIndex = 1;
            // 
            // pnlICD9Description
            // 
            this.pnlICD9Description.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlICD9Description.Controls.Add(this.txtICD9Description);
            this.pnlICD9Description.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlICD9Description.Location = new System.Drawing.Point(0, 25);
            this.pnlICD9Description.Name = "pnlICD9Description";
            this.pnlICD9Description.Size = new System.Drawing.Size(396, 129);
            this.pnlICD9Description.TabIndex = 1;
            // 
            // txtICD9Description
            // 
            this.txtICD9Description.BackColor = System.Drawing.Color.White;
            this.txtICD9Description.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtICD9Description.Location = new System.Drawing.Point(10, 6);
            this.txtICD9Description.Multiline = true;
            this.txtICD9Description.Name = "txtICD9Description";
            this.txtICD9Description.ReadOnly = true;
            this.txtICD9Description.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtICD9Description.Size = new System.Drawing.Size(379, 113);
            this.txtICD9Description.TabIndex = 0;
            this.txtICD9Description.Text = resources.GetString("txtICD9Description.Text");
            this.txtICD9Description.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtICD9Description.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtICD9Description_MouseDown);
            this.txtICD9Description.MouseMove += new System.Windows.Forms.MouseEventHandler(this.txtICD9Description_MouseMove);
            this.txtICD9Description.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtICD9Description_MouseUp);
            // 
            // pnlICD9Title
            // 
            this.pnlICD9Title.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlICD9Title.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlICD9Title.Controls.Add(this.txtICD9Date);
            this.pnlICD9Title.Controls.Add(this.lblICD9Title);
            this.pnlICD9Title.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pnlICD9Title.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlICD9Title.Location = new System.Drawing.Point(0, 0);
            this.pnlICD9Title.Name = "pnlICD9Title";
            this.pnlICD9Title.Size = new System.Drawing.Size(396, 25);
            this.pnlICD9Title.TabIndex = 0;
            this.pnlICD9Title.Click += new System.EventHandler(this.pnlICD9Title_Click);
            // 
            // txtICD9Date
            // 
            this.txtICD9Date.BackColor = System.Drawing.Color.White;
            this.txtICD9Date.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtICD9Date.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtICD9Date.ForeColor = System.Drawing.Color.Navy;
            this.txtICD9Date.Location = new System.Drawing.Point(241, 1);
            this.txtICD9Date.Name = "txtICD9Date";
            this.txtICD9Date.ReadOnly = true;
            this.txtICD9Date.Size = new System.Drawing.Size(148, 20);
            this.txtICD9Date.TabIndex = 2;
            this.txtICD9Date.Text = "October 1, 2025";
            this.txtICD9Date.Click += new System.EventHandler(this.pnlICD9Title_Click);
            this.txtICD9Date.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            this.txtICD9Date.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtICD9Date_MouseDown);
            this.txtICD9Date.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtICD9Date_MouseUp);
            // 
            // lblICD9Title
            // 
            this.lblICD9Title.AutoSize = true;
            this.lblICD9Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.lblICD9Title.ForeColor = System.Drawing.Color.Maroon;
            this.lblICD9Title.Location = new System.Drawing.Point(20, 3);
            this.lblICD9Title.Name = "lblICD9Title";
            this.lblICD9Title.Size = new System.Drawing.Size(83, 15);
            this.lblICD9Title.TabIndex = 1;
            this.lblICD9Title.Text = "ICD-9 Label";
            this.lblICD9Title.Click += new System.EventHandler(this.pnlICD9Title_Click);
            // 
            // frmDataVersion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(422, 203);
            this.Controls.Add(this.pnlDataContainer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDataVersion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Current Data Information";
            this.Load += new System.EventHandler(this.frmDataVersion_Load);
            this.Shown += new System.EventHandler(this.frmDataVersion_Shown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmDataVersion_Paint);
            this.pnlDataContainer.ResumeLayout(false);
            this.pnlCPT.ResumeLayout(false);
            this.pnlCPTDescription.ResumeLayout(false);
            this.pnlCPTDescription.PerformLayout();
            this.pnlCPTTitle.ResumeLayout(false);
            this.pnlCPTTitle.PerformLayout();
            this.pnlICD9.ResumeLayout(false);
            this.pnlICD9Description.ResumeLayout(false);
            this.pnlICD9Description.PerformLayout();
            this.pnlICD9Title.ResumeLayout(false);
            this.pnlICD9Title.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code
	}
}

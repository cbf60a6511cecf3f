/*
 * Shows one history entry as a checkbox, a drop-down list of string values and a bold label, and
 * keeps the checkbox and the selection in step. The selected item's text is the value: index 0
 * counts as unchecked and any higher index as checked. User picks, checkbox clicks and intValue
 * writes that move the index all reach the Value setter, which raises ValueChanged. SetTag
 * attaches a HistoryTag holding an empty visit-history record and the caller's property-change
 * handler.
 */
using Mibemex.DataAccess.Office.VisitHistory;
using Mibemex.DataAccess.Provided.HistoryElements;
using Mibemex.UIControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cydario.History
{
    public class ctrlHPI : UserControl
    {
        /// <summary>
        /// Also raised by cbxValue_CheckedChanged around its own index changes, so that handler,
        /// not the selection handler, decides when Value is set.
        /// </summary>
        private bool isSet = false;
        private IContainer components = null;
        private CheckBox cbxValue;
        private Label lblText;
        private ComboBox cboValue;
        private TableLayoutPanel tlpElement;

        /// <summary>
        /// Raised only from the Value setter, with null event arguments, so handlers get no data in
        /// e and must use sender.
        /// </summary>
        public event EventHandler ValueChanged;

        public ctrlHPI()
        {
            this.InitializeComponent();
        }

        [Description("The items in the ComboBox.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public ComboBox.ObjectCollection Items => cboValue.Items;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public bool UseCheck
        {
            // Reads the checkbox's Visible, which in Windows Forms is also false while this
            // control or a parent is hidden, so the getter can return false after true was set.
            get { return cbxValue.Visible; }
            set { cbxValue.Visible = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public override string Text
        {
            get { return lblText.Text; }
            set { lblText.Text = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public int ElementID { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public string Value
        {
            get 
            {
                return cboValue.SelectedItem?.ToString() ?? "";
            }
            set 
            {
                // isSet stops cboValue_SelectedIndexChanged from calling back into this setter
                // while the selection is being changed here. ValueChanged is raised on every set,
                // even if the selection stays the same.
                isSet = true;
                cboValue.SelectedItem = value ?? ""; 
                isSet = false;
                ValueChanged?.Invoke(this, null);
            }
        }
        
        public int intValue
        {
            get
            {
                // Strips "+" so "+2" reads as 2. Empty or non-numeric text reads as 0.
                if (int.TryParse(Value?.Replace("+", "") ?? "0", out int n))
                    return n;

                return 0;
            }
            // Takes an item index, not a parsed value, clamped to 0..ItemCount-1. With items "0",
            // "+1", "+2", setting 5 selects index 2, which reads back as 2.
            set
            {
                int minIndx = 0;
                int maxIndx = ItemCount - 1;
                int newIndx;

                if (value < 0)
                    newIndx = minIndx;
                else if (value > maxIndx)
                    newIndx = maxIndx;
                else
                    newIndx = value;

                // A changed index fires cboValue_SelectedIndexChanged with isSet false, so the new
                // item goes through Value and ValueChanged is raised.
                cboValue.SelectedIndex = newIndx;
            }
        }

        public int ItemCount => cboValue.Items.Count;

        /// <summary>
        /// The record's HistoryItemID and the tag's ID both come from ElementData.HistoryElementID.
        /// </summary>
        public void SetTag(clsHistoryElementsData ElementData, frmMain frm_Main, PropertyChangedEventHandler handler)
        {
            HistoryTag tag = new HistoryTag()
            {
                ID = ElementData.HistoryElementID
            };
            // Element 42 gets no ElementName; every other ID copies the element text.
            if (ElementData.HistoryElementID != 42)
                tag.ElementName = ElementData.Element;
            tag.Owner = this;
            tag.frm_Main = frm_Main;
            tag.HistoryType = "HPI";
            // The record starts with no value and no visit.
            tag.Data = new clsVisitHistoryData { HistoryItemID = ElementData.HistoryElementID, HistoryElementValue = null, VisitID = null };

            Tag = tag;
            tag.PropertyChanged += handler;
        }

        private void cboValue_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Needed because cboValue uses owner-draw mode and does not paint its own items.
            clsComboBoxDrawing.ComboBoxWithString_DrawItem(sender, e);
        }

        private void cbxValue_CheckedChanged(object sender, EventArgs e)
        {
            // With items "0", "+1", "+2": checking while on "0" selects "+1"; unchecking while on
            // "+2" selects "0".
            bool cboGT0 = cboValue.SelectedIndex > 0;

            // Checking with nothing above index 0 selected moves to index 1, but only when there
            // is more than one item. Unchecking resets to index 0.
            if (cbxValue.Checked && !cboGT0)
            {
                if (cboValue.Items.Count > 1)
                {
                    isSet = true;
                    cboValue.SelectedIndex = 1;
                    isSet = false;
                }
            }
            else if (!cbxValue.Checked & cboGT0)
            {
                isSet = true;
                cboValue.SelectedIndex = 0;
                isSet = false;
            }

            // Runs in every case, so ValueChanged fires even when the click moved nothing, such as
            // checking with a single item.
            Value = cboValue.SelectedItem?.ToString();
        }

        private void cboValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A user pick goes through the Value setter so ValueChanged fires. The checkbox then
            // follows the selection: index 0 counts as unchecked.
            if (!isSet) { Value = cboValue.SelectedItem?.ToString() ?? ""; }
            // After an index change made by cbxValue_CheckedChanged this assignment already
            // matches the checkbox, so it triggers no second CheckedChanged.
            cbxValue.Checked = cboValue.SelectedIndex > 0;
        }
        
        private void control_MouseEnter(object sender, EventArgs e)
        {
            // Raises the control's own MouseEnter when the pointer enters a child control.
            base.OnMouseEnter(e);
        }

        private void control_MouseLeave(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The child controls are released by base.Dispose, which disposes everything in
            // Controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out one row: checkbox in a 23-pixel column, combo box in a 53-pixel column, label
        /// in the remaining width; the combo box is an owner-drawn drop-down list, so only listed
        /// items can be selected.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbxValue = new CheckBox();
            this.lblText = new Label();
            this.cboValue = new ComboBox();
            this.tlpElement = new TableLayoutPanel();
            this.tlpElement.SuspendLayout();
            this.SuspendLayout();

            this.cbxValue.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.cbxValue.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbxValue.Location = new System.Drawing.Point(0, 3);
            this.cbxValue.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.cbxValue.Name = "cbxValue";
            this.cbxValue.Size = new System.Drawing.Size(15, 22);
            this.cbxValue.TabIndex = 1;
            this.cbxValue.Tag = "5";
            this.cbxValue.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.cbxValue.UseVisualStyleBackColor = true;
            this.cbxValue.CheckedChanged += new System.EventHandler(this.cbxValue_CheckedChanged);
            this.cbxValue.MouseEnter += new System.EventHandler(this.control_MouseEnter);
            this.cbxValue.MouseLeave += new System.EventHandler(this.control_MouseLeave);
            
            this.lblText.AutoSize = true;
            this.lblText.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblText.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblText.ForeColor = Color.Navy;
            this.lblText.Location = new Point(79, 7);
            this.lblText.Margin = new Padding(3, 7, 3, 0);
            this.lblText.Name = "lblText";
            this.lblText.Size = new Size(45, 21);
            this.lblText.TabIndex = 10;
            this.lblText.Text = "lblText";
            this.lblText.MouseEnter += new System.EventHandler(this.control_MouseEnter);
            this.lblText.MouseLeave += new System.EventHandler(this.control_MouseLeave);
            
            this.cboValue.BackColor = System.Drawing.SystemColors.Window;
            this.cboValue.Dock = System.Windows.Forms.DockStyle.Left;
            this.cboValue.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboValue.FormattingEnabled = true;
            this.cboValue.Location = new System.Drawing.Point(26, 3);
            this.cboValue.Name = "cboValue";
            this.cboValue.Size = new System.Drawing.Size(44, 21);
            this.cboValue.TabIndex = 2;
            this.cboValue.Tag = 5;
            this.cboValue.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboValue_DrawItem);
            this.cboValue.SelectedIndexChanged += new System.EventHandler(this.cboValue_SelectedIndexChanged);
            this.cboValue.MouseEnter += new System.EventHandler(this.control_MouseEnter);
            this.cboValue.MouseLeave += new System.EventHandler(this.control_MouseLeave);
            
            this.tlpElement.BackColor = Color.Transparent;
            this.tlpElement.ColumnCount = 3;
            this.tlpElement.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 23F));
            this.tlpElement.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 53F));
            this.tlpElement.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpElement.Controls.Add(this.cbxValue, 0, 0);
            this.tlpElement.Controls.Add(this.cboValue, 1, 0);
            this.tlpElement.Controls.Add(this.lblText, 2, 0);
            this.tlpElement.Dock = DockStyle.Fill;
            this.tlpElement.Location = new Point(0, 0);
            this.tlpElement.Margin = new Padding(0);
            this.tlpElement.Name = "tlpElement";
            this.tlpElement.RowCount = 1;
            this.tlpElement.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpElement.Size = new Size(200, 28);
            this.tlpElement.TabIndex = 11;
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = Color.Gainsboro;
            this.Controls.Add(this.tlpElement);
            this.Margin = new Padding(0);
            this.Name = "ctrlHPI";
            this.Size = new System.Drawing.Size(200, 28);
            this.tlpElement.ResumeLayout(false);
            this.tlpElement.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

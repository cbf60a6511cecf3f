/*
 * Shows one question with Y and N buttons docked at its right. A click only raises Yes_Click or
 * No_Click. The owner answers by setting IsYes, IsNo or isNull, which move the maroon highlight
 * and the three state flags together. QuestionEnabled turns both buttons off and clears the
 * answer, and the row's height follows the wrapped question text.
 */
using Mibemex.DataAccess.Office.MedicalNecessity;
using Cydario;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex.Business.End
{
    /// <summary>
    /// One yes/no question row. The setters keep exactly one of IsYes, IsNo and isNull true.
    /// Assigning false to any of them does nothing.
    /// </summary>
    public class ctrlEndQuestion : UserControl
    {
        public event ButtonNoClick No_Click;

        public event ButtonYesClick Yes_Click;

        /// <summary>
        /// All three start false, so a new row reports no state until one of the setters runs.
        /// </summary>
        private bool _isNull;
        private bool _isNo;
        private bool _isYes;
        /// <summary>
        /// Kept apart from the buttons' own Enabled; see the getter.
        /// </summary>
        private bool questionEnabled = true;

        public clsVisitMedicalNecessityData Data;

        private System.ComponentModel.IContainer components;
        private Panel pnlNo;
        private Panel pnlYes;
        private Button bttnNo;
        private Button bttnYes;
        private Label lblQuestion;

        public ctrlEndQuestion()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replays a saved answer by raising the click event instead of setting state directly. The
        /// owner's handler therefore applies the answer the same way as for a real click.
        /// </summary>
        public void LoadQuestion(bool _IsYes)
        {
            // A yes is replayed only while Y is enabled. In every other case the N branch runs if
            // N is enabled, so a row with both buttons disabled raises nothing.
            if (_IsYes && bttnYes.Enabled)
            {
                bttnYes_Click(bttnYes, EventArgs.Empty);
            }
            else if (bttnNo.Enabled)
            {
                bttnNo_Click(bttnNo, EventArgs.Empty);
            }
        }

        public bool IsYes
        {
            get
            {
                return _isYes;
            }
            set
            {
                // Only true is acted on. The other flags are cleared directly, so setting IsYes
                // never runs the IsNo or isNull setters.
                if (value)
                {
                    HighlightButton(bttnYes);
                    RemoveHighlightButton(bttnNo);
                    bttnNo.ForeColor = Control.DefaultForeColor;
                    bttnNo.BackColor = Control.DefaultBackColor;
                    bttnNo.UseVisualStyleBackColor = true;
                    _isYes = true;
                    _isNo = false;
                    _isNull = false;
                }
            }
        }

        public bool IsNo
        {
            get
            {
                return _isNo;
            }
            set
            {
                if (value)
                {
                    HighlightButton(bttnNo);
                    RemoveHighlightButton(bttnYes);
                    bttnYes.ForeColor = Control.DefaultForeColor;
                    bttnYes.BackColor = Control.DefaultBackColor;
                    bttnYes.UseVisualStyleBackColor = true;
                    _isYes = false;
                    _isNo = true;
                    _isNull = false;
                }
            }
        }

        public bool isNull
        {
            get
            {
                return _isNull;
            }
            set
            {
                // Both highlights are removed, leaving the buttons in their standard look.
                if (value)
                {
                    RemoveHighlightButton(bttnNo);
                    RemoveHighlightButton(bttnYes);
                    _isYes = false;
                    _isNo = false;
                    _isNull = true;
                }
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("foobar")]
        public string Question
        {
            get
            {
                return lblQuestion.Text;
            }
            set
            {
                lblQuestion.Text = value;
            }
        }

        public int QuestionNumber { get; set; }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("foobar")]
        public bool QuestionEnabled
        {
            get
            {
                // True only when both buttons were enabled (their own state: under Mono a modal
                // dialog disables the windows behind it, and Enabled reads that too).
                return questionEnabled;
            }
            // Disabling clears both highlights and forces the unanswered state. Enabling leaves
            // the earlier answer and its highlight as they were.
            set
            {
                // A disabled row also drops out of the tab order.
                this.TabStop = value;
                questionEnabled = value;
                if (value)
                {
                    bttnYes.Enabled = value;
                    bttnNo.Enabled = value;
                }
                else
                {
                    RemoveHighlightButton(bttnYes);
                    RemoveHighlightButton(bttnNo);
                    bttnYes.Enabled = value;
                    bttnNo.Enabled = value;
                    isNull = true;
                }
            }
        }

        /// <summary>
        /// The flat style is needed for BackColor and the FlatAppearance border to show; under the
        /// standard style the button keeps its themed look.
        /// </summary>
        private void HighlightButton(Button _bttn)
        {
            _bttn.ForeColor = Color.White;
            _bttn.BackColor = Color.Maroon;
            _bttn.FlatAppearance.BorderColor = Color.White;
            _bttn.FlatAppearance.BorderSize = 2;
            _bttn.FlatStyle = FlatStyle.Flat;
        }

        private void RemoveHighlightButton(Button _bttn)
        {
            // Returning to the standard style hides the flat border, and the default colours with
            // the visual style background undo the maroon fill.
            _bttn.FlatStyle = FlatStyle.Standard;
            _bttn.ForeColor = Control.DefaultForeColor;
            _bttn.BackColor = Control.DefaultBackColor;
            _bttn.UseVisualStyleBackColor = true;
        }

        /// <summary>
        /// The click only raises the event. The highlight and state change only when the owner sets
        /// IsYes or IsNo.
        /// </summary>
        private void bttnYes_Click(object sender, EventArgs e)
        {
            // An owner must handle Yes_Click, and No_Click below, before a click or LoadQuestion
            // arrives.
            Yes_Click(sender, e);
        }

        private void bttnNo_Click(object sender, EventArgs e)
        {
            No_Click(sender, e);
        }

        private void lblQuestion_Resize(object sender, EventArgs e)
        {
        }

        private void ctrlPatientQuestion_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Grows the row to fit the wrapped question. Text is measured at 495 px wide and 10 is
        /// added, so a height of 31.2 gives 42. The floor of 25 matches the button height.
        /// </summary>
        private void lblQuestion_TextChanged(object sender, EventArgs e)
        {
            // The graphics object is only for measuring and is disposed at once.
            using (Graphics g = CreateGraphics())
            {
                // 495 px is the wrap width used here, not the label's live width.
                SizeF size = g.MeasureString(lblQuestion.Text, lblQuestion.Font, 495);
                int height = (int)Math.Ceiling(size.Height) + 10;
                if (height > 25)
                    Height = height;
                else
                    Height = 25;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each 25 px button sits in a 35 px panel docked right, so Y and N take 70 px and the
        /// label fills the rest. Equal minimum and maximum sizes keep the buttons square, and Y
        /// comes before N in the tab order.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlNo = new Panel();
            this.bttnNo = new Button();
            this.pnlYes = new Panel();
            this.bttnYes = new Button();
            this.lblQuestion = new Label();
            this.pnlNo.SuspendLayout();
            this.pnlYes.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlNo
            // 
            this.pnlNo.Controls.Add(this.bttnNo);
            this.pnlNo.Dock = DockStyle.Right;
            this.pnlNo.Location = new Point(754, 0);
            this.pnlNo.Name = "pnlNo";
            this.pnlNo.Size = new Size(35, 25);
            this.pnlNo.TabIndex = 3;
            // 
            // bttnNo
            // 
            this.bttnNo.Location = new Point(5, 0);
            this.bttnNo.MaximumSize = new Size(25, 25);
            this.bttnNo.MinimumSize = new Size(25, 25);
            this.bttnNo.Name = "bttnNo";
            this.bttnNo.Size = new Size(25, 25);
            this.bttnNo.TabIndex = 2;
            this.bttnNo.Text = "N";
            this.bttnNo.UseVisualStyleBackColor = true;
            this.bttnNo.Click += new EventHandler(this.bttnNo_Click);
            // 
            // pnlYes
            // 
            this.pnlYes.Controls.Add(this.bttnYes);
            this.pnlYes.Dock = DockStyle.Right;
            this.pnlYes.Location = new Point(719, 0);
            this.pnlYes.Name = "pnlYes";
            this.pnlYes.Size = new Size(35, 25);
            this.pnlYes.TabIndex = 2;
            // 
            // bttnYes
            // 
            this.bttnYes.Location = new Point(5, 0);
            this.bttnYes.MaximumSize = new Size(25, 25);
            this.bttnYes.MinimumSize = new Size(25, 25);
            this.bttnYes.Name = "bttnYes";
            this.bttnYes.Size = new Size(25, 25);
            this.bttnYes.TabIndex = 1;
            this.bttnYes.Text = "Y";
            this.bttnYes.UseVisualStyleBackColor = true;
            this.bttnYes.Click += new EventHandler(this.bttnYes_Click);
            // 
            // lblQuestion
            // 
            this.lblQuestion.Dock = DockStyle.Fill;
            this.lblQuestion.Location = new Point(0, 0);
            this.lblQuestion.Margin = new Padding(5);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Padding = new Padding(5);
            this.lblQuestion.Size = new Size(719, 25);
            this.lblQuestion.TabIndex = 4;
            this.lblQuestion.TextAlign = ContentAlignment.MiddleLeft;
            this.lblQuestion.TextChanged += new EventHandler(this.lblQuestion_TextChanged);
            this.lblQuestion.Resize += new EventHandler(this.lblQuestion_Resize);
            // 
            // ctrlEndQuestion
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblQuestion);
            this.Controls.Add(this.pnlYes);
            this.Controls.Add(this.pnlNo);
            this.Name = "ctrlEndQuestion";
            this.Size = new Size(789, 25);
            this.Resize += new EventHandler(this.ctrlPatientQuestion_Resize);
            this.pnlNo.ResumeLayout(false);
            this.pnlYes.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

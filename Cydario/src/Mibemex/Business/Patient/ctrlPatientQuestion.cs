using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex.Business.Patient
{
    /// <summary>
    /// One yes/no question row of a question tab. A click stores the answer in Data, enables or
    /// disables the next question and then raises the click event with the button as sender.
    /// </summary>
    public class ctrlPatientQuestion : UserControl
    {
        public event ButtonYesClick Yes_Click;
        public event ButtonNoClick No_Click;
        public event Disabling OnDisableChange;
        public event Validating OnValidationChange;

        private bool _isYes;
        private bool _isNo;
        private bool _isNull = true;
        private Button bttnYes;
        private Button bttnNo;
        private Label lblQuestion;

        public ctrlPatientQuestion()
        {
            bttnYes = new Button { Text = "Y", Dock = DockStyle.Right, Width = 30, UseVisualStyleBackColor = true };
            bttnNo = new Button { Text = "N", Dock = DockStyle.Right, Width = 30, UseVisualStyleBackColor = true };
            lblQuestion = new Label { Dock = DockStyle.Fill, Padding = new Padding(5, 0, 0, 0), TextAlign = ContentAlignment.MiddleLeft };
            bttnYes.Click += bttnYes_Click;
            bttnNo.Click += bttnNo_Click;
            Controls.Add(lblQuestion);
            Controls.Add(bttnYes);
            Controls.Add(bttnNo);
            Height = 25;
        }

        private iPatientQuestionData _data;

        /// <summary>
        /// The answer record; setting it shows its stored answer.
        /// </summary>
        public iPatientQuestionData Data
        {
            get { return _data; }
            set { _data = value; if (value != null) SetState(value.Continue == true, value.Continue == false, value.Continue == null); }
        }

        /// <summary>
        /// The question that this answer opens or closes.
        /// </summary>
        public ctrlPatientQuestion NextQuestion { get; set; }

        public ButtonState NoBehaviour { get; set; }

        /// <summary>
        /// Which answer opens the next question; null means either answer does.
        /// </summary>
        public bool? ContinueOnYes { get; set; }

        public int QuestionNumber { get; set; }

        public string Question
        {
            get { return lblQuestion.Text; }
            set { lblQuestion.Text = value; }
        }

        // Setting a state stores it as the answer too: QuestionTab.SetAnswer sets these and then
        // records Data.Continue in the visit.
        public bool IsYes
        {
            get { return _isYes; }
            set { if (value) { SetState(true, false, false); if (Data != null) Data.Continue = true; } }
        }

        public bool IsNo
        {
            get { return _isNo; }
            set { if (value) { SetState(false, true, false); if (Data != null) Data.Continue = false; } }
        }

        public bool isNull
        {
            get { return _isNull; }
            set { if (value) { SetState(false, false, true); if (Data != null) Data.Continue = null; } }
        }

        /// <summary>
        /// Disabling clears the answer back to its unanswered value and closes the questions after
        /// this one.
        /// </summary>
        public bool QuestionEnabled
        {
            get { return bttnYes.Enabled && bttnNo.Enabled; }
            set
            {
                bool wasEnabled = QuestionEnabled;
                bttnYes.Enabled = value;
                bttnNo.Enabled = value;
                TabStop = value;
                if (!value && wasEnabled)
                {
                    bool? unanswered = NoBehaviour == ButtonState.Yes ? (bool?)false : null;
                    SetState(false, unanswered == false, unanswered == null);
                    if (Data != null && Data.Continue != unanswered)
                    {
                        Data.Continue = unanswered;
                        OnDisableChange?.Invoke(this);
                    }
                    if (NextQuestion != null)
                        NextQuestion.QuestionEnabled = false;
                }
            }
        }

        private void SetState(bool yes, bool no, bool none)
        {
            _isYes = yes;
            _isNo = no;
            _isNull = none;
            Highlight(bttnYes, yes);
            Highlight(bttnNo, no);
        }

        private static void Highlight(Button button, bool on)
        {
            button.FlatStyle = on ? FlatStyle.Flat : FlatStyle.Standard;
            button.ForeColor = on ? Color.White : Control.DefaultForeColor;
            button.BackColor = on ? Color.Maroon : Control.DefaultBackColor;
            button.UseVisualStyleBackColor = !on;
        }

        private void Answer(bool answer)
        {
            bool previous = _isYes;
            if (answer) IsYes = true; else IsNo = true;
            if (NextQuestion != null)
                NextQuestion.QuestionEnabled = ContinueOnYes == null || ContinueOnYes == answer;
            OnValidationChange?.Invoke(this, previous);
        }

        private void bttnYes_Click(object sender, EventArgs e)
        {
            Answer(true);
            Yes_Click?.Invoke(sender, e);
        }

        private void bttnNo_Click(object sender, EventArgs e)
        {
            Answer(false);
            No_Click?.Invoke(sender, e);
        }
    }
}

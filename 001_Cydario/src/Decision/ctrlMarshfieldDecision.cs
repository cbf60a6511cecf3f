using System;
using System.Windows.Forms;
using Mibemex.UIControls;

namespace Cydario.Decision
{
    /// <summary>
    /// The Marshfield (CMS) medical decision making screen.
    /// </summary>
    public class ctrlMarshfieldDecision : UserControl, iDecision
    {
        private frmMain frm_Main;
        public TabControl tabcMarshfield;

        public ctrlMarshfieldDecision(frmMain MainForm)
        {
            InitializeComponent();
            frm_Main = MainForm;
        }

        public bool IsClean()
        {
            throw new NotImplementedException("Decision screens");
        }

        public void CalculateNow()
        {
            throw new NotImplementedException("Decision screens");
        }

        public byte[] GetDecisionLevels()
        {
            throw new NotImplementedException("Decision screens");
        }

        public void bringStartingTabToFocus()
        {
            throw new NotImplementedException("Decision screens");
        }

        private void InitializeComponent()
        {
            tabcMarshfield = new TabControl();
            SuspendLayout();
            tabcMarshfield.Dock = DockStyle.Fill;
            tabcMarshfield.Name = "tabcMarshfield";
            Controls.Add(tabcMarshfield);
            Name = "ctrlMarshfieldDecision";
            ResumeLayout(false);
        }
    }
}

using System;
using System.Windows.Forms;
using Mibemex.UIControls;

namespace Cydario.Decision
{
    /// <summary>
    /// The TrailBlazer medical decision making screen.
    /// </summary>
    public class ctrlTrailblazerDecision : UserControl, iDecision
    {
        private frmMain frm_Main;

        public ctrlTrailblazerDecision(frmMain MainForm)
        {
            frm_Main = MainForm;
            Name = "ctrlTrailblazerDecision";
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
    }
}

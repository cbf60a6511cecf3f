/*
 * Lets the user pick a procedure and build a list of modifier codes for it. On load, a clsEndXML
 * instance fills the modifier combo box, which is refilled on every drop-down. Pressing Return
 * adds the typed modifier as a ctrlEndModifier entry in pnlModifiers unless it is already listed,
 * and each entry's remove callback detaches and disposes it. Procedure selection changes are
 * forwarded through Combo_Click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex.Business.End;

namespace Cydario.End
{
    public partial class ctrlEndProc : UserControl
    {
        public event Audit_Prep.ComboClick Combo_Click;

        private int int_Ordinal;
        private bool bool_Loading;
        /// <summary>
        /// Created in Load; the drop-down handler uses it, so Load must run before the list is
        /// opened.
        /// </summary>
        private clsEndXML xml_End;

        public ctrlEndProc()
        {
            InitializeComponent();
        }

        public int ProcedureOrdinal
        {
            get { return int_Ordinal; }
            set { int_Ordinal = value; }
        }

        public string Procedure { get; set; }
        /// <summary>
        /// Reads the codes back from the entry controls in pnlModifiers, in that panel's control
        /// order.
        /// </summary>
        public string[] Modifiers { get { return pnlModifiers.Controls.Cast<ctrlEndModifier>().Select(o => o.Modifier).ToArray(); } }

        public void SetTitle(string _Title)
        {
            lblProcedureName.Text = _Title;
        }

        #region --- Modifiers ------------------------------------------------------------------

        /// <summary>
        /// The sender sits inside a modifier entry, so its Parent is the entry that gets removed
        /// and disposed.
        /// </summary>
        private void ctrl_EndModifier_Remove_Click(object sender, EventArgs eventargs)
        {
            var _Control = ((Control)sender).Parent;
            pnlModifiers.Controls.Remove(_Control);
            _Control.Dispose();
        }

        #endregion

        #region --- Event Handlers ---------------------------------------------------------

        private void ctrlEndProcedure_Load(object sender, EventArgs e)
        {
            bool_Loading = true;
            xml_End = new clsEndXML();
            xml_End.LoadModifiers(cboModifier);
            bool_Loading = false;
        }

        private void cboModifier_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Matching is by exact text, so "25" and " 25" count as different modifiers.
                var _Modifiers = pnlModifiers.Controls.Cast<ctrlEndModifier>().Where(o => o.Modifier == cboModifier.Text);
                // bool_Loading blocks additions while Load is filling the list.
                if (bool_Loading == false && cboModifier.Text != "" && _Modifiers.Count() <= 0)
                {
                    var _Modifier = new ctrlEndModifier(ctrl_EndModifier_Remove_Click);
                    _Modifier.Modifier = cboModifier.Text;
                    _Modifier.Description = cboModifier.Text;
                    _Modifier.Dock = DockStyle.Bottom;
                    pnlModifiers.Controls.Add(_Modifier);
                }
            }
        }

        private void cboProcedure_SelectedIndexChanged(object sender, EventArgs e)
        {
            Combo_Click(sender, e);
        }

        #endregion

        private void cboModifier_DropDown(object sender, EventArgs e)
        {
            xml_End.LoadModifiers(cboModifier);
        }
    }
}

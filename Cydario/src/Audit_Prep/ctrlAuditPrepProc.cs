/*
 * Collects one procedure and a list of modifier rows. Load fills the modifier combo from
 * clsAuditPrepXML, pressing Return adds a row to pnlModifiers, a row's remove click disposes that
 * row, and Modifiers reads the rows back. Procedure selection changes are passed on through
 * Combo_Click.
 */
using Mibemex.Business.Audit_Prep;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Cydario.Audit_Prep {
    public partial class ctrlAuditPrepProc : UserControl {
        int int_Ordinal = 0;
        bool bool_Loading = false;
        clsAuditPrepXML xml_AuditPrep;
        public event ComboClick Combo_Click;

        public ctrlAuditPrepProc() {
            InitializeComponent();
        }

        public int ProcedureOrdinal {
            get {
                return int_Ordinal;
            }
            set {
                int_Ordinal = value;
            }
        }

        public string Procedure {
            get;
            set;
        }

        public string[] Modifiers {
            get {
                // Every control in pnlModifiers is cast to ctrlAuditPrepModifier, so only such
                // rows may be added to that panel.
                return pnlModifiers.Controls.Cast<ctrlAuditPrepModifier>().Select(o => o.Modifier).ToArray();
            }
        }

        public void SetTitle( string _Title ) {
            lblProcedureName.Text = _Title;
        }

        private void ctrl_AuditPrepModifier_Remove_Click( object sender, EventArgs eventargs ) {
            // The control removed and disposed is the sender's parent, not the sender itself.
            Control o_Control = ( (Control)sender ).Parent;
            pnlModifiers.Controls.Remove( o_Control );
            o_Control.Dispose();
        }

        private void ctrlAuditPrepProcedure_Load( object sender, EventArgs e ) {
            bool_Loading = true;
            xml_AuditPrep = new clsAuditPrepXML();
            xml_AuditPrep.LoadModifiers( cboModifier );
            bool_Loading = false;
        }

        private void cboModifier_KeyUp( object sender, KeyEventArgs e ) {
            if( e.KeyCode == Keys.Return ) {
                // Both combos' KeyUp events land here, but the new modifier is always taken from
                // cboModifier.Text.
                var o_Controls = pnlModifiers.Controls.Cast<ctrlAuditPrepModifier>().Where( o => o.Modifier == cboModifier.Text );

                // Nothing is added for blank text, for text that already matches an existing row,
                // or while Load is running.
                if( !bool_Loading && cboModifier.Text != "" && o_Controls.Count() <= 0 ) {
                    ctrlAuditPrepModifier o_Control = new ctrlAuditPrepModifier();
                    o_Control.Modifier = cboModifier.Text;
                    o_Control.Description = cboModifier.Text;
                    o_Control.Dock = DockStyle.Bottom;

                    pnlModifiers.Controls.Add( o_Control );
                    o_Control.Remove_Click += ctrl_AuditPrepModifier_Remove_Click;
                }
            }
        }

        private void cboProcedure_SelectedIndexChanged( object sender, EventArgs e ) {
            // Subscribers receive the procedure combo as the sender.
            Combo_Click( sender, e );
        }
    }
}

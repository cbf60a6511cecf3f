/*
 * Lets the user pick one activation from a grid and reports the choice through events. A caller
 * fills the grid with SetActivationList, then handles SelectActivation, whose arguments are a
 * SelectActivationEventArgs carrying the chosen ActivationID, or Back. SetAccept, GrantFocus,
 * isActive and TitleText serve iActivationDialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Mibemex;
using Mibemex.DataAccess;
using Mibemex.Dialog;

namespace Cydario.Licensing
{
    public class SelectActivationEventArgs : EventArgs
    {
        public int ActivationID;
    }

    public partial class ctrlSelectActivation : UserControl, iActivationDialog
    {
        public ctrlSelectActivation()
        {
            InitializeComponent();
        }

        public event EventHandler Back;
        /// <summary>
        /// Both are plain EventHandler events, so SelectActivation handlers must cast e to
        /// SelectActivationEventArgs. Select passes the button as sender, while Back passes this
        /// control.
        /// </summary>
        public event EventHandler SelectActivation;

        private void bttnSelect_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so this catches the case of no selected row, which is the
            // starting state after SetActivationList.
            if (dgvLicenses.SelectedRows.Count != 1)
            {
                MessageBox.Show(this, "Please select an activation", "Select an Activation", MessageBoxButtons.OK);
                return;
            }

            SelectActivationEventArgs args = new SelectActivationEventArgs();
            // Reads the hidden ActivationID column of the selected row. A conversion result of -1
            // is treated as invalid and raises no event.
            int id = DataConversion.ToInteger(dgvLicenses.SelectedRows[0].Cells["ActivationID"].Value);
            if (id != -1)
            {
                args.ActivationID = id;
                SelectActivation?.Invoke(sender, args);
            }
            else
            {
                MessageBox.Show(this, "The selected activation is not valid. Please select another activation.", "Select an Activation", MessageBoxButtons.OK);
            }
        }

        private void bttnBack_Click(object sender, EventArgs e)
        {
                Back?.Invoke(this, e);
        }

        public void SetAccept(Form frmParent)
        {
            // Clears the parent's default button, so Enter clicks none while this control is
            // shown.
            frmParent.AcceptButton = null;
        }

        public void GrantFocus()
        {
            dgvLicenses.Focus();
        }

        public bool isActive { get; set; }

        public string TitleText { get { return "Select an Activation"; } }

        /// <summary>
        /// Binds the list through a DataTable whose column names match the designer columns'
        /// DataPropertyName values. With AutoGenerateColumns off, only those columns appear. Each
        /// ActivationDetails fills its own row and is stored in the table's Data column.
        /// </summary>
        public void SetActivationList(List<ActivationDetails> activations)
        {
            DataTable dtActivations = new DataTable();
            dtActivations.Columns.Add("ActivationID", typeof(int));
            dtActivations.Columns.Add("Mibemex Product", typeof(string));
            dtActivations.Columns.Add("InteliCurve", typeof(string));
            dtActivations.Columns.Add("InteliNote", typeof(string));
            dtActivations.Columns.Add("Mibemex Expiration", typeof(DateTime));
            dtActivations.Columns.Add("InteliCurve Expiration", typeof(DateTime));
            dtActivations.Columns["InteliCurve Expiration"].AllowDBNull = true;
            dtActivations.Columns.Add("InteliNote Expiration", typeof(DateTime));
            dtActivations.Columns["InteliNote Expiration"].AllowDBNull = true;
            dtActivations.Columns.Add("Data", typeof(ActivationDetails));

            foreach (ActivationDetails activation in activations)
            {
                DataRow row = dtActivations.NewRow();
                activation.FillDataRow(row);
                dtActivations.Rows.Add(row);
            }

            dgvLicenses.Columns["MibemexExpiration"].DefaultCellStyle.Format = "yyyy/MM/dd";
            dgvLicenses.Columns["InteliCurveExpiration"].DefaultCellStyle.Format = "yyyy/MM/dd";
            dgvLicenses.Columns["InteliNoteExpiration"].DefaultCellStyle.Format = "yyyy/MM/dd";

            dgvLicenses.AutoGenerateColumns = false;
            dgvLicenses.DataSource = new BindingSource(dtActivations, null);

            dgvLicenses.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
            dgvLicenses.AutoResizeColumns();

            // Leaves no row selected, so the user must pick one before Select succeeds.
            dgvLicenses.ClearSelection();
        }
    }

}

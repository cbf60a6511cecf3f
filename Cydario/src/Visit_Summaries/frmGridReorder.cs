/*
 * Lists a grid's visible columns in their current display order. Move Up and Move Down shift the
 * selected entry one place. OK builds the full column order and passes it to
 * clsVisitSummary.SetColumnOrder. The grid is only changed on OK, so Cancel leaves it as it was.
 */
using Mibemex.Business.Visit_Summary;
using Mibemex.UIControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cydario.Visit_Summaries
{
    /// <summary>
    /// Lets the user change the order of a grid's visible columns. OK applies the new order.
    /// </summary>
    public class frmGridReorder : Form
    {
        /// <summary>
        /// The list box holds this grid's own column objects, so OK can put them straight back into
        /// the order without looking them up.
        /// </summary>
        private readonly DataGridView grid;
        private readonly ListBox lbxColumns;

        public event EventHandler onUnlock;

        public frmGridReorder(DataGridView _grid, iLockable lockSource)
        {
            grid = _grid;

            Text = "Reorder Grid Columns";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 360);

            lbxColumns = new ListBox { Location = new Point(12, 12), Size = new Size(200, 336), DisplayMember = "HeaderText" };
            // Hidden columns are left out of the list, so they cannot be moved.
            lbxColumns.Items.AddRange(grid.Columns.Cast<DataGridViewColumn>().Where(o => o.Visible).OrderBy(o => o.DisplayIndex).ToArray());

            Button bttnUp = new Button { Text = "Move &Up", Location = new Point(224, 12), Size = new Size(84, 25) };
            bttnUp.Click += (s, e) => MoveSelected(-1);
            Button bttnDown = new Button { Text = "Move &Down", Location = new Point(224, 43), Size = new Size(84, 25) };
            bttnDown.Click += (s, e) => MoveSelected(1);
            // OK also carries DialogResult.OK, so the form closes after bttnOK_Click has applied
            // the order.
            Button bttnOK = new Button { Text = "OK", Location = new Point(224, 292), Size = new Size(84, 25), DialogResult = DialogResult.OK };
            bttnOK.Click += bttnOK_Click;
            Button bttnCancel = new Button { Text = "Cancel", Location = new Point(224, 323), Size = new Size(84, 25), DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { lbxColumns, bttnUp, bttnDown, bttnOK, bttnCancel });
            AcceptButton = bttnOK;
            CancelButton = bttnCancel;
        }

        /// <summary>
        /// A step of -1 moves the entry up and +1 moves it down. With nothing selected, or a move
        /// past either end, nothing happens; for example, with 5 entries, index 4 and step +1 give
        /// target 5, which is rejected. Selecting the target afterwards keeps the moved entry
        /// selected for repeated presses.
        /// </summary>
        private void MoveSelected(int step)
        {
            int index = lbxColumns.SelectedIndex;
            int target = index + step;
            if (index < 0 || target < 0 || target >= lbxColumns.Items.Count)
                return;
            object item = lbxColumns.Items[index];
            lbxColumns.Items.RemoveAt(index);
            lbxColumns.Items.Insert(target, item);
            lbxColumns.SelectedIndex = target;
        }

        /// <summary>
        /// The visible columns take the listed order; SetColumnOrder puts the hidden columns after
        /// them.
        /// </summary>
        private void bttnOK_Click(object sender, EventArgs e)
        {
            // Starts from all columns in display order and fills each visible position with the
            // next listed column, so every hidden column keeps its index. For example, A
            // (visible), B (hidden), C (visible) with the list C, A gives C, B, A. Dequeue throws
            // if the queue runs out, so this relies on the grid having as many visible columns as
            // the list holds.
            List<DataGridViewColumn> order = grid.Columns.Cast<DataGridViewColumn>().OrderBy(o => o.DisplayIndex).ToList();
            Queue<DataGridViewColumn> listed = new Queue<DataGridViewColumn>(lbxColumns.Items.Cast<DataGridViewColumn>());
            for (int i = 0; i < order.Count; i++)
            {
                if (order[i].Visible)
                    order[i] = listed.Dequeue();
            }
            clsVisitSummary.SetColumnOrder(grid, order);
        }
    }
}

/*
 * Builds a dialog with one grid row per conflict, the ID conflicts first and then the demographic
 * ones, showing the existing and incoming records side by side with an action choice and an ID
 * cell. Each row's starting action comes from the incoming record's suggested ID. With a
 * suggestion, the row starts on keeping the incoming record under that ID; without one, it starts
 * on using the existing record. When the dialog closes with OK, the closing handler reads every
 * row back, by the same index as the conflict list, into three result lists that the caller reads
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Mibemex.Business
{
    /// <summary>
    /// Asks, for each incoming record that conflicts with an existing one, whether to use the
    /// existing record, replace it, or keep the incoming record under an ID the user types (an
    /// existing ID then means that record). The answers are read back after OK.
    /// </summary>
    public class frmSyncConflictInterface : Form
    {
        /// <summary>
        /// Values of the existing (target) and incoming (source) record in the order of columns;
        /// the "Data" column holds the record itself, "Display" its name and "DefaultNewID" the
        /// suggested ID.
        /// </summary>
        public struct conflict
        {
            /// <summary>
            /// Values of the existing record, where index i belongs to columns[i].
            /// </summary>
            public object[] target;
            public object[] source;
            /// <summary>
            /// Names the position of each value in target and source; a name that is missing makes
            /// Value return null, and an array shorter than this list just skips the absent
            /// columns.
            /// </summary>
            public string[] columns;
        }

        /// <summary>
        /// One result entry: the record's Data value and, for records added under a typed ID, that
        /// ID; newID stays null when the record keeps its own ID or replaces an existing one.
        /// </summary>
        public class dataInfo
        {
            public object data;
            public string newID;
        }

        /// <summary>
        /// These texts are both the combo items shown to the user and the values compared when
        /// closing, so changing one changes both.
        /// </summary>
        private const string USE_EXISTING = "Use existing";
        private const string REPLACE_EXISTING = "Replace existing";
        private const string USE_ID = "Keep incoming with ID";

        private readonly List<conflict> conflicts;
        private readonly DataGridView grid = new DataGridView();

        /// <summary>
        /// Incoming records to add, from rows left on the keep-with-ID action.
        /// </summary>
        public List<dataInfo> dataToAddToServer { get; } = new List<dataInfo>();
        /// <summary>
        /// Incoming records that replace existing ones; newID is never set here.
        /// </summary>
        public List<dataInfo> dataToUpdateOnServer { get; } = new List<dataInfo>();
        /// <summary>
        /// Pairs of incoming Data (key) and existing Data (value) for every row whose action is
        /// neither keep-with-ID nor replace, including an empty action.
        /// </summary>
        public List<KeyValuePair<object, object>> oldToNewRangeForMatch { get; } = new List<KeyValuePair<object, object>>();

        /// <summary>
        /// The record chosen for the last conflict: the existing one or the incoming one.
        /// </summary>
        public object indvRowSelectedData { get; private set; }

        public frmSyncConflictInterface(List<Tuple<string, string>> existingItems, List<conflict> idConflicts, List<conflict> demographicConflicts, bool allowReplace)
        {
            // Row i of the grid stands for conflicts[i]; the closing handler relies on rows
            // staying in this order.
            conflicts = idConflicts.Concat(demographicConflicts).ToList();
            Text = "Resolve Conflicts";
            Width = 900;
            Height = 450;
            StartPosition = FormStartPosition.CenterParent;

            var actions = new DataGridViewComboBoxColumn { HeaderText = "Action", Width = 160 };
            actions.Items.Add(USE_EXISTING);
            // Replace is offered only when allowReplace is true, and a row never starts on it,
            // because the defaults are only use-existing or keep-with-ID.
            if (allowReplace)
                actions.Items.Add(REPLACE_EXISTING);
            actions.Items.Add(USE_ID);
            // Item1 of each existing item is offered as an autocomplete suggestion while typing an
            // ID.
            var existingIDs = new AutoCompleteStringCollection();
            existingIDs.AddRange(existingItems.Select(o => o.Item1).ToArray());

            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.RowHeadersVisible = false;
            grid.Columns.Add("Existing", "Existing");
            grid.Columns.Add("Incoming", "Incoming");
            grid.Columns.Add(actions);
            grid.Columns.Add("ID", "ID");
            grid.Columns[0].Width = grid.Columns[1].Width = 280;
            grid.Columns[0].ReadOnly = grid.Columns[1].ReadOnly = true;
            // The editor that is shown is a TextBox only for an editable text cell, and here only
            // the ID column is editable text, so just that cell gets the existing IDs as
            // suggestions.
            grid.EditingControlShowing += (s, e) =>
            {
                if (e.Control is TextBox box)
                {
                    box.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                    box.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    box.AutoCompleteCustomSource = existingIDs;
                }
            };
            foreach (conflict c in conflicts)
            {
                // The as-cast makes a non-string suggestion count as none; for example,
                // DefaultNewID "A12" gives keep-with-ID and ID A12, while null or empty gives
                // use-existing with source[0] shown as the ID.
                string suggested = Value(c, c.source, "DefaultNewID") as string;
                grid.Rows.Add(Describe(c, c.target), Describe(c, c.source), string.IsNullOrEmpty(suggested) ? USE_EXISTING : USE_ID,
                    string.IsNullOrEmpty(suggested) ? Convert.ToString(c.source[0]) : suggested);
            }

            // A button with a DialogResult closes the form and sets the form's DialogResult, which
            // the closing handler checks.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            FormClosing += frmSyncConflictInterface_FormClosing;
        }

        /// <summary>
        /// Delegates to the main constructor with an empty list of demographic conflicts.
        /// </summary>
        public frmSyncConflictInterface(List<Tuple<string, string>> existingItems, List<conflict> idConflicts, bool matchOnDemographics, bool singleConflict, bool allowReplace)
            : this(existingItems, idConflicts, new List<conflict>(), allowReplace)
        {
        }

        /// <summary>
        /// Shows a single conflict; after OK, indvRowSelectedData holds the record chosen for it.
        /// </summary>
        public frmSyncConflictInterface(List<Tuple<string, string>> existingItems, conflict c, bool allowReplace)
            : this(existingItems, new List<conflict> { c }, new List<conflict>(), allowReplace)
        {
        }

        private static object Value(conflict c, object[] values, string column)
        {
            // Finds the column by name and returns null when the name is absent or the array is
            // too short; for example, columns {ID, Name, Data} with a two-value array give null
            // for Data.
            int index = Array.IndexOf(c.columns, column);
            return index >= 0 && index < values.Length ? values[index] : null;
        }

        private static string Describe(conflict c, object[] values)
        {
            // Joins every value except Data, Display and DefaultNewID with " | "; for example,
            // columns {ID, Name, Data} and values {7, Ann, obj} give "7 | Ann", and a null value
            // shows as empty text.
            var shown = c.columns.Select((column, i) => new { column, i })
                .Where(o => o.column != "Data" && o.column != "Display" && o.column != "DefaultNewID" && o.i < values.Length)
                .Select(o => Convert.ToString(values[o.i]));
            return string.Join(" | ", shown);
        }

        /// <summary>
        /// On OK every conflict's choice is read into the result lists; an ID choice with no ID is
        /// refused and the dialog stays open.
        /// </summary>
        private void frmSyncConflictInterface_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, including closing with the window's close box, returns at once and leaves
            // the result lists as they were.
            if (DialogResult != DialogResult.OK)
                return;
            // Commits the cell being edited, so an ID still being typed or a just-changed action
            // is read.
            grid.EndEdit();
            // The lists are cleared because an earlier refused attempt may have filled them part
            // way.
            dataToAddToServer.Clear();
            dataToUpdateOnServer.Clear();
            oldToNewRangeForMatch.Clear();
            for (int i = 0; i < conflicts.Count; i++)
            {
                conflict c = conflicts[i];
                object target = Value(c, c.target, "Data");
                object source = Value(c, c.source, "Data");
                // Any value other than the two action texts falls through to the use-existing
                // branch.
                string action = grid.Rows[i].Cells[2].Value as string;
                string id = grid.Rows[i].Cells[3].Value as string;
                if (action == USE_ID)
                {
                    // Refusing cancels the close while the entries already added for earlier rows
                    // stay in place; the next attempt clears them.
                    if (string.IsNullOrWhiteSpace(id))
                    {
                        MessageBox.Show(this, "Choose or type an ID for every record kept with an ID.", Text);
                        e.Cancel = true;
                        return;
                    }
                    string sourceID = Convert.ToString(c.source[0]);
                    // newID is null when the typed ID equals the incoming record's first value;
                    // for example, source[0] = 42 with ID "42" gives null, while "43" gives "43".
                    dataToAddToServer.Add(new dataInfo { data = source, newID = id == sourceID ? null : id });
                    // This is set again on every row, so it ends holding the choice for the last
                    // conflict.
                    indvRowSelectedData = source;
                }
                else if (action == REPLACE_EXISTING)
                {
                    dataToUpdateOnServer.Add(new dataInfo { data = source });
                    indvRowSelectedData = source;
                }
                else
                {
                    oldToNewRangeForMatch.Add(new KeyValuePair<object, object>(source, target));
                    indvRowSelectedData = target;
                }
            }
        }
    }
}

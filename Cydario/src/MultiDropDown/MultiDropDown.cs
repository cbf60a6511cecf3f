using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MultiDropDown
{
    /// <summary>
    /// A drop-down that lets several items be checked. The box shows the checked items' display
    /// text, or NoFilterText when none is checked; SelectedUpdated is raised when the drop-down
    /// closes with a changed selection.
    /// </summary>
    public class MultiDropDown : UserControl
    {
        private readonly Button bttnShow = new Button();
        private readonly CheckedListBox clbItems = new CheckedListBox();
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown();
        private object dataSource;
        private string displayMember;
        private string valueMember;
        private string noFilterText;
        private bool selectionChanged;

        public event EventHandler SelectedUpdated;

        public MultiDropDown()
        {
            bttnShow.Dock = DockStyle.Fill;
            bttnShow.TextAlign = ContentAlignment.MiddleLeft;
            bttnShow.Click += bttnShow_Click;
            Controls.Add(bttnShow);

            clbItems.CheckOnClick = true;
            clbItems.BorderStyle = BorderStyle.None;
            clbItems.ItemCheck += (s, e) => selectionChanged = true;
            // Under Mono the host centres the resized list in its old bounds (before it takes the
            // new size), which leaves the list below the drop-down: top left keeps it inside.
            ToolStripControlHost host = new ToolStripControlHost(clbItems) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false, ControlAlign = ContentAlignment.TopLeft };
            dropDown.Padding = Padding.Empty;
            dropDown.Items.Add(host);
            dropDown.Closed += dropDown_Closed;
            UpdateText();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                clbItems.DataSource = null;
                clbItems.Items.Clear();
                IEnumerable items = value is IListSource listSource ? listSource.GetList() : value as IEnumerable;
                if (items != null)
                {
                    foreach (object item in items)
                    {
                        clbItems.Items.Add(item);
                    }
                }
                clbItems.DisplayMember = displayMember;
                UpdateText();
            }
        }

        public string DisplayMember
        {
            get { return displayMember; }
            set
            {
                displayMember = value;
                clbItems.DisplayMember = value;
                UpdateText();
            }
        }

        public string ValueMember
        {
            get { return valueMember; }
            set { valueMember = value; }
        }

        public string NoFilterText
        {
            get { return noFilterText; }
            set
            {
                noFilterText = value;
                UpdateText();
            }
        }

        /// <summary>The first checked item's index, -1 when none; setting it checks only that item.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get { return clbItems.CheckedIndices.Count > 0 ? clbItems.CheckedIndices[0] : -1; }
            set
            {
                SetChecked(i => i == value);
            }
        }

        /// <summary>The checked items; setting it checks exactly the given items (null: none).</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<object> SelectedItems
        {
            get { return clbItems.CheckedItems.Cast<object>().ToList(); }
            set
            {
                List<object> items = value ?? new List<object>();
                SetChecked(i => items.Contains(clbItems.Items[i]));
            }
        }

        /// <summary>
        /// Checks exactly the items whose member (a column of a row, or a property) is one of values.
        /// </summary>
        public void SetSelectedItems<T>(string member, IEnumerable<T> values)
        {
            List<T> wanted = values?.ToList() ?? new List<T>();
            SetChecked(i =>
            {
                object memberValue = GetMemberValue(clbItems.Items[i], member);
                return memberValue is T typed && wanted.Contains(typed);
            });
        }

        private static object GetMemberValue(object item, string member)
        {
            if (item is DataRowView row)
            {
                return row.Row.Table.Columns.Contains(member) ? row[member] : null;
            }
            PropertyDescriptor property = TypeDescriptor.GetProperties(item)[member];
            return property?.GetValue(item);
        }

        private void SetChecked(Func<int, bool> isChecked)
        {
            for (int i = 0; i < clbItems.Items.Count; i++)
            {
                clbItems.SetItemChecked(i, isChecked(i));
            }
            selectionChanged = false;
            UpdateText();
        }

        private void UpdateText()
        {
            List<string> names = clbItems.CheckedItems.Cast<object>().Select(o => clbItems.GetItemText(o)).ToList();
            bttnShow.Text = names.Count == 0 ? (noFilterText ?? "") : string.Join(", ", names);
        }

        private void bttnShow_Click(object sender, EventArgs e)
        {
            // The list takes the box's font now (not the drop-down's when it shows), so that its
            // rows fit the height measured here.
            clbItems.Font = Font;
            clbItems.Size = new Size(Math.Max(Width, 150), Math.Min(Math.Max(clbItems.ItemHeight * clbItems.Items.Count + 4, 20), 300));
            dropDown.Items[0].Size = clbItems.Size;
            dropDown.Show(this, new Point(0, Height));
        }

        private void dropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            UpdateText();
            if (selectionChanged)
            {
                selectionChanged = false;
                SelectedUpdated?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

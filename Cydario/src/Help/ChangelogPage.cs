/*
 * Shows the issues of one or more versions, each as a bulleted row in a selection-free list, with
 * labels for version, date and database. For several entries the table is cut down to the version
 * and changes rows, and the list groups issues by version. ColumnWidth tells the host form how
 * wide the page must be.
 */
using Mibemex.DataAccess.Downloader;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Cydario.Help
{
	public partial class ChangelogPage : UserControl
	{
		public ChangelogPage(ChangeData data)
		{
			InitializeComponent();
			SetChangeItem(data);
			lsvItems.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
		}

		public ChangelogPage(List<ChangeData> changes)
		{
			InitializeComponent();
			// An empty list makes First() throw here.
			if (changes.Count == 1)
				SetChangeItem(changes.First());
			else
			{
				var highest = changes.First();
				var lowest = changes.Last();

				// The label reads last entry to first, e.g. entries 2.1, 2.0, 1.9 give "1.9 to
				// 2.1".
				lblVersion.Text = lowest.version + " to " + highest.version;
				lblMibemexVersionHeader.Text = "Mibemex Versions:";

				tlpChangeData.Controls.Remove(lblProvidedVersionHead);
				tlpChangeData.Controls.Remove(lblReleaseDateHead);
				tlpChangeData.Controls.Remove(lblProvided);
				tlpChangeData.Controls.Remove(lblReleaseDate);
				// After the first removal the old row 2 shifts to index 1, so the same index is
				// removed twice.
				tlpChangeData.RowStyles.RemoveAt(1);
				tlpChangeData.RowStyles.RemoveAt(1);

				tlpChangeData.SetRow(lblChanges, tlpChangeData.GetRow(lblChanges) - 2);
				tlpChangeData.SetRow(lsvItems, tlpChangeData.GetRow(lblChanges) - 2);

				foreach (var change in changes)
				{
					var group = new ListViewGroup(change.version);
					lsvItems.Groups.Add(group);
					AddIssues(change, group);
				}
			}
			// Sizes the single column to its longest bullet, which ColumnWidth then reads.
			lsvItems.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
		}

		private void SetChangeItem(ChangeData data)
		{
			lblVersion.Text = data.version;
			lblReleaseDate.Text = data.DateString;
			lblProvided.Text = data.database;
			AddIssues(data);
		}
		private string IssueBullet(string item) => "•  " + item;

		private void AddIssues(ChangeData data)
		{
			foreach (var issue in data.issues)
				lsvItems.Items.Add(IssueBullet(issue));
		}

		private void AddIssues(ChangeData data, ListViewGroup group)
		{
			foreach (var issue in data.issues)
			{
				ListViewItem item = new ListViewItem(IssueBullet(issue));
				item.Group = group;
				lsvItems.Items.Add(item);
			}
		}

		/// <summary>
		/// Column width plus the room around the list, e.g. column 200, margin 6, page 297, list
		/// from 3 to 294: 200+6+3+3 = 212.
		/// </summary>
		public int ColumnWidth => lsvItems.Columns[0].Width + lsvItems.Margin.Horizontal + Width - lsvItems.Right + lsvItems.Left;

		private void lsvItems_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// Clearing selection and focus at once keeps the list display-only.
			if (e.IsSelected)
			{
				e.Item.Selected = false;
				e.Item.Focused = false;
			}
		}
	}
}

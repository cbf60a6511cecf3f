/*
 * Shows changelog pages in owner-drawn tabs, one per version plus a combined tab when there are
 * several, and widens the form to fit the widest page. AddChanges builds the tabs and records each
 * page's needed width through AddWidth, so the constructor can size the form only after it has
 * run. With no entries it shows an error dialog and closes. The window size is restored on open
 * and saved on close.
 */
using Mibemex.DataAccess.Downloader;
using Mibemex.Dialog;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Cydario.Help
{
	public partial class frmViewChangelog : Form
	{
		private List<ChangeData> Changes;

		/// <summary>
		/// -1 means no page has been measured yet; AddWidth only ever raises it.
		/// </summary>
		private int WidestTab = -1;

		public frmViewChangelog(List<ChangeData> changes)
		{
			InitializeComponent();
			Changes = changes;
			AddChanges();

			Mibemex.UIControls.clsTabControlDrawing.AdjustDPI(tabcLogs);

			// Loading the saved size first lets the check below widen it but never narrow it under
			// the widest tab.
			Mibemex.UIControls.FormSizer.LoadSize(this);

			// Adds to the widest page the group box margins and left offset, the tab margin, the
			// gap right of the group box and a scroll bar, so a page that scrolls still fits.
			int tabsizeWithMargins = WidestTab + gbxChanges.Margin.Horizontal + gbxChanges.Left + tabcLogs.Margin.Horizontal + Width - gbxChanges.Right + SystemInformation.VerticalScrollBarWidth;

			if (tabsizeWithMargins > Width)
				Width = tabsizeWithMargins;
		}

		private void AddWidth(int width)
		{
			if (WidestTab < width)
				WidestTab = width;
		}

		public void AddChanges()
		{
			// The combined tab is added before the per-version tabs, so it is first, and it is
			// selected.
			if (Changes.Count > 1)
			{
				var combinedTab = new TabPage("Combined View");
				var page = new ChangelogPage(Changes);
				AddWidth(page.ColumnWidth);
				combinedTab.Controls.Add(page);
				page.Dock = DockStyle.Fill;
				tabcLogs.TabPages.Add(combinedTab);
				foreach (var change in Changes)
				{
					AddPage(change);
				}
				tabcLogs.SelectedTab = combinedTab;
			}
			else if (Changes.Count == 1)
			{
				AddPage(Changes.First());
				tabcLogs.SelectedTab = tabcLogs.TabPages[0];
			}
			else
			{
				// The dialog is modal and is disposed once it is dismissed.
				using (var errorDialog = new frmError(new Mibemex.Dialog.DialogInfo.DialogInfo()
				{
					DlgButtons = Mibemex.Dialog.DialogInfo.DialogButtons.Ok,
					DlgType = Mibemex.Dialog.DialogInfo.DialogType.UNIVERSAL_LOL,
					DlgTitle = "Update Information Not Found",
					DlgReason = "Update information could not be found.\n\nPlease see Mibemex.example/changelog for more information.",
					LinkText = "Changelog Page",
					LinkURL = "https://Mibemex.example/changelog"
				}))
				{
					errorDialog.ShowDialog(this);
				}
				// With no versions there is nothing to show, so the form closes once the dialog is
				// dismissed and the form has been shown.
				if (IsHandleCreated)
					Close();
				else
					Shown += (s, e) => Close();
			}	
		}

		public void AddPage(ChangeData data)
		{
			AddTab(new ChangelogPage(data), data.version);
		}

		public void AddTab(ChangelogPage page, string title)
		{
			var tab = new TabPage(title);

			tab.Controls.Add(page);
			page.Dock = DockStyle.Fill;
			tabcLogs.TabPages.Add(tab);
			// Measured after the page is built, because the page fits its column to its content in
			// its constructor.
			AddWidth(page.ColumnWidth);
		}

		private void tabcLogs_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Needed because the tab control is set to owner-draw in the designer.
			Mibemex.UIControls.clsTabControlDrawing.DrawTabControl(sender, e);
		}

		private void lnkOverview_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(Mibemex.SystemOpener.StartInfo("http://mibemex.example/overview"));
		}

		private void lnkUpdates_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(Mibemex.SystemOpener.StartInfo("http://mibemex.example/update"));
		}

		private void lnkChangelog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(Mibemex.SystemOpener.StartInfo("http://mibemex.example/changelog"));
		}

		private void frmViewChangelog_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Pairs with LoadSize in the constructor, so the next form opens at this size.
			Mibemex.UIControls.FormSizer.SaveSize(this);
		}
	}
}

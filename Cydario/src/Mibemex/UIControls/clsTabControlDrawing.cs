/*
 * Extension and owner-draw helpers for TabControl. AdjustDPI enlarges the tab headers on high-DPI
 * screens. DrawTabControl is meant to be hooked to a TabControl's DrawItem event, with DrawMode
 * set to an owner-draw mode, and paints each tab's background, caption and optional red outline.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    /// <summary>
    /// Owner-draw handlers for the program's tab controls: the selected tab is white with a
    /// maroon caption; a highlight condition can outline tabs in red.
    /// </summary>
    public static class clsTabControlDrawing
    {
        /// <summary>Scales the tab headers' size to the screen's DPI.</summary>
        public static void AdjustDPI(this TabControl tabControl)
        {
            using (Graphics g = tabControl.CreateGraphics())
            {
                // DpiY over 96 gives the scale: 144 DPI gives 1.5, so a 130x20 header becomes
                // 195x30. At 96 DPI or below the size is left alone, and on a high-DPI screen each
                // extra call scales the size again.
                float factor = g.DpiY / 96f;
                if (factor > 1f)
                {
                    tabControl.ItemSize = new Size((int)(tabControl.ItemSize.Width * factor), (int)(tabControl.ItemSize.Height * factor));
                }
            }
        }

        /// <summary>
        /// Overload for controls with no highlight rule, so no tab is ever outlined.
        /// </summary>
        public static void DrawTabControl(object sender, DrawItemEventArgs e)
        {
            DrawTabControl(null, sender, e);
        }

        public static void DrawTabControl(Func<TabPage, bool> highlight, object sender, DrawItemEventArgs e)
        {
            TabControl tabControl = (TabControl)sender;
            // DrawItem can arrive with an index outside the page list, such as -1; those calls
            // draw nothing.
            if (e.Index < 0 || e.Index >= tabControl.TabPages.Count)
            {
                return;
            }
            TabPage page = tabControl.TabPages[e.Index];
            bool selected = e.Index == tabControl.SelectedIndex;
            // The rectangle comes from GetTabRect rather than e.Bounds, and the whole of it is
            // filled.
            Rectangle bounds = tabControl.GetTabRect(e.Index);

            using (Brush back = new SolidBrush(selected ? Color.White : SystemColors.Control))
            {
                e.Graphics.FillRectangle(back, bounds);
            }
            // e.Font may be null, so the control's font is the fallback. A new font is built for
            // the bold or regular style and disposed after drawing.
            using (Font font = new Font(e.Font ?? tabControl.Font, selected ? FontStyle.Bold : FontStyle.Regular))
            {
                // NoPrefix keeps an '&' in the page text literal instead of turning it into a
                // mnemonic underline.
                TextRenderer.DrawText(e.Graphics, page.Text, font, bounds, selected ? Color.Maroon : Color.MidnightBlue,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            }
            if (highlight != null && highlight(page))
            {
                using (Pen pen = new Pen(Color.Red, 2))
                {
                    // Pulls the rectangle in by one pixel on each side so more of the 2-pixel pen
                    // falls within the tab.
                    bounds.Inflate(-1, -1);
                    e.Graphics.DrawRectangle(pen, bounds);
                }
            }
        }
    }
}

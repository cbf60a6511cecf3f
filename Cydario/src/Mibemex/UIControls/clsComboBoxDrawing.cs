/*
 * Owner-draw handlers for combo boxes. The measure handler fixes the row height from the font. The
 * three draw handlers differ only in how they turn an item into text, and they all pass through
 * the private DrawItem, which paints the background, the text and the focus rectangle. The resize
 * handler clears the text selection left after a resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    /// <summary>
    /// Owner-draw handlers shared by the program's combo boxes.
    /// </summary>
    public static class clsComboBoxDrawing
    {
        public static void ComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            ComboBox cbo = (ComboBox)sender;
            // The 4 extra pixels pad each row: a font 15 pixels high gives rows 19 pixels high.
            e.ItemHeight = cbo.Font.Height + 4;
        }

        /// <summary>Draws the item as the combo box formats it (display member or text).</summary>
        public static void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            DrawItem(sender, e, (cbo, item) => cbo.GetItemText(item));
        }

        public static void ComboBoxWithDisplayMember_DrawItem(object sender, DrawItemEventArgs e)
        {
            DrawItem(sender, e, (cbo, item) => cbo.GetItemText(item));
        }

        public static void ComboBoxWithString_DrawItem(object sender, DrawItemEventArgs e)
        {
            // ToString ignores DisplayMember, and a null item is drawn as empty text.
            DrawItem(sender, e, (cbo, item) => item?.ToString() ?? "");
        }

        /// <summary>
        /// After a resize the combo box selects its whole text; this clears that highlight unless
        /// the user is typing in it.
        /// </summary>
        public static void ComboBoxResizeRemoveHighlight(object sender, EventArgs e)
        {
            ComboBox cbo = (ComboBox)sender;
            // A DropDownList box has no editable text, and a focused box may be mid-typing, so
            // neither has its selection touched.
            if (!cbo.Focused && cbo.DropDownStyle != ComboBoxStyle.DropDownList)
            {
                cbo.SelectionLength = 0;
            }
        }

        private static void DrawItem(object sender, DrawItemEventArgs e, Func<ComboBox, object, string> getText)
        {
            ComboBox cbo = (ComboBox)sender;
            e.DrawBackground();
            // Index can be -1 or out of range, so Items is read only when it is valid; the
            // background and focus rectangle are still drawn.
            if (e.Index >= 0 && e.Index < cbo.Items.Count)
            {
                Color color;
                // Disabled wins over selected, so a disabled box never shows highlight text.
                if (!cbo.Enabled)
                {
                    color = SystemColors.GrayText;
                }
                else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    color = SystemColors.HighlightText;
                }
                else
                {
                    color = cbo.ForeColor;
                }
                // NoPrefix shows '&' as written instead of as an underlined mnemonic.
                TextRenderer.DrawText(e.Graphics, getText(cbo, cbo.Items[e.Index]), e.Font ?? cbo.Font, e.Bounds, color,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
            e.DrawFocusRectangle();
        }
    }
}

/*
 * Paints a disabled button itself in its own BackColor and ForeColor, with a border and centred,
 * wrapped text. Enabled buttons use the normal painting.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    /// <summary>
    /// A button that keeps its own colours when disabled instead of greying out, so the
    /// navigation buttons stay readable.
    /// </summary>
    public class CustomDisabledButton : Button
    {
        protected override void OnPaint(PaintEventArgs pevent)
        {
            if (Enabled)
            {
                base.OnPaint(pevent);
                return;
            }

            Rectangle bounds = ClientRectangle;
            using (Brush back = new SolidBrush(BackColor))
            {
                pevent.Graphics.FillRectangle(back, bounds);
            }
            // Flat buttons use their configured border width, and zero draws none; other styles
            // get a one-pixel border.
            int border = FlatStyle == FlatStyle.Flat ? FlatAppearance.BorderSize : 1;
            if (border > 0)
            {
                // An empty FlatAppearance.BorderColor falls back to the system dark control
                // colour.
                Color borderColor = FlatStyle == FlatStyle.Flat && !FlatAppearance.BorderColor.IsEmpty ? FlatAppearance.BorderColor : SystemColors.ControlDark;
                using (Pen pen = new Pen(borderColor, border))
                {
                    // Inset alignment and the width and height minus one keep the whole border
                    // inside the client area.
                    pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                    pevent.Graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                }
            }
            TextRenderer.DrawText(pevent.Graphics, Text, Font, bounds, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }
}

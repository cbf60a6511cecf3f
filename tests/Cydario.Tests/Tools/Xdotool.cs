using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Cydario.Tests.Tools
{
    /// <summary>Mouse and keyboard on the X server (xdotool), as a user drives the windows.</summary>
    static class Xdotool
    {
        static void Run(string arguments)
        {
            Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }).WaitForExit();
        }

        /// <summary>Lets the window take the X events until done holds (at most two seconds).</summary>
        static void Wait(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Clicks the control at the point (in its own coordinates), then waits until done holds.</summary>
        public static void Click(Control control, Point at, Func<bool> done)
        {
            Point p = control.PointToScreen(at);
            Run($"mousemove {p.X} {p.Y} click 1");
            Wait(done);
        }

        /// <summary>Clicks into the box and types the keys ("\n" is Return), then waits until done holds (by default: the box holds the keys); what the box then holds.</summary>
        public static string Type(Control box, string keys, Func<bool> done = null)
        {
            box.Text = "";
            Point p = box.PointToScreen(new Point(box.Width / 2, box.Height / 2));
            Run($"mousemove {p.X} {p.Y} click 1 type --delay 20 \"{keys.TrimEnd('\n')}\"");
            if (keys.EndsWith("\n"))
                Run("key Return");
            Wait(done ?? (() => box.Text == keys));
            return box.Text;
        }
    }
}

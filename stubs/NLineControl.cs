// Stand-in for Nevron's NLineControl: Nevron's user interface suite is a commercial
// control library that no package registry serves. This replacement draws a horizontal line.
using System.Drawing;
using System.Windows.Forms;

namespace Nevron.UI.WinForm.Controls
{
    /// <summary>
    /// A control that draws a horizontal separator line.
    /// </summary>
    public class NLineControl : Control
    {
        /// <summary>
        /// Draw the line across the control's middle.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width, y);
        }
    }
}

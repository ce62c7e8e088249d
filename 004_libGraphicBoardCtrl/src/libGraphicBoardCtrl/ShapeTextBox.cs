/*
 * TextBox that, after its normal painting, draws a light-blue frame inside its client area when
 * BorderStyle is FixedSingle.
 */
using System.Windows.Forms;
using System.Drawing;

namespace libGraphicBoardCtrl
{
    public class ShapeTextBox : TextBox
    {
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            const int WM_PAINT = 0x0F;
            if (m.Msg == WM_PAINT
                && this.BorderStyle == BorderStyle.FixedSingle) //保证是以单线绘制边框的文本框  
            {
                Graphics g = Graphics.FromHwnd(this.Handle);
                Rectangle rect = this.ClientRectangle;
                // DrawRectangle covers width+1 pixels, so shrinking by one keeps the right and
                // bottom edges visible.
                rect.Width -= 1;
                rect.Height -= 1;
                g.DrawRectangle(Pens.LightBlue, rect);
                g.Dispose();
            }
        }    
    }
}

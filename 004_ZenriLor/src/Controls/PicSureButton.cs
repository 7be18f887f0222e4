using System.Drawing;
using System.Windows.Forms;

namespace ZenriLor.Controls
{
    /// <summary>
    /// A button of PicSureCheckoutDialog: the inner button1 takes the clicks; setText gives its caption.
    /// </summary>
    internal class PicSureButton : UserControl
    {
        internal Button button1;

        internal PicSureButton()
        {
            button1 = new Button { Dock = DockStyle.Fill, ForeColor = Color.Black, BackColor = SystemColors.Control, Name = "button1" };
            Controls.Add(button1);
        }

        internal void setText(string text)
        {
            button1.Text = text;
        }
    }
}

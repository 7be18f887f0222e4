using System.Drawing;
using System.Windows.Forms;

namespace ZenriLor.Controls
{
    /// <summary>
    /// A button of PicSureCheckoutDialog: the inner button takes the clicks; setText gives its caption.
    /// </summary>
    internal class PicSureButton : UserControl
    {
        internal Button button;

        internal PicSureButton()
        {
            button = new Button { Dock = DockStyle.Fill, ForeColor = Color.Black, BackColor = SystemColors.Control, Name = "button" };
            Controls.Add(button);
        }

        internal void setText(string text)
        {
            button.Text = text;
        }
    }
}

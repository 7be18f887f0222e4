using System.Drawing;
using System.Windows.Forms;

namespace ZenriLor.Forms.CapturesureForms
{
    /// <summary>
    /// One row of CapSureRegistrationDialog: the name and the tag of one CapSure system to register.
    /// </summary>
    internal class Content : UserControl
    {
        internal Content(int number)
        {
            Size = new Size(400, 30);
            Controls.Add(new Label { AutoSize = true, Location = new Point(3, 7), Text = "System " + number });
            Controls.Add(new TextBox { Name = "textBox_CapSureName", Location = new Point(70, 4), Size = new Size(200, 20) });
            Controls.Add(new TextBox { Name = "textBox_CapSureTag", Location = new Point(290, 4), Size = new Size(60, 20), MaxLength = 4, CharacterCasing = CharacterCasing.Upper });
        }
    }
}

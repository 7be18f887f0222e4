using System.Drawing;
using System.Windows.Forms;

namespace ZenriLor
{
    /// <summary>
    /// One line of ChangeLinkedPhotosDialog: the button that assigns its photo.
    /// </summary>
    public class PhotoLinkControl : UserControl
    {
        internal RadioButton assignRadioButton;

        public PhotoLinkControl()
        {
            assignRadioButton = new RadioButton { Dock = DockStyle.Fill, Text = "Assign", Name = "assignRadioButton" };
            Controls.Add(assignRadioButton);
            Size = new Size(403, 20);
        }
    }
}

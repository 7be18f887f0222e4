using System.Drawing;
using System.Windows.Forms;

namespace ZenriLor.Controls
{
    /// <summary>
    /// Shows one of the office's payment cards (a BillingEntry row) by its last four digits; a selected card is framed.
    /// </summary>
    internal class CardDisplay : UserControl
    {
        internal BillingEntry card;
        private readonly Label label_Card;
        private bool isSelected;

        internal CardDisplay()
        {
            Size = new Size(220, 40);
            label_Card = new Label { Location = new Point(8, 12), Size = new Size(204, 18), Name = "label_Card" };
            label_Card.Click += (sender, e) => OnClick(e);
            Controls.Add(label_Card);
        }

        internal CardDisplay(BillingEntry card) : this(card, false) { }

        internal CardDisplay(BillingEntry card, bool isSelected) : this()
        {
            this.card = card;
            label_Card.Text = "Card ending " + card.Last4 + (card.DefaultCard == bool.TrueString ? "  (default)" : "");
            IsSelected = isSelected;
        }

        internal bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None;
                BackColor = value ? SystemColors.Highlight : SystemColors.Control;
                label_Card.ForeColor = value ? SystemColors.HighlightText : SystemColors.ControlText;
            }
        }
    }
}

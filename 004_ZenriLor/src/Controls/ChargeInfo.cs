using System.Drawing;
using System.Windows.Forms;
using VelsaVia.DataObjects;

namespace ZenriLor.Controls
{
    /// <summary>
    /// One line of a payment in PicSureCheckoutDialog: name, quantity, unit price and total price of an item.
    /// </summary>
    internal class ChargeInfo : UserControl
    {
        internal string name;
        internal int qty;
        internal decimal unitPrice;
        internal decimal totalPrice;
        private readonly Label label_Name, label_Qty, label_UnitPrice, label_TotalPrice;

        internal ChargeInfo()
        {
            Size = new Size(420, 22);
            label_Name = new Label { Location = new Point(0, 3), Size = new Size(210, 18), Name = "label_Name" };
            label_Qty = new Label { Location = new Point(210, 3), Size = new Size(50, 18), TextAlign = ContentAlignment.TopRight, Name = "label_Qty" };
            label_UnitPrice = new Label { Location = new Point(260, 3), Size = new Size(80, 18), TextAlign = ContentAlignment.TopRight, Name = "label_UnitPrice" };
            label_TotalPrice = new Label { Location = new Point(340, 3), Size = new Size(80, 18), TextAlign = ContentAlignment.TopRight, Name = "label_TotalPrice" };
            Controls.AddRange(new Control[] { label_Name, label_Qty, label_UnitPrice, label_TotalPrice });
        }

        internal ChargeInfo(PaymentDetails.Item item) : this()
        {
            name = item.Name;
            qty = item.Quantity;
            unitPrice = item.UnitPrice;
            totalPrice = item.TotalPrice;
            set_ChargeInfo();
        }

        /// <summary>
        /// Shows the line's values; a quantity of 0 (a line such as the tax) shows only the name and total.
        /// </summary>
        internal void set_ChargeInfo()
        {
            label_Name.Text = name;
            label_Qty.Text = qty == 0 ? "" : qty.ToString();
            label_UnitPrice.Text = qty == 0 ? "" : Utility.decimalToUSD(unitPrice);
            label_TotalPrice.Text = Utility.decimalToUSD(totalPrice);
        }
    }
}

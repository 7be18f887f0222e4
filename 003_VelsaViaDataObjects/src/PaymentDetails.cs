using System;
using System.Collections.Generic;
using System.Linq;

namespace VelsaVia.DataObjects
{
    /// <summary>
    /// What a payment pays for: its items, the sales tax in percent, and the total with the tax, rounded to cents.
    /// </summary>
    public class PaymentDetails
    {
        public class Item
        {
            public string Name { get; set; }
            public int Quantity { get; set; }
            public decimal UnitPrice { get; set; }
            public decimal TotalPrice { get { return Quantity * UnitPrice; } }
        }

        public List<Item> Items { get; set; } = new List<Item>();

        public decimal SalesTax { get; set; }

        public decimal TotalPurchase { get { return Math.Round(Items.Sum(item => item.TotalPrice) * (1 + SalesTax / 100), 2); } }
    }
}

/*
 * Records one account order with its payment method, time, amount and tax as plain data.
 */
using System;

namespace VelsaVia.DataObjects
{
    public class OrderData
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public int PaymentMethodId { get; set; }
        public DateTime Time { get; set; }
        public decimal Amount { get; set; }
        public decimal Tax { get; set; }
    }
}

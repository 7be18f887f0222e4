/*
 * Pairs a card index with a decimal amount; data only.
 */
namespace VelsaVia.DataObjects
{
    public class ChargeInfo
    {
        public int cardIndex { get; set; }
        public decimal amount { get; set; }
    }
}

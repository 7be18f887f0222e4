/*
 * Ties an online order to a subject, a cart string, a Stripe token and a payment status.
 */
namespace VelsaVia.DataObjects
{
    public class OnlineOrderData
    {
        public int Id { get; set; }
        public int? FFId { get; set; }
        public int SubjectId { get; set; }
        public string Cart { get; set; }
        public string StripeOrderToken { get; set; }
        public string PaymentStatus { get; set; }
    }
}

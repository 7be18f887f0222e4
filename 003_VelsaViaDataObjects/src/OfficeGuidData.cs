/*
 * Links a Guid string to an account via AccountId.
 */
namespace VelsaVia.DataObjects
{
    public class OfficeGuidData
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public string Guid { get; set; }
    }
}

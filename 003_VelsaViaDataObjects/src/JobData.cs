/*
 * Names a job and its client, linked to an account by AccountId.
 */
namespace VelsaVia.DataObjects
{
    public class JobData
    {
        public int Id { get; set; }
        public string JobName { get; set; }
        public string ClientName { get; set; }
        public int AccountId { get; set; }

    }
}

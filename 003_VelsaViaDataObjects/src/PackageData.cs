/*
 * One package within a job, with code and description.
 */
namespace VelsaVia.DataObjects
{
    public class PackageData
    {
        public int Id { get; set; }
        public string PackageCode { get; set; }
        /// <summary>
        /// Price is a string, not a decimal.
        /// </summary>
        public string Price { get; set; }
        public string Description { get; set; }
        public int JobId { get; set; }       
    }
}

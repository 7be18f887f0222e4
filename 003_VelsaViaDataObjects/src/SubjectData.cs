/*
 * Holds one subject of a job: identifiers, names, teacher, full-resolution photo bytes and two
 * crop-value strings.
 */
namespace VelsaVia.DataObjects
{
    public class SubjectData
    {
        public int Id { get; set; }
        public string GlobalPhotoId { get; set; }
        public string StudentId { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Teacher { get; set; }
        public int JobId { get; set; }
        /// <summary>
        /// The whole photo is kept in memory as a byte array.
        /// </summary>
        public byte[] FullResPhotoData { get; set; }
        public string InternetCropValues { get; set; }
        public string IdCropValues { get; set; }
    }
}

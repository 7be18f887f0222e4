/*
 * Holds a batch's Id, job id, school name and package list as plain data.
 */
using System.Collections.Generic;

namespace VelsaVia.DataObjects
{
    public class BatchData
    {
        public int Id { get; set; }
        public int JobId { get; set; }
        public string SchoolName { get; set; }
        /// <summary>
        /// Null until assigned; no default list is created.
        /// </summary>
        public List<PackageData> Packages { get; set; }
        
        private struct SubjectWithPackages
        {
            private SubjectData Subject { get; set; }
            private List<PackageData> SubjectPackages { get; set; }
        }
    }
}

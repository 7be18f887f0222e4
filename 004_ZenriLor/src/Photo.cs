using System.Data.SQLite;
using ZenriLor;

namespace PicSureDataObjects
{
    /// <summary>
    /// Typed view of one row of the Photos table; each property reads or writes the value of a
    /// field parameter held by the base row.
    /// </summary>
    internal class Photo : PicSureDatabaseRow
    {
        SQLiteParameter photoKey, jobKey, subjectKey, subjectId, contactName, photoTime, status, internetCropDim, portraitCropDim, yearBookCropDim;

        internal Photo() : base(PicSureDatabase.Photos)
        {
            int index = 0;
            photoKey = GetFieldReference("PhotoKey", index++);
            jobKey = GetFieldReference("JobKey", index++);
            subjectKey = GetFieldReference("SubjectKey", index++);
            subjectId = GetFieldReference("SubjectId", index++);
            contactName = GetFieldReference("ContactName", index++);
            photoTime = GetFieldReference("PhotoTime", index++);
            status = GetFieldReference("Status", index++);
            internetCropDim = GetFieldReference("InternetCropDim", index++);
            portraitCropDim = GetFieldReference("PortraitCropDim", index++);
            yearBookCropDim = GetFieldReference("YearBookCropDim", index++);
            GetFieldReference(null, index);
        }

        internal Photo(int photoKey) : this()
        {
            this.photoKey.Value = photoKey;
        }

        public int PhotoKey
        {
            get { return fromNullableInt(photoKey.Value); }
            set { photoKey.Value = toNullableInt(value); }
        }

        public int JobKey
        {
            get { return fromNullableInt(jobKey.Value); }
            set { jobKey.Value = toNullableInt(value); }
        }

        public int SubjectKey
        {
            get { return fromNullableInt(subjectKey.Value); }
            set { subjectKey.Value = toNullableInt(value); }
        }

        public string SubjectId
        {
            get { return (string)subjectId.Value; }
            set { subjectId.Value = value; }
        }

        /// <summary>
        /// The subject id as photos and subjects are matched by it: without surrounding spaces and leading zeros.
        /// </summary>
        internal string NormalSubjectId { get { return SubjectId?.Trim().TrimStart('0'); } }

        public string ContactName
        {
            get { return (string)contactName.Value; }
            set { contactName.Value = value; }
        }

        public long PhotoTime
        {
            get { return fromNullableLong(photoTime.Value); }
            set { photoTime.Value = toNullableLong(value); }
        }

        public PhotoStatus Status
        {
            get { return (PhotoStatus)fromNullableInt(status.Value); }
            set { status.Value = (int)value; }
        }

        public string InternetCropDim
        {
            get { return (string)internetCropDim.Value; }
            set { internetCropDim.Value = value; }
        }

        public string PortraitCropDim
        {
            get { return (string)portraitCropDim.Value; }
            set { portraitCropDim.Value = value; }
        }

        public string YearBookCropDim
        {
            get { return (string)yearBookCropDim.Value; }
            set { yearBookCropDim.Value = value; }
        }
    }
}

using System.Data.SQLite;
using ZenriLor;

namespace PicSureDataObjects
{
    /// <summary>
    /// Typed view of one row of the Subjects table; each property reads or writes the value of a
    /// field parameter held by the base row.
    /// </summary>
    internal class Subject : PicSureDatabaseRow
    {
        SQLiteParameter subjectKey, jobNumber, subjectId, lastName, firstName, grade, groupName, photoStatus, photoTime, photoKey;

        internal Subject() : base(PicSureDatabase.Subjects)
        {
            int index = 0;
            subjectKey = GetFieldReference("SubjectKey", index++);
            jobNumber = GetFieldReference("JobNumber", index++);
            subjectId = GetFieldReference("SubjectId", index++);
            lastName = GetFieldReference("LastName", index++);
            firstName = GetFieldReference("FirstName", index++);
            grade = GetFieldReference("Grade", index++);
            groupName = GetFieldReference("GroupName", index++);
            photoStatus = GetFieldReference("PhotoStatus", index++);
            photoTime = GetFieldReference("PhotoTime", index++);
            photoKey = GetFieldReference("PhotoKey", index++);
            GetFieldReference(null, index);
        }

        internal Subject(int subjectKey) : this()
        {
            this.subjectKey.Value = subjectKey;
        }

        public int SubjectKey
        {
            get { return fromNullableInt(subjectKey.Value); }
            set { subjectKey.Value = toNullableInt(value); }
        }

        public string JobNumber
        {
            get { return (string)jobNumber.Value; }
            set { jobNumber.Value = value; }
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

        public string LastName
        {
            get { return (string)lastName.Value; }
            set { lastName.Value = value; }
        }

        public string FirstName
        {
            get { return (string)firstName.Value; }
            set { firstName.Value = value; }
        }

        public string Grade
        {
            get { return (string)grade.Value; }
            set { grade.Value = value; }
        }

        public string GroupName
        {
            get { return (string)groupName.Value; }
            set { groupName.Value = value; }
        }

        public PhotoMatchStatus PhotoStatus
        {
            get { return (PhotoMatchStatus)fromNullableInt(photoStatus.Value); }
            set { photoStatus.Value = (int)value; }
        }

        public long PhotoTime
        {
            get { return fromNullableLong(photoTime.Value); }
            set { photoTime.Value = toNullableLong(value); }
        }

        public int PhotoKey
        {
            get { return fromNullableInt(photoKey.Value); }
            set { photoKey.Value = toNullableInt(value); }
        }
    }
}

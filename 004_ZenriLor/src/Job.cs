using System.Data.SQLite;
using ZenriLor;

namespace PicSureDataObjects
{
    /// <summary>
    /// Typed view of one row of the Jobs table; each property reads or writes the value of a
    /// field parameter held by the base row.
    /// </summary>
    internal class Job : PicSureDatabaseRow
    {
        SQLiteParameter jobKey, jobNumber, clientKey, numSubjLoaded, numSubjMatched;

        internal Job() : base(PicSureDatabase.Jobs)
        {
            int index = 0;
            jobKey = GetFieldReference("JobKey", index++);
            jobNumber = GetFieldReference("JobNumber", index++);
            clientKey = GetFieldReference("ClientKey", index++);
            numSubjLoaded = GetFieldReference("NumSubjLoaded", index++);
            numSubjMatched = GetFieldReference("NumSubjMatched", index++);
            GetFieldReference(null, index);
        }

        internal Job(int jobKey) : this()
        {
            this.jobKey.Value = jobKey;
        }

        public int JobKey
        {
            get { return fromNullableInt(jobKey.Value); }
            set { jobKey.Value = toNullableInt(value); }
        }

        public string JobNumber
        {
            get { return (string)jobNumber.Value; }
            set { jobNumber.Value = value; }
        }

        public int ClientKey
        {
            get { return fromNullableInt(clientKey.Value); }
            set { clientKey.Value = toNullableInt(value); }
        }

        public int NumSubjLoaded
        {
            get { return fromNullableInt(numSubjLoaded.Value); }
            set { numSubjLoaded.Value = toNullableInt(value); }
        }

        public int NumSubjMatched
        {
            get { return fromNullableInt(numSubjMatched.Value); }
            set { numSubjMatched.Value = toNullableInt(value); }
        }
    }
}
